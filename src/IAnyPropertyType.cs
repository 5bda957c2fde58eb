namespace TELVEVIO.InfoPlatform.Core
{
    /// <summary>
    /// A property type whose values are of the Any data type.
    /// </summary>
    public interface IAnyPropertyType : IPropertyType
    {
    }
}
