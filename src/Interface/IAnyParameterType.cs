namespace TELVEVIO.InfoPlatform.Core.Interface
{
    /// <summary>
    /// An operation parameter of the Any data type.
    /// </summary>
    public interface IAnyParameterType : IParameterType
    {
    }
}
