namespace TELVEVIO.InfoPlatform.Core
{
    /// <summary>
    /// A property type whose values are of the Int32 data type.
    /// </summary>
    public interface IInt32PropertyType : IPropertyType
    {
    }
}
