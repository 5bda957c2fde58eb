namespace TELVEVIO.InfoPlatform.Core.Interface
{
    /// <summary>
    /// An operation parameter of the Int64 data type.
    /// </summary>
    public interface IInt64ParameterType : IParameterType
    {
    }
}
