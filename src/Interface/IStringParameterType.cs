namespace TELVEVIO.InfoPlatform.Core.Interface
{
    /// <summary>
    /// An operation parameter of the String data type.
    /// </summary>
    public interface IStringParameterType : IParameterType
    {
    }
}
