/*
 * Covers item packages (.iip) on their own. ItemExporter writes the items with one binary file per
 * blob value and returns the type packages they need. TypeRepository imports an exported .iip or
 * .icp, and returns false for streams that are not packages or whose required type packages are
 * missing or too old. Further tests check the export argument checks and an XML round trip of the
 * stored AllPkg type package through the PackageImport classes. NewThing from ContentPackageTests
 * supplies items with every value kind.
 */
using System.Xml.Serialization;
using TELVEVIO.InfoPlatform.Core.Runtime.Cache;
using TELVEVIO.InfoPlatform.Core.Runtime.Xml.Internal.Import;
using TELVEVIO.InfoPlatform.Core.Xml.Internal.ImportExport;
using Xunit;
using static TELVEVIO.InfoPlatform.Core.Tests.Packages;
using ImportDirective = TELVEVIO.InfoPlatform.Core.ImportDirective;

namespace TELVEVIO.InfoPlatform.Core.Tests
{
    public class ItemPackageTests
    {
        [Fact]
        public void ExportWritesThePackageWithABinaryFileEachAndReturnsTheRequiredPackages()
        {
            IItem first = ContentPackageTests.NewThing("T7First");
            IItem second = ContentPackageTests.NewThing("T7Second");
            // The made subfolder is never created here, yet the export writes its files into it.
            string folder = Path.Combine(FolderImportTests.NewFolder(), "made");
            string path = Path.Combine(folder, "items.iip");

            TypePackageInfo[] packages = ItemExporter.Export(new[] { first, second }, path, Xml.Internal.ImportExport.ImportDirective.Merge);
            // Both items use AllKinds types, so the required packages are AllPkg and the Core
            // package it depends on, each at version 1.
            Assert.Equal(new[] { "AllPkg:1", "Core:1" }, packages.Select(package => package.Name + ":" + package.Version));
            Assert.True(File.Exists(path));
            string[] binaryFiles = Directory.GetFiles(folder, "*.dat");
            // Each item's Blob value goes into its own .dat file beside the .iip, holding the raw
            // bytes 1, 2, 3.
            Assert.Equal(2, binaryFiles.Length);
            Assert.All(binaryFiles, file => Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(file)));
        }

        [Fact]
        public void ExportedItemsComeBackThroughImport()
        {
            ImportSimpleType("T7Pkg");
            IItem item = Property.GetProperty("").CreateItem(ItemType.Get("TypeSystem.ItemTypes.T7PkgDoc"), "T7Item");
            item["Title"] = "kept";
            string path = Path.Combine(FolderImportTests.NewFolder(), "one.iip");
            // Uses the single-item overload; the .iip is then read back through the same Import
            // used for hand-built packages.
            ItemExporter.Export(item, path);
            item.Delete();

            using (Stream stream = File.OpenRead(path))
            {
                Assert.True(TypeRepository.Instance.Import(stream));
            }
            Assert.Equal("kept", Item.GetInstance("T7Item")["Title"]);
        }

        [Fact]
        public void ImportIcpBringsInAnExportedContentPackage()
        {
            ImportSimpleType("T7Icp");
            Property.GetProperty("").CreateItem(ItemType.Get("TypeSystem.ItemTypes.T7IcpDoc"), "T7IcpItem");
            byte[] content = ContentPackageImportExporter.Export(new[] { "T7IcpItem" }, ImportDirective.FailOnExisting);
            Item.GetInstance("T7IcpItem").Delete();

            // ImportIcp takes the content package bytes directly, whereas Import reads an item
            // package.
            Assert.True(TypeRepository.Instance.ImportIcp(new MemoryStream(content)));
            Assert.NotNull(Item.GetInstance("T7IcpItem"));
        }

        [Fact]
        public void ImportCallsReturnFalseOnAStreamThatIsNoPackage()
        {
            // Both calls return false instead of throwing on text that is not a package.
            Assert.False(TypeRepository.Instance.Import(Stream("no package")));
            Assert.False(TypeRepository.Instance.ImportIcp(Stream("no package")));
        }

        [Fact]
        public void ExportRefusesNullArguments()
        {
            ImportSimpleType("T7Null");
            IItem item = Property.GetProperty("").CreateItem(ItemType.Get("TypeSystem.ItemTypes.T7NullDoc"), "T7NullItem");
            // With both arguments null the path is reported, so packageFilePath is checked before
            // item.
            Assert.Equal("packageFilePath", Assert.Throws<ArgumentNullException>(() => ItemExporter.Export((IItem)null, null)).ParamName);
            Assert.Equal("item", Assert.Throws<ArgumentNullException>(() => ItemExporter.Export((IItem)null, "x.iip")).ParamName);
            // A null inside the items array gives an ArgumentException naming items, not an
            // ArgumentNullException.
            Assert.Equal("items", Assert.Throws<ArgumentException>(() => ItemExporter.Export(new[] { item, null }, "x.iip")).ParamName);
        }

