/*
 * Builds the built-in type system in memory the first time TypeRepository is touched, then serves
 * lookups and get-or-create calls on it. The constructor first makes bare built-in item types,
 * gives some of them factories and declares their property types. Only then does it make the Root
 * item, the TypeSystem item, the Core and TypeSystem packages and the mime types. Each built-in is
 * attached to its package as the same object BuiltIn returns, with a shortcut in
 * TypeSystem.ItemTypes, so names such as TypeSystem.ItemTypes.Object resolve.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TELVEVIO.InfoPlatform.Core.Collections;
using TELVEVIO.InfoPlatform.Core.Internal;
using TELVEVIO.InfoPlatform.Core.Properties;

namespace TELVEVIO.InfoPlatform.Core.Runtime.Cache
{
    /// <summary>
    /// The repository: the root item and the type system, held in memory for the life of the
    /// process and made the first time it is used.
    /// </summary>
    public class TypeRepository : ITypeRepository
    {
        /// <summary>
        /// These are attached to the TypeSystem package; Object is added to the built-ins
        /// separately and goes to the Core package.
        /// </summary>
        private static readonly string[] s_TypeSystemItemTypes =
        {
            "Root", "TypeSystem", "Package", "ItemType", "PropertyType", "ParameterType", "Operation",
            "EnumType", "EnumValue", "MimeType", "Image", "Shortcut", "ParentConstraint"
        };

        /// <summary>
        /// Rows of name and extension, each passed to CreateMimeType at the end of the constructor.
        /// </summary>
        private static readonly string[,] s_MimeTypes =
        {
            { "application/octet-stream", "bin" }, { "application/pdf", "pdf" }, { "application/vnd.ms-excel", "xls" },
            { "application/x-shockwave-flash", "swf" }, { "image/gif", "gif" }, { "image/jpg", "jpg" },
            { "image/png", "png" }, { "image/svg+xml", "svg" }, { "text/xml", "xml" }
        };

        /// <summary>
        /// Keyed with the default, case-sensitive string comparer, so BuiltIn("object") throws
        /// where BuiltIn("Object") succeeds.
        /// </summary>
        private readonly Dictionary<string, ItemTypeImpl> m_BuiltIns = new Dictionary<string, ItemTypeImpl>();

        static TypeRepository()
        {
            // The constructor publishes itself as Instance first, so the built-in types it makes reach it.
            new TypeRepository();
        }

        private TypeRepository()
        {
            Instance = this;
            // Append puts Object after the 13 listed names, giving 14 built-ins; Add would throw
            // on a repeated name.
            foreach (string name in s_TypeSystemItemTypes.Append("Object"))
            {
                m_BuiltIns.Add(name, new ItemTypeImpl());
            }
            BuiltIn("Package").Factory = () => new PackageImpl();
            BuiltIn("ItemType").Factory = () => new ItemTypeImpl();
            BuiltIn("Operation").Factory = () => new OperationImpl();
            BuiltIn("EnumType").Factory = () => new EnumTypeImpl();
            BuiltIn("EnumValue").Factory = () => new EnumValueImpl();
            BuiltIn("MimeType").Factory = () => new MimeTypeImpl();
            BuiltIn("Image").Factory = () => new ImageInfoImpl();
            BuiltIn("ParentConstraint").Factory = () => new ParentConstraintImpl();

            Type collection = typeof(ICollectionPropertyType);
            Type reference = typeof(IReferencePropertyType);
            // Property types are declared on the built-ins before Root and TypeSystem are made
            // below, because those items' Items, Packages and other collections are reached by
            // these names.
            Declare("Root", collection, "Items");
            Declare("TypeSystem", collection, "Packages", "ItemTypes", "MimeTypes", "Images");
            BuiltIn("Package").CreatePropertyType<IInt32PropertyType>("Version", 1);
            Declare("Package", collection, "ItemTypes", "EnumTypes");
            Declare("ItemType", collection, "Inheritance", "ParentConstraints", "Properties", "Operations", "TotalPropertyTypes");
            Declare("PropertyType", reference, "TargetItemType", "EnumType", "DefaultValue", "MimeType");
            Declare("ParameterType", reference, "TargetItemType", "EnumType", "MimeType");
            Declare("Operation", collection, "Parameters");
            // Values is made like a Declare entry, but its returned type is kept so it can become
            // EnumType's default property.
            BuiltIn("EnumType").SetDefaultProperty(BuiltIn("EnumType").CreatePropertyType<ICollectionPropertyType>("Values"));
            Declare("EnumValue", typeof(IInt32PropertyType), "Value");
            Declare("MimeType", typeof(IStringPropertyType), "Extension");
            Declare("Shortcut", typeof(IStringPropertyType), "TargetFqn");
            Declare("ParentConstraint", reference, "ItemType", "PropertyType");

            // Root is made by NewItem and initialized by hand, with no parent and an empty name,
            // because no collection property exists to create it in.
            Root = BuiltIn("Root").NewItem();
            Root.Initialize(BuiltIn("Root"), null, string.Empty);
            TypeSystem = (ItemImpl)Root.Properties["Items"].CreateItem(BuiltIn("TypeSystem"), "TypeSystem");
            AddItemTypes("Core", new[] { "Object" });
            AddItemTypes("TypeSystem", s_TypeSystemItemTypes);
            // GetLength(0) counts rows, so this loop runs nine times, once per name and extension
            // pair.
            for (int i = 0; i < s_MimeTypes.GetLength(0); i++)
            {
                CreateMimeType(s_MimeTypes[i, 0], s_MimeTypes[i, 1]);
            }
        }

        public static TypeRepository Instance { get; private set; }

        /// <summary>
        /// The images of TypeSystem.Images; the name indexer gives null for an unknown image.
        /// </summary>
        public INameDictionaryList<IImageInfo> Images
        {
            // Returns a new list on each read; the lambda enumerates TypeSystem's Images members
            // when the list is used, pairing each name with its item.
            get { return new NameDictionaryListImpl<IImageInfo>(() => TypeSystem.Members("Images").Select(image => (image.Name, (IImageInfo)image))); }
        }

        /// <summary>
        /// Makes the enum type in the package, and the package when it is missing.
        /// </summary>
        public IEnumType CreateEnumType(string name, string packageName)
        {
            return (IEnumType)Package(packageName).Properties["EnumTypes"].CreateItem(BuiltIn("EnumType"), name);
        }

        /// <summary>
        /// The mime type of that name; made with the extension when it is missing.
        /// </summary>
        public IMimeType CreateMimeType(string name, string extension)
        {
            var mimeTypes = (CollectionPropertyImpl)TypeSystem.Prop("MimeTypes");
            // An existing mime type is returned as it is and the extension is ignored:
            // CreateMimeType("text/xml", "txt") after startup gives the item made with extension
            // xml.
            return (IMimeType)mimeTypes.Member(name)
                ?? (IMimeType)mimeTypes.CreateItem(BuiltIn("MimeType"), name, null, null, new NamedValueBag { { "Extension", extension } });
        }

        internal ItemImpl Root { get; }

        internal ItemImpl TypeSystem { get; }

        internal ItemTypeImpl BuiltIn(string name)
        {
            return m_BuiltIns[name];
        }

        /// <summary>
        /// The package of TypeSystem.Packages with that name, made when it is missing.
        /// </summary>
        internal ItemImpl Package(string name)
        {
            var packages = (CollectionPropertyImpl)TypeSystem.Prop("Packages");
            // Get or create: a second call with the same name returns the package the first call
            // made.
            return packages.Member(name) ?? (ItemImpl)packages.CreateItem(BuiltIn("Package"), name);
        }

        private void Declare(string itemTypeName, Type kind, params string[] propertyTypeNames)
        {
            // Each name becomes one property type of the given kind in the built-in's Properties
            // collection, typed by the PropertyType built-in.
            foreach (string name in propertyTypeNames)
            {
                PropertyTypeImpl.Create((CollectionPropertyImpl)BuiltIn(itemTypeName).Prop("Properties"), BuiltIn("PropertyType"), kind, name, null);
            }
        }

        private void AddItemTypes(string packageName, IEnumerable<string> itemTypeNames)
        {
            var itemTypes = (CollectionPropertyImpl)Package(packageName).Prop("ItemTypes");
            foreach (string name in itemTypeNames)
            {
                // Attach adds the existing built-in object under the name instead of making a new
                // item, so the package member and BuiltIn(name) are one object; the shortcut then
                // points at its physical name.
                itemTypes.Attach(BuiltIn(name), BuiltIn("ItemType"), name);
                TypeSystem.Properties["ItemTypes"].CreateShortcut(BuiltIn(name).PhysicalFqn);
            }
        }
    }
}
