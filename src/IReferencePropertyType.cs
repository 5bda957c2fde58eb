namespace TELVEVIO.InfoPlatform.Core
{
    /// <summary>
    /// A property type whose values are of the Reference data type.
    /// </summary>
    public interface IReferencePropertyType : IPropertyType
    {
        IReferenceDataType ReferenceDataType { get; }
    }
}
