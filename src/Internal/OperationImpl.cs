/*
 * Represents an operation item, which serves as its own UI hint and always reports itself as not
 * hidden. Its parameters are the members of its "Parameters" collection property: they are read as
 * a live view and made through PropertyTypeImpl.Create.
 */
using System.Linq;
using TELVEVIO.InfoPlatform.Core.Collections;
using TELVEVIO.InfoPlatform.Core.Runtime.Cache;

namespace TELVEVIO.InfoPlatform.Core.Internal
{
    /// <summary>
    /// An operation of an item type, with its parameter types; it is shown, never hidden.
    /// </summary>
    internal class OperationImpl : ItemImpl, IOperation, IOperationUiHint
    {
        public IOperationUiHint UiHint
        {
            get { return this; }
        }

        public bool IsHidden
        {
            get { return false; }
        }

        public INameDictionaryList<IParameterType> ParameterTypes
        {
            get { return new NameDictionaryListImpl<IParameterType>(() => Members("Parameters").Select(parameter => (parameter.Name, (IParameterType)parameter))); }
        }

        public T CreateParameterType<T>(string name, object defaultValue = null)
        {
            // The ParameterType item type is passed, and typeof(T) chooses the first kind class
            // that implements T.
            return (T)(object)PropertyTypeImpl.Create((CollectionPropertyImpl)Prop("Parameters"), TypeRepository.Instance.BuiltIn("ParameterType"), typeof(T), name, defaultValue);
        }
    }
}
