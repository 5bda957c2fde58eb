namespace TELVEVIO.InfoPlatform.Core.Namespace
{
    /// <summary>
    /// What a fully qualified name resolves to.
    /// </summary>
    public interface INsElementInfo
    {
    }
}
