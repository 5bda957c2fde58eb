namespace TELVEVIO.InfoPlatform.Core.Interface
{
    /// <summary>
    /// An operation parameter of the Enum data type.
    /// </summary>
    public interface IEnumParameterType : IParameterType
    {
    }
}
