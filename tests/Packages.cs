/*
 * Builds package XML as strings by interpolation, so the values passed in must not contain quotes
 * or markup. Simple and Relation make PropertyType elements, ItemType wraps them, and TypePackage
 * wraps item, enum and mime types into a type package (.itpx). TopItem, Prop and ItemPackage make
 * item packages (.iip). Stream turns any of these into UTF-8 bytes for the import calls. The
 * assembly attribute turns off parallel test runs, since all tests share one repository.
 */
using System.Text;
using TELVEVIO.InfoPlatform.Core;
using TELVEVIO.InfoPlatform.Core.Runtime.Cache;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TELVEVIO.InfoPlatform.Core.Tests
{
    /// <summary>
    /// Builds .itpx and .iip text for the tests. The repository lives as long as the test run,
    /// so every test names its own packages, types and top-level items.
    /// </summary>
    internal static class Packages
    {
        /// <summary>
        /// Default namespace of the Package element in item packages; TypePackage writes no
        /// namespace.
        /// </summary>
        internal const string Namespace = "http://www.platform.example/schema/2005/11/platform/import";

        internal static string Simple(string name, string subType, string extra = "")
        {
            return $"<PropertyType Name=\"{name}\" {extra}><DataType><SimpleValue SubDataType=\"{subType}\"/></DataType><AccessRights IsWriteable=\"true\"/></PropertyType>";
        }

        internal static string Relation(string name, string kind, string targetType, string extra = "")
        {
            // kind is the element name of the relationship data type and is used for both the
            // opening and the closing tag. extra adds attributes to TargetEndPoint.
            return $"<PropertyType Name=\"{name}\"><DataType><{kind}><TargetEndPoint ItemType=\"{targetType}\" {extra}/></{kind}></DataType><AccessRights IsWriteable=\"true\"/></PropertyType>";
        }

        internal static string ItemType(string name, string properties, string more = "")
        {
            return $"<ItemType Name=\"{name}\" DisplayName=\"{name} type\" Description=\"About {name}\"><Properties>{properties}</Properties>{more}</ItemType>";
        }

        internal static string TypePackage(string name, string itemTypes, string enumTypes = "", string mimeTypes = "", int version = 1)
        {
            // The version defaults to 1; RequiredTypePackages entries in item packages are checked
            // against it.
            return $"<PackageImport Name=\"{name}\" Version=\"{version}\"><ItemTypes>{itemTypes}</ItemTypes><EnumTypes>{enumTypes}</EnumTypes><MimeTypes>{mimeTypes}</MimeTypes></PackageImport>";
        }

        /// <summary>
        /// A package with one type, Name + "Doc", that has a String property Title.
        /// </summary>
        internal static void ImportSimpleType(string packageName, int version = 1)
        {
            // Fails the calling test at once if the type package is refused.
            Assert.True(TypeRepository.Instance.ImportItpx(new[] { Stream(TypePackage(packageName, ItemType(packageName + "Doc", Simple("Title", "String")), version: version)) }));
        }

        internal static string TopItem(string name, string itemType, string properties = "", string parentPropertyFqn = "")
        {
            // An empty parentPropertyFqn places the item at the top level, where tests fetch it by
            // its bare name.
            return $"<Item Name=\"{name}\" ItemType=\"{itemType}\" ParentPropertyFQN=\"{parentPropertyFqn}\"><Properties>{properties}</Properties></Item>";
        }

        internal static string Prop(string kind, string name, string value)
        {
            // xsi:type picks the property kind, such as StringProp. The xsi prefix is declared by
            // ItemPackage.
            return $"<Property xsi:type=\"{kind}\" Name=\"{name}\" Value=\"{value}\"/>";
        }

        internal static string ItemPackage(string items, string attributes = "", string requiredTypePackages = "")
        {
            // attributes go onto the Package element, for example an ImportDirective.
            // requiredTypePackages is placed before Items.
            return $"<Package xmlns=\"{Namespace}\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" {attributes}>{requiredTypePackages}<Items>{items}</Items></Package>";
        }

        internal static MemoryStream Stream(string text)
        {
            return new MemoryStream(Encoding.UTF8.GetBytes(text));
        }
    }
}
