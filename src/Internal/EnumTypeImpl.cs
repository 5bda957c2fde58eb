using System.Linq;
using TELVEVIO.InfoPlatform.Core.Collections;
using TELVEVIO.InfoPlatform.Core.Runtime.Cache;

namespace TELVEVIO.InfoPlatform.Core.Internal
{
    /// <summary>
    /// An enum type: its Values collection holds its values.
    /// </summary>
    internal class EnumTypeImpl : ItemImpl, IEnumType
    {
        public INameIntIndexableStore<IEnumValue> EnumValues
        {
            get { return new NameDictionaryListImpl<IEnumValue>(() => Members("Values").Select(value => (value.Name, (IEnumValue)value))); }
        }

        /// <summary>
        /// Adds a value whose number is its position.
        /// </summary>
        public void CreateEnumValue(string name)
        {
            Prop("Values").CreateItem(TypeRepository.Instance.BuiltIn("EnumValue"), name, null, null, new NamedValueBag { { "Value", Members("Values").Count() } });
        }
    }
}
