namespace TELVEVIO.InfoPlatform.Core
{
    /// <summary>
    /// A property holding at most one item.
    /// </summary>
    public interface IReferenceProperty : IProperty
    {
        IItem TargetItem { get; set; }
    }
}
