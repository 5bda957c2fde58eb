namespace TELVEVIO.InfoPlatform.Core
{
    /// <summary>
    /// The Boolean data type.
    /// </summary>
    public interface IBooleanDataType : IDataType
    {
    }
}
