/*
 * Declares an item type's operation and creates its parameter types, listed by name ignoring case.
 */
using TELVEVIO.InfoPlatform.Core.Collections;

namespace TELVEVIO.InfoPlatform.Core
{
    /// <summary>
    /// An operation of an item type.
    /// </summary>
    public interface IOperation
    {
        string Name { get; }

        string DisplayName { get; set; }

        string Description { get; set; }

        string PhysicalFqn { get; }

        IOperationUiHint UiHint { get; }

        /// <summary>
        /// Its string indexer gives null for an unknown name.
        /// </summary>
        INameDictionaryList<IParameterType> ParameterTypes { get; }

        T CreateParameterType<T>(string name, object defaultValue = null);
    }
}
