/*
 * Declares a property type of an item type.
 */
namespace TELVEVIO.InfoPlatform.Core
{
    /// <summary>
    /// A property type of an item type.
    /// </summary>
    public interface IPropertyType
    {
        string Name { get; }

        string DisplayName { get; set; }

        string Description { get; set; }

        bool IsVolatile { get; set; }

        bool IsWriteable { get; set; }

        AccessRights AccessRights { get; }

        IDataType DataType { get; }

        /// <summary>
        /// For an enum property type, a default that is no enum value makes CanonicalDefaultValue
        /// the enum type's first value.
        /// </summary>
        object DefaultValue { get; }

        void Accept(IPropertyTypeVisitor visitor);
    }
}
