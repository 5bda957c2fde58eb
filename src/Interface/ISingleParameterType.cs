namespace TELVEVIO.InfoPlatform.Core.Interface
{
    /// <summary>
    /// An operation parameter of the Single data type.
    /// </summary>
    public interface ISingleParameterType : IParameterType
    {
    }
}
