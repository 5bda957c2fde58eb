namespace TELVEVIO.InfoPlatform.Core.Interface
{
    /// <summary>
    /// An operation parameter of the Int16 data type.
    /// </summary>
    public interface IInt16ParameterType : IParameterType
    {
    }
}
