namespace TELVEVIO.InfoPlatform.Core.Interface
{
    /// <summary>
    /// An operation parameter of the DateTime data type.
    /// </summary>
    public interface IDateTimeParameterType : IParameterType
    {
    }
}
