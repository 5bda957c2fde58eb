namespace TELVEVIO.InfoPlatform.Core
{
    /// <summary>
    /// A property type whose values are of the Boolean data type.
    /// </summary>
    public interface IBooleanPropertyType : IPropertyType
    {
    }
}
