/*
 * Tests type-package import by passing XML streams to TypeRepository.Instance.ImportItpx and
 * reading the result back through Item.GetInstance, ItemType.Get and the returned type objects.
 * Fixtures and XML builders come from the statically imported Packages class, such as
 * AllKinds.Ensure, ItemType, TypePackage, Simple, Stream and ImportSimpleType. One test serializes
 * an imported package with XmlSerializer and imports the renamed text again. Others check that
 * re-importing an existing package changes nothing and that one bad stream makes a whole batch
 * fail.
 */
using System.Text;
using System.Xml.Serialization;
using TELVEVIO.InfoPlatform.Core.Interface;
using TELVEVIO.InfoPlatform.Core.Runtime.Cache;
using TELVEVIO.InfoPlatform.Core.Xml.Internal.ImportExport;
using Xunit;
using static TELVEVIO.InfoPlatform.Core.Tests.Packages;

namespace TELVEVIO.InfoPlatform.Core.Tests
{
    public class TypePackageTests
    {
        [Fact]
        public void ImportedPackageReadsBackThroughThePlatform()
        {
            // Ensure is called before any lookup because the assertions below need the AllPkg
            // package and its types to exist.
            AllKinds.Ensure();
            Assert.NotNull(Item.GetInstance("TypeSystem.Packages.AllPkg"));
            IItemType thing = ItemType.Get(AllKinds.Thing);
            IItemType part = ItemType.Get(AllKinds.Part);
            Assert.Equal("AllThing type", thing.DisplayName);
            Assert.Equal("About AllThing", thing.Description);
            // IsA is checked both ways to show that inheritance runs from AllThing to AllPart
            // only.
            Assert.True(thing.IsA(part));
            Assert.False(part.IsA(thing));
            Assert.Equal("Children", thing.DefaultProperty.Name);

            IPropertyType count = thing.PropertyTypes["Count"];
            Assert.True(count.IsWriteable);
            Assert.False(thing.PropertyTypes["Fixed"].IsWriteable);
            Assert.True(thing.PropertyTypes["Scratch"].IsVolatile);
            var link = ((IReferencePropertyType)thing.PropertyTypes["Link"]).ReferenceDataType;
            Assert.False(link.IsComposite);
            Assert.False(link.IsNullable);
            Assert.Same(part, link.TargetItemType);
            Assert.True(((IReferencePropertyType)thing.PropertyTypes["Part"]).ReferenceDataType.IsNullable);
            Assert.True(((ICollectionPropertyType)thing.PropertyTypes["Children"]).CollectionDataType.IsOrdered);
            Assert.False(((ICollectionPropertyType)thing.PropertyTypes["Bag"]).CollectionDataType.IsOrdered);
            Assert.Equal("all", ((IMimeDataType)thing.PropertyTypes["Blob"].DataType).MimeType.Extension);

            var color = (IEnumType)Item.GetInstance("TypeSystem.Packages.AllPkg.EnumTypes.Color");
            Assert.Equal("Colour", color.DisplayName);
            // The expected list fixes both the order and the gap before Blue's value of 5, so enum
            // values are not expected to be renumbered in sequence.
            Assert.Equal(new[] { "Red:0", "Green:1", "Blue:5" }, color.EnumValues.Select(value => value.Name + ":" + value.IntValue));
            Assert.Equal("Go", color.EnumValues.Single(value => value.Name == "Green").Description);

            IParentConstraint constraint = part.TypeSpecificParentConstraints.Single();
            Assert.Same(thing, constraint.AcceptedParentItemType);
            Assert.Equal("Children", constraint.AcceptedParentPropertyType.Name);

            IOperation run = thing.OwnedOperations.Single();
            Assert.Equal("Run it", run.DisplayName);
            // The count is checked so that no parameter is lost or added; the lookups below then
            // cover direction, time span, reference, enum and mime parameter kinds.
            Assert.Equal(14, run.ParameterTypes.Count);
            Assert.Equal(ParameterDirection.Out, run.ParameterTypes["PInt16"].Direction);
            Assert.Equal(ParameterDirection.Return, run.ParameterTypes["PInt64"].Direction);
            Assert.IsAssignableFrom<ITimeSpanParameterType>(run.ParameterTypes["PTimeSpan"]);
            Assert.Same(part, ((IReferenceDataType)run.ParameterTypes["PReference"].DataType).TargetItemType);
            Assert.Same(color, ((IEnumDataType)run.ParameterTypes["PEnum"].DataType).EnumType);
            Assert.Equal("all", ((IMimeDataType)run.ParameterTypes["PMime"].DataType).MimeType.Extension);

            IItem item = Property.GetProperty("").CreateItem(thing, "T4Item");
            // A new item is expected to hold these initial values, ending with an empty Label.
            Assert.Equal(new object[] { true, 42, TimeSpan.FromHours(1), "fixed", "Green", "" },
                new[] { item["Flag"], item["Count"], item["Span"], item["Fixed"], ((IEnumValue)item["Shade"]).Name, item["Label"] });
            // Fixed was asserted not writeable above, so assigning to it must throw.
            Assert.Throws<InvalidOperationException>(() => item["Fixed"] = "changed");
        }

