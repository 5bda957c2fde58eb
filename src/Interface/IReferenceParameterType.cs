namespace TELVEVIO.InfoPlatform.Core.Interface
{
    /// <summary>
    /// An operation parameter of the Reference data type.
    /// </summary>
    public interface IReferenceParameterType : IParameterType
    {
    }
}
