namespace TELVEVIO.InfoPlatform.Core
{
    /// <summary>
    /// The data type of a property or parameter type.
    /// </summary>
    public interface IDataType
    {
        object CanonicalDefaultValue { get; }
    }
}
