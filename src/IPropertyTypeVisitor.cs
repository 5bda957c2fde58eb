/*
 * Declares one Visit overload per kind of property type; each shown Accept calls
 * visitor.Visit(this), and the static type of this picks the overload, so a visitor handles each
 * kind without type tests.
 */
namespace TELVEVIO.InfoPlatform.Core
{
    /// <summary>
    /// Double dispatch over the kinds of property type: each one calls its matching overload.
    /// </summary>
    public interface IPropertyTypeVisitor
    {
        /// <summary>
        /// AnyPropertyTypeImpl dispatches here; it keeps its values as object.
        /// </summary>
        void Visit(IAnyPropertyType propertyType);

        void Visit(IBooleanPropertyType propertyType);

        void Visit(IDateTimePropertyType propertyType);

        void Visit(IDoublePropertyType propertyType);

        void Visit(IInt16PropertyType propertyType);

        void Visit(IInt32PropertyType propertyType);

        void Visit(IInt64PropertyType propertyType);

        void Visit(ISinglePropertyType propertyType);

        void Visit(IStringPropertyType propertyType);

        void Visit(ITimeSpanPropertyType propertyType);

        void Visit(IMimePropertyType propertyType);

        void Visit(IEnumPropertyType propertyType);

        void Visit(IReferencePropertyType propertyType);

        void Visit(ICollectionPropertyType propertyType);
    }
}
