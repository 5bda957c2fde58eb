namespace TELVEVIO.InfoPlatform.Core.Interface
{
    /// <summary>
    /// An operation parameter of the Boolean data type.
    /// </summary>
    public interface IBooleanParameterType : IParameterType
    {
    }
}
