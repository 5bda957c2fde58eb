namespace TELVEVIO.InfoPlatform.Core
{
    /// <summary>
    /// The repository of items and item types that the import calls extend.
    /// </summary>
    public interface ITypeRepository
    {
    }
}
