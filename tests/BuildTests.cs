/*
 * Checks that a type package, an item package built on that type, and a content package exported
 * from the item fit together. Importing the exported bytes with Overwrite restores the Title value
 * that was changed after the export.
 */
using TELVEVIO.InfoPlatform.Core;
using TELVEVIO.InfoPlatform.Core.Runtime.Cache;
using TELVEVIO.InfoPlatform.Core.Xml.Internal.ImportExport;
using Xunit;
using static TELVEVIO.InfoPlatform.Core.Tests.Packages;
using ImportDirective = TELVEVIO.InfoPlatform.Core.ImportDirective;

namespace TELVEVIO.InfoPlatform.Core.Tests
{
    public class BuildTests
    {
        [Fact]
        public void TypePackageThenItemPackageThenContentPackageRoundTrip()
        {
            ImportSimpleType("T2Pkg");
            // ImportSimpleType defines T2PkgDoc with a String Title, which this StringProp must
            // match for the item package to import.
            Assert.True(TypeRepository.Instance.Import(Stream(ItemPackage(TopItem("T2Item", "TypeSystem.ItemTypes.T2PkgDoc", Prop("StringProp", "Title", "Hello"))))));

            byte[] content = ContentPackageImportExporter.Export(new[] { "T2Item" }, ImportDirective.Overwrite);
            Item.GetInstance("T2Item")["Title"] = "Changed";

            Assert.Equal(new[] { "T2Item" }, ContentPackageImportExporter.Import(content, ImportDirective.Overwrite));
            Assert.Equal("Hello", Item.GetInstance("T2Item")["Title"]);
        }
    }
}
