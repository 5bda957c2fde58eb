namespace TELVEVIO.InfoPlatform.Core.Interface
{
    /// <summary>
    /// An operation parameter of the Int32 data type.
    /// </summary>
    public interface IInt32ParameterType : IParameterType
    {
    }
}
