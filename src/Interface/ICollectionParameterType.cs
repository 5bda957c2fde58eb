namespace TELVEVIO.InfoPlatform.Core.Interface
{
    /// <summary>
    /// An operation parameter of the Collection data type.
    /// </summary>
    public interface ICollectionParameterType : IParameterType
    {
    }
}
