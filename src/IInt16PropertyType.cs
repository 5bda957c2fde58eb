namespace TELVEVIO.InfoPlatform.Core
{
    /// <summary>
    /// A property type whose values are of the Int16 data type.
    /// </summary>
    public interface IInt16PropertyType : IPropertyType
    {
    }
}
