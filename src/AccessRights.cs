namespace TELVEVIO.InfoPlatform.Core
{
    /// <summary>
    /// What may be done with the values of a property type.
    /// </summary>
    public enum AccessRights
    {
        Read,
        Write,
        ReadWrite
    }
}
