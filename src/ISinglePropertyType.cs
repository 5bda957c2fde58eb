namespace TELVEVIO.InfoPlatform.Core
{
    /// <summary>
    /// A property type whose values are of the Single data type.
    /// </summary>
    public interface ISinglePropertyType : IPropertyType
    {
    }
}