        [Fact]
        public void PackageWithoutEnumTypesComesBackThroughItsExport()
        {
            AllKinds.Ensure();
            // The image is created first so the TypeImage named T18Icon in the imported type
            // refers to an existing item.
            Item.GetInstance("TypeSystem").Properties["Images"].CreateItem(ItemType.Get("TypeSystem.ItemTypes.Image"), "T18Icon");
            string doc = ItemType("T18Doc", "<PropertyType Name=\"Blob\"><DataType><Mime SubDataType=\"text/all\"/></DataType><AccessRights IsWriteable=\"true\"/></PropertyType>", "<TypeImages><TypeImage Name=\"T18Icon\"/></TypeImages>");
            Assert.True(TypeRepository.Instance.ImportItpx(new[] { Stream($"<PackageImport Name=\"T18Pkg\" Version=\"1\"><ItemTypes>{doc}</ItemTypes></PackageImport>") }));

            var exported = new MemoryStream();
            new XmlSerializer(typeof(Runtime.Xml.Internal.Import.PackageImport)).Serialize(exported, new Runtime.Xml.Internal.Import.PackageImport((IPackage)Item.GetInstance("TypeSystem.Packages.T18Pkg")));
            string text = Encoding.UTF8.GetString(exported.ToArray());
            // The export must write an ImageUse value even though the imported XML gave none.
            Assert.Contains("ImageUse=\"Unselected\"", text);
            // Both the package and the type are renamed, because importing a package whose name
            // already exists is skipped, as the next test shows.
            Assert.True(TypeRepository.Instance.ImportItpx(new[] { Stream(text.Replace("\"T18Pkg\"", "\"T18Copy\"").Replace("\"T18Doc\"", "\"T18CopyDoc\"")) }));
            // The mime extension read from the copy shows that the data type survived the export
            // and re-import.
            Assert.Equal("all", ((IMimeDataType)ItemType.Get("TypeSystem.ItemTypes.T18CopyDoc").PropertyTypes["Blob"].DataType).MimeType.Extension);
        }

        [Fact]
        public void PackageThatExistsIsSkipped()
        {
            ImportSimpleType("T4Again");
            // The import still reports success even though the package already exists.
            Assert.True(TypeRepository.Instance.ImportItpx(new[] { Stream(TypePackage("T4Again", ItemType("T4AgainOther", ""))) }));
            // The type added in the second import must not appear, which shows the existing
            // package was skipped rather than merged.
            Assert.Null(ItemType.Get("TypeSystem.ItemTypes.T4AgainOther"));
        }

        [Fact]
        public void BatchWithAStreamThatIsNoTypePackageLeavesNothing()
        {
            // Only the second stream is invalid, yet the whole call returns false.
            Assert.False(TypeRepository.Instance.ImportItpx(new[] { Stream(TypePackage("T4Batch", ItemType("T4BatchDoc", Simple("Title", "String")))), Stream("<NotAPackage/>") }));
            // Neither the package nor the type from the valid first stream may remain after the
            // failed batch.
            Assert.Null(Item.GetInstance("TypeSystem.Packages.T4Batch"));
            Assert.Null(ItemType.Get("TypeSystem.ItemTypes.T4BatchDoc"));
        }
    }
}
