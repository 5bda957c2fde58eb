namespace TELVEVIO.InfoPlatform.Core
{
    /// <summary>
    /// The Double data type.
    /// </summary>
    public interface IDoubleDataType : IDataType
    {
    }
}
