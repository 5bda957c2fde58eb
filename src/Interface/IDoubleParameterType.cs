namespace TELVEVIO.InfoPlatform.Core.Interface
{
    /// <summary>
    /// An operation parameter of the Double data type.
    /// </summary>
    public interface IDoubleParameterType : IParameterType
    {
    }
}
