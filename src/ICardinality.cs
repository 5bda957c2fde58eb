namespace TELVEVIO.InfoPlatform.Core
{
    /// <summary>
    /// How many items an end of a relationship takes; an upper bound of -1 means no limit.
    /// </summary>
    public interface ICardinality
    {
        int LowerBound { get; }

        int UpperBound { get; }
    }
}
