/*
 * Checks the ContentPackager helpers that read and combine content package files without importing
 * them. These are package info (directive, top-level items with their icon ids, role names),
 * merging several packages into one, and reading the instance package streams. One test writes a
 * package by hand with System.IO.Packaging to control the item XML exactly. Another feeds a plain
 * text file to show that reading something that is not a package fails.
 */
using System.IO.Packaging;
using System.Text;
using TELVEVIO.InfoPlatform.Core.ContentSupport;
using TELVEVIO.InfoPlatform.Core.Xml.Internal.ImportExport;
using Xunit;
using static TELVEVIO.InfoPlatform.Core.Tests.Packages;
using ImportDirective = TELVEVIO.InfoPlatform.Core.ImportDirective;

namespace TELVEVIO.InfoPlatform.Core.Tests
{
    public class ContentPackagerTests
    {
        private static string TempFile(string extension)
        {
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid() + extension);
        }

        /// <summary>
        /// Creates a top-level item of the given type, exports it alone with Merge to a fresh .icp
        /// file and returns that path.
        /// </summary>
        private static string ExportNew(string typeName, string itemName)
        {
            Property.GetProperty("").CreateItem(ItemType.Get("TypeSystem.ItemTypes." + typeName), itemName);
            string path = TempFile(".icp");
            ContentPackageImportExporter.Export(path, new[] { itemName }, ImportDirective.Merge);
            return path;
        }

        [Fact]
        public void PackageInfoOfAnExportedPackageHasDirectiveNamesAndIcons()
        {
            // Registers an image named T6Icon under TypeSystem so that the T6Doc type can
            // reference it through its TypeImages element.
            Item.GetInstance("TypeSystem").Properties["Images"].CreateItem(ItemType.Get("TypeSystem.ItemTypes.Image"), "T6Icon");
            // T6Plain has no image, so its item must be absent from the icon map.
            ItemType.Create("T6Plain", "T6Pkg");
            string typePackage = TypePackage("T6Pkg2", ItemType("T6Doc", "", "<TypeImages><TypeImage Name=\"T6Icon\"/></TypeImages>"));
            Assert.True(Runtime.Cache.TypeRepository.Instance.ImportItpx(new[] { Stream(typePackage) }));
            Property.GetProperty("").CreateItem(ItemType.Get("TypeSystem.ItemTypes.T6Doc"), "T6Iconic");
            Property.GetProperty("").CreateItem(ItemType.Get("TypeSystem.ItemTypes.T6Plain"), "T6NoIcon");
            string path = TempFile(".icp");
            ContentPackageImportExporter.Export(path, new[] { "T6Iconic", "T6NoIcon" }, ImportDirective.Overwrite);

            ContentPackageInfo info = ContentPackager.GetPackageInfo(path).Single();
            Assert.Equal(ImportDirective.Overwrite, info.ImportDirective);
            // Only the item whose type has an image shows up, keyed by its fully qualified name
            // and mapped to the image name.
            Assert.Equal(new Dictionary<string, string> { { "T6Iconic", "T6Icon" } }, info.TopLevelFqnsWithImageIds);
            // The exported items carry no ACLs, so no role names are reported.
            Assert.Empty(info.RoleNames);
        }

        [Fact]
        public void PackageInfoReadsIconPropertiesAndRoleNames()
        {
            // The top item names its icon through an IconIndex string property and grants Editors.
            // Its nested Kid grants Viewers and Editors. So role names are gathered from nested
            // items too, and each is listed once.
            string items = "<Item Name=\"T6A\" ParentPropertyFQN=\"Root\"><ItemACL><RoleACE RoleName=\"Editors\"/></ItemACL><Properties>"
                + "<Property xsi:type=\"StringProp\" Name=\"IconIndex\" Value=\"Img\"/>"
                + "<Property xsi:type=\"CollectionProp\" Name=\"Kids\"><ItemReferences><ItemReference xsi:type=\"NestedItemReference\"><Item Name=\"Kid\"><ItemACL><RoleACE RoleName=\"Viewers\"/><RoleACE RoleName=\"Editors\"/></ItemACL></Item></ItemReference></ItemReferences></Property>"
                + "</Properties></Item>";
            string path = TempFile(".icp");
            using (Package package = Package.Open(path, FileMode.Create))
            {
                // The manifest's ImportOrder lists InstancePackage, matching the folder of the
                // .iip part written next.
                AddPart(package, "/manifest.xml", "<ContentPackage><ExportedFromVersion>1.0</ExportedFromVersion><ImportOrder>InstancePackage</ImportOrder></ContentPackage>");
                AddPart(package, "/InstancePackage/InstancePackage.iip", ItemPackage(items, "ImportDirective=\"AddNewItems\""));
            }

            ContentPackageInfo info = ContentPackager.GetPackageInfo(path).Single();
            Assert.Equal(ImportDirective.AddNewItems, info.ImportDirective);
            // The key joins the parent property FQN to the item name: Root and T6A give Root.T6A.
            Assert.Equal("Img", info.TopLevelFqnsWithImageIds["Root.T6A"]);
            Assert.Equal(new[] { "Editors", "Viewers" }, info.RoleNames);
        }

        private static void AddPart(Package package, string uri, string text)
        {
            // Encodes the text as UTF-8 and writes it as the whole content of a new XML part at
            // the given relative URI.
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            package.CreatePart(new Uri(uri, UriKind.Relative), "application/xml").GetStream().Write(bytes, 0, bytes.Length);
        }

        [Fact]
        public void MergedPackageHoldsBothInstancePackagesInOrder()
        {
            ImportSimpleType("T6Merge");
            // The first file holds T6Second and the second holds T6First. The asserts therefore
            // show that order follows the list passed to MergeContentPackages, not the item names.
            string first = ExportNew("T6MergeDoc", "T6Second");
            string second = ExportNew("T6MergeDoc", "T6First");
            string merged = TempFile(".icp");

            ContentPackager.MergeContentPackages(merged, new[] { first, second });
            // Each instance package stream is read to text and disposed along with its reader.
            var texts = ContentPackager.GetInstancePackageStreams(merged).Select(stream => { using (var reader = new StreamReader(stream)) { return reader.ReadToEnd(); } }).ToList();
            Assert.Equal(2, texts.Count);
            Assert.Contains("Name=\"T6Second\"", texts[0]);
            Assert.Contains("Name=\"T6First\"", texts[1]);

            Item.GetInstance("T6Second").Delete();
            Item.GetInstance("T6First").Delete();
            // Importing the merged file returns the names in package order.
            Assert.Equal(new[] { "T6Second", "T6First" }, ContentPackageImportExporter.Import(merged));
        }

        [Fact]
        public void FileThatIsNoContentPackageFails()
        {
            string path = TempFile(".icp");
            File.WriteAllText(path, "not a package");
            // Any exception type is accepted; the test only requires that a file which is not a
            // package is rejected.
            Assert.ThrowsAny<Exception>(() => ContentPackager.GetPackageInfo(path));
        }
    }
}
