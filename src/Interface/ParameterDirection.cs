namespace TELVEVIO.InfoPlatform.Core.Interface
{
    /// <summary>
    /// The direction in which an operation parameter passes its value.
    /// </summary>
    public enum ParameterDirection
    {
        In,
        InOut,
        Out,
        Return
    }
}
