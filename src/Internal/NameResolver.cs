using TELVEVIO.InfoPlatform.Core.Namespace;
using TELVEVIO.InfoPlatform.Core.Runtime.Cache;

namespace TELVEVIO.InfoPlatform.Core.Internal
{
    /// <summary>
    /// Finds what a fully qualified name reaches, walking its parts from the root's Items.
    /// </summary>
    internal static class NameResolver
    {
        /// <summary>
        /// The item, the property or null that the name reaches; a final shortcut is not followed.
        /// After a collection a part names a member; after an item one of its properties or else a
        /// member of its type's default property. A reference property leads straight to its
        /// item, and a shortcut inside the name is followed.
        /// </summary>
        internal static object Resolve(string fqn)
        {
            ItemImpl root = TypeRepository.Instance.Root;
            if (string.IsNullOrEmpty(fqn))
            {
                return root;
            }
            object node = root.Prop("Items");
            foreach (string part in FQN.Split(fqn))
            {
                if (node is ReferencePropertyImpl reference)
                {
                    node = reference.Held;
                }
                if (node is ItemImpl item)
                {
                    node = item.Target;
                }
                if (node is CollectionPropertyImpl collection)
                {
                    node = collection.Member(part);
                }
                else if (node is ItemImpl owner)
                {
                    IPropertyType defaultProperty = owner.Type.DefaultProperty;
                    node = (object)owner.Prop(part) ?? (defaultProperty == null ? null : (owner.Prop(defaultProperty.Name) as CollectionPropertyImpl)?.Member(part));
                }
                else
                {
                    return null;
                }
            }
            return node;
        }

        internal static ItemImpl GetItem(string fqn, bool resolveShortcut)
        {
            object node = Resolve(fqn);
            ItemImpl item = node as ItemImpl ?? (node as ReferencePropertyImpl)?.Held;
            return resolveShortcut ? item?.Target : item;
        }

        internal static PropertyImpl GetProperty(string fqn)
        {
            return string.IsNullOrEmpty(fqn) ? TypeRepository.Instance.Root.Prop("Items") : Resolve(fqn) as PropertyImpl;
        }
    }
}
