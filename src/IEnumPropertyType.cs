namespace TELVEVIO.InfoPlatform.Core
{
    /// <summary>
    /// A property type whose values are of the Enum data type.
    /// </summary>
    public interface IEnumPropertyType : IPropertyType
    {
    }
}
