namespace TELVEVIO.InfoPlatform.Core
{
    /// <summary>
    /// A property type whose values are of the Int64 data type.
    /// </summary>
    public interface IInt64PropertyType : IPropertyType
    {
    }
}
