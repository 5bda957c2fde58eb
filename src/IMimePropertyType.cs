namespace TELVEVIO.InfoPlatform.Core
{
    /// <summary>
    /// A property type whose values are of the Mime data type.
    /// </summary>
    public interface IMimePropertyType : IPropertyType
    {
    }
}
