namespace TELVEVIO.InfoPlatform.Core.Interface
{
    /// <summary>
    /// An operation parameter of the Mime data type.
    /// </summary>
    public interface IMimeParameterType : IParameterType
    {
    }
}
