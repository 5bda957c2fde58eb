using TELVEVIO.InfoPlatform.Core.Internal;
using TELVEVIO.InfoPlatform.Core.Runtime.Cache;

namespace TELVEVIO.InfoPlatform.Core
{
    /// <summary>
    /// Finds and makes item types.
    /// </summary>
    public static class ItemType
    {
        /// <summary>
        /// The item type the name leads to, or null.
        /// </summary>
        public static IItemType Get(string fqn)
        {
            return NameResolver.GetItem(fqn, true) as IItemType;
        }

        /// <summary>
        /// Makes the item type in the package, the package when it is missing, and the type's
        /// TypeSystem.ItemTypes shortcut.
        /// </summary>
        public static IItemType Create(string name, string packageName)
        {
            TypeRepository repository = TypeRepository.Instance;
            IItem itemType = repository.Package(packageName).Properties["ItemTypes"].CreateItem(repository.BuiltIn("ItemType"), name);
            repository.TypeSystem.Properties["ItemTypes"].CreateShortcut(itemType.PhysicalFqn);
            return (IItemType)itemType;
        }
    }
}
