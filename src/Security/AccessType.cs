namespace TELVEVIO.InfoPlatform.Core.Security
{
    /// <summary>
    /// Whether an access control entry grants or revokes an access.
    /// </summary>
    public enum AccessType
    {
        Grant,
        Revoke
    }
}
