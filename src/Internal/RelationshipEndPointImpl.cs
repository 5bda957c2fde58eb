namespace TELVEVIO.InfoPlatform.Core.Internal
{
    /// <summary>
    /// One end of the relationship of a reference or collection property type, with its
    /// cardinality (0..1, or 0..-1 for no upper limit).
    /// </summary>
    internal class RelationshipEndPointImpl : IRelationshipEndPoint, ICardinality
    {
        internal RelationshipEndPointImpl(IItemType itemType, bool isComposite, bool isOrdered, int upperBound)
        {
            ItemType = itemType;
            IsComposite = isComposite;
            IsOrdered = isOrdered;
            UpperBound = upperBound;
        }

        public ICardinality Cardinality
        {
            get { return this; }
        }

        public bool IsComposite { get; }

        public bool IsNavigable
        {
            get { return true; }
        }

        public bool IsOrdered { get; }

        public bool IsUnique
        {
            get { return true; }
        }

        public IItemType ItemType { get; }

        public int LowerBound
        {
            get { return 0; }
        }

        public int UpperBound { get; }
    }
}
