namespace TELVEVIO.InfoPlatform.Core
{
    /// <summary>
    /// How an operation is shown.
    /// </summary>
    public interface IOperationUiHint
    {
        bool IsHidden { get; }
    }
}
