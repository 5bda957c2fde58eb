namespace TELVEVIO.InfoPlatform.Core.Interface
{
    /// <summary>
    /// An operation parameter of the TimeSpan data type.
    /// </summary>
    public interface ITimeSpanParameterType : IParameterType
    {
    }
}
