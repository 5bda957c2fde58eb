namespace TELVEVIO.InfoPlatform.Core
{
    /// <summary>
    /// A property type whose values are of the String data type.
    /// </summary>
    public interface IStringPropertyType : IPropertyType
    {
    }
}