        [Fact]
        public void RequiredTypePackagesMustBeThere()
        {
            ImportSimpleType("T8Have");
            string items = TopItem("T8Item", "TypeSystem.ItemTypes.T8HaveDoc");
            // needsMissing requires a package that is not yet imported. needsNewer requires
            // version 2 of T8Have, which is installed at version 1.
            string needsMissing = ItemPackage(items, "", "<RequiredTypePackages><TypePackage Name=\"T8Pkg\" Version=\"1\"/></RequiredTypePackages>");
            string needsNewer = ItemPackage(items, "", "<RequiredTypePackages><TypePackage Name=\"T8Have\" Version=\"2\"/></RequiredTypePackages>");

            Assert.False(TypeRepository.Instance.Import(Stream(needsMissing)));
            Assert.False(TypeRepository.Instance.Import(Stream(needsNewer)));
            // A refused package adds none of its items.
            Assert.Null(Item.GetInstance("T8Item"));

            // Once T8Pkg exists, the same package imports.
            ImportSimpleType("T8Pkg");
            Assert.True(TypeRepository.Instance.Import(Stream(needsMissing)));
            Assert.NotNull(Item.GetInstance("T8Item"));

            ImportSimpleType("T8Three", 3);
            string third = TopItem("T8Third", "TypeSystem.ItemTypes.T8ThreeDoc");
            // With T8Three installed at version 3, requiring 4 fails and requiring 3 passes: a
            // required version above the installed one is refused.
            Assert.False(TypeRepository.Instance.Import(Stream(ItemPackage(third, "", "<RequiredTypePackages><TypePackage Name=\"T8Three\" Version=\"4\"/></RequiredTypePackages>"))));
            Assert.True(TypeRepository.Instance.Import(Stream(ItemPackage(third, "", "<RequiredTypePackages><TypePackage Name=\"T8Three\" Version=\"3\"/></RequiredTypePackages>"))));
        }

        [Fact]
        public void StoredTypePackageIsDescribedAsATypePackage()
        {
            AllKinds.Ensure();
            var writer = new StringWriter();
            // Builds a PackageImport from the stored AllPkg item, serializes it to XML and reads
            // it back, so the asserts check what survives the XML form.
            new XmlSerializer(typeof(PackageImport)).Serialize(writer, new PackageImport((IPackage)Item.GetInstance("TypeSystem.Packages.AllPkg")));
            var package = (PackageImport)new XmlSerializer(typeof(PackageImport)).Deserialize(new StringReader(writer.ToString()));

            Assert.Equal("AllPkg", package.Name);
            Assert.Equal(new[] { "Core" }, package.RequiredPackages.Select(required => required.PackageName));
            // Enum values keep their own indexes, which need not be consecutive.
            Assert.Equal(new[] { "Red:0", "Green:1", "Blue:5" }, package.EnumTypes.Single().Values.Select(value => value.Name + ":" + value.Index));
            Assert.Equal("all", package.MimeTypes.Single().Extension);
            Assert.Equal(new[] { "AllThing.Part", "AllThing.Link", "AllThing.Children", "AllThing.Bag" }, package.RelationshipTypes.Select(relationship => relationship.Name));
            // Index 2 is AllThing.Children, by the relationship order checked just above.
            Assert.Equal(-1, package.RelationshipTypes[2].TargetEndPoint.Cardinality.UpperBound);
            Assert.Equal("AllPart", package.RelationshipTypes[2].TargetEndPoint.ItemType);

            ItemTypeImport part = package.ItemTypes.Single(itemType => itemType.Name == "AllPart");
            // AllPart's single parent constraint ties it to the Children property of AllThing.
            Assert.Equal("AllThing.Children", part.ParentConstraints.Single().ItemType + "." + part.ParentConstraints.Single().Property);
            ItemTypeImport thing = package.ItemTypes.Single(itemType => itemType.Name == "AllThing");
            Assert.Equal(new[] { "AllPart" }, thing.Implements);
            Assert.Equal("Children", thing.DefaultProperty);
            PropertyTypeImport count = thing.Properties.Single(property => property.Name == "Count");
            // Simple properties expose their subtype and enum properties name their enum type.
            // Default values stay strings, such as "42" and "Green".
            Assert.Equal(SimpleSubType.Int32, ((SimpleDataTypeImpl)count.DataType.Item).SubDataType);
            Assert.Equal("42", count.DefaultValue);
            Assert.False(thing.Properties.Single(property => property.Name == "Fixed").AccessRights.IsWriteable);
            PropertyTypeImport shade = thing.Properties.Single(property => property.Name == "Shade");
            Assert.Equal("Color", ((EnumDataTypeImpl)shade.DataType.Item).SubDataType);
            Assert.Equal("Green", shade.DefaultValue);
            OperationTypeImport run = thing.Operations.Single();
            Assert.Equal(14, run.Parameters.Length);
            Assert.Equal(Runtime.Xml.Internal.Import.ParameterDirection.InOut, run.Parameters.Single(parameter => parameter.Name == "PInt32").Direction);
        }
    }
}
