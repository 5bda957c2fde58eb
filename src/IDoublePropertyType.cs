namespace TELVEVIO.InfoPlatform.Core
{
    /// <summary>
    /// A property type whose values are of the Double data type.
    /// </summary>
    public interface IDoublePropertyType : IPropertyType
    {
    }
}
