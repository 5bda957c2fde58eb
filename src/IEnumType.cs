/*
 * Declares an enumeration type and its values.
 */
using TELVEVIO.InfoPlatform.Core.Collections;

namespace TELVEVIO.InfoPlatform.Core
{
    /// <summary>
    /// An enumeration type and its values.
    /// </summary>
    public interface IEnumType
    {
        string Name { get; }

        string DisplayName { get; }

        string Description { get; }

        string PhysicalFqn { get; }

        INameIntIndexableStore<IEnumValue> EnumValues { get; }

        /// <summary>
        /// EnumTypeImpl numbers each new value by the count of values already held, so the first
        /// gets 0.
        /// </summary>
        void CreateEnumValue(string name);
    }
}
