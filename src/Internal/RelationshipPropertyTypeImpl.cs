using TELVEVIO.InfoPlatform.Core.Runtime.Cache;

namespace TELVEVIO.InfoPlatform.Core.Internal
{
    /// <summary>
    /// A reference or collection property type, which is also the relationship type it makes
    /// between its owning type and its target type.
    /// </summary>
    internal abstract class RelationshipPropertyTypeImpl : PropertyTypeImpl, IRelationshipType
    {
        protected RelationshipPropertyTypeImpl()
            : base(typeof(IItem))
        {
        }

        public string RelationShipTypeName
        {
            get { return Parent.Name + "." + Name; }
        }

        /// <summary>
        /// The type that the TargetItemType shortcut points at, else the Object type.
        /// </summary>
        public IItemType TargetItemType
        {
            get { return Referenced<IItemType>("TargetItemType") ?? TypeRepository.Instance.BuiltIn("Object"); }
        }

        public bool IsComposite
        {
            get { return GetField("IsComposite", true); }
            set { SetField("IsComposite", value); }
        }

        string IRelationshipType.Name
        {
            get { return RelationShipTypeName; }
        }

        public IRelationshipEndPoint SourceEndPoint
        {
            get { return new RelationshipEndPointImpl((IItemType)Parent, false, false, -1); }
        }

        public IRelationshipEndPoint TargetEndPoint
        {
            get { return new RelationshipEndPointImpl(TargetItemType, IsComposite, IsOrderedEnd, UpperBound); }
        }

        protected abstract bool IsOrderedEnd { get; }

        protected abstract int UpperBound { get; }
    }
}
