/*
 * Tests ImportDirectory, which imports the package files in a folder. Type packages (.itpx) go
 * first, then item and content packages in file-name order, and files that import are deleted. A
 * second test covers ACLs applied with the security flag. It also shows that a failing package
 * stays in the folder while earlier packages remain imported. NewFolder gives each caller its own
 * empty temp directory and is also used by other test classes.
 */
using TELVEVIO.InfoPlatform.Core.Runtime.ImportExport;
using TELVEVIO.InfoPlatform.Core.Security;
using TELVEVIO.InfoPlatform.Core.Xml.Internal.ImportExport;
using Xunit;
using static TELVEVIO.InfoPlatform.Core.Tests.Packages;
using ImportDirective = TELVEVIO.InfoPlatform.Core.ImportDirective;

namespace TELVEVIO.InfoPlatform.Core.Tests
{
    public class FolderImportTests
    {
        internal static string NewFolder()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        }

        [Fact]
        public void TypePackagesFirstThenPackagesInNameOrderAndTheirFilesDeleted()
        {
            string folder = NewFolder();
            ImportSimpleType("T5Icp");
            Property.GetProperty("").CreateItem(ItemType.Get("TypeSystem.ItemTypes.T5IcpDoc"), "T5C");
            // The .icp is exported while T5C exists, and the item is then deleted so that the
            // FailOnExisting package can be imported again.
            ContentPackageImportExporter.Export(Path.Combine(folder, "03_c.icp"), new[] { "T5C" }, ImportDirective.FailOnExisting);
            Item.GetInstance("T5C").Delete();
            // These .iip files use T5PkgDoc, which only types.itpx in the same folder defines.
            // They import only because the type package goes first, even though its name sorts
            // last.
            File.WriteAllText(Path.Combine(folder, "02_b.iip"), ItemPackage(TopItem("T5B", "TypeSystem.ItemTypes.T5PkgDoc", Prop("StringProp", "Title", "b"))));
            File.WriteAllText(Path.Combine(folder, "01_a.iip"), ItemPackage(TopItem("T5A", "TypeSystem.ItemTypes.T5PkgDoc")));
            File.WriteAllText(Path.Combine(folder, "types.itpx"), TypePackage("T5Pkg", ItemType("T5PkgDoc", Simple("Title", "String"))));

            // Names come back in file-name order: 01_a, 02_b, then 03_c.
            Assert.Equal(new[] { "T5A", "T5B", "T5C" }, ContentPackageImportExporter.ImportDirectory(folder));
            Assert.Equal("b", Item.GetInstance("T5B")["Title"]);
            Assert.NotNull(Item.GetInstance("T5C"));
            Assert.Empty(Directory.GetFiles(folder));
        }

        [Fact]
        public void SecurityAppliesItemAclsAndAFailedPackageStays()
        {
            ImportSimpleType("T5Sec");
            IItem existing = Property.GetProperty("").CreateItem(ItemType.Get("TypeSystem.ItemTypes.T5SecDoc"), "T5Existing");
            string folder = NewFolder();
            // T5Secured brings its own Editors ACE, T5Open has no ACL, and T5Existing already
            // exists, so under AddNewItems its packaged ACL must not be applied.
            string items = "<Item Name=\"T5Secured\" ItemType=\"TypeSystem.ItemTypes.T5SecDoc\" ParentPropertyFQN=\"\"><ItemACL><RoleACE RoleName=\"Editors\" Permissions=\"YNYN\"/></ItemACL><Properties/></Item>"
                + TopItem("T5Open", "TypeSystem.ItemTypes.T5SecDoc")
                + "<Item Name=\"T5Existing\" ItemType=\"TypeSystem.ItemTypes.T5SecDoc\" ParentPropertyFQN=\"\"><ItemACL><RoleACE RoleName=\"Editors\" Permissions=\"YYYY\"/></ItemACL><Properties/></Item>";
            File.WriteAllText(Path.Combine(folder, "01.iip"), ItemPackage(items));
            // This package names a type that does not exist, so it fails after 01.iip has already
            // been imported.
            File.WriteAllText(Path.Combine(folder, "02.iip"), ItemPackage(TopItem("T5Bad", "TypeSystem.ItemTypes.T5Missing")));

            Assert.Throws<ImportException>(() => ContentPackageImportExporter.ImportDirectory(folder, ImportDirective.AddNewItems, true));
            IItem secured = Item.GetInstance("T5Secured");
            Assert.False(secured.Permissions.IsInherited);
            ItemAce ace = secured.Permissions.ACL.Single();
            Assert.Equal("Editors", ace.RoleName);
            // Permissions YNYN map position by position to Grant, Revoke, Grant, Revoke.
            Assert.Equal(new[] { AccessType.Grant, AccessType.Revoke, AccessType.Grant, AccessType.Revoke }, ace.AccessTypes);
            Assert.True(Item.GetInstance("T5Open").Permissions.IsInherited);
            Assert.True(existing.Permissions.IsInherited);
            Assert.Empty(existing.Permissions.ACL);
            // Only the failed package file is left; the imported 01.iip was deleted.
            Assert.Equal(new[] { "02.iip" }, Directory.GetFiles(folder).Select(Path.GetFileName));
        }

        [Fact]
        public void FolderThatDoesNotExistThrows()
        {
            Assert.Throws<DirectoryNotFoundException>(() => ContentPackageImportExporter.ImportDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())));
        }
    }
}
