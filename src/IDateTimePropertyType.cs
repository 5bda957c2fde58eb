namespace TELVEVIO.InfoPlatform.Core
{
    /// <summary>
    /// A property type whose values are of the DateTime data type.
    /// </summary>
    public interface IDateTimePropertyType : IPropertyType
    {
    }
}
