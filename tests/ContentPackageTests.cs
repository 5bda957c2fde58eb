/*
 * Round-trips items through content packages and checks how import directives treat items that
 * already exist. NewThing builds an item of the AllKinds Thing type that holds every value kind,
 * plus a nested part, a link and two collections. AssertThing reads an item of that name back and
 * compares each value. Tests pair the two across a delete and a re-import. Other tests cover the
 * file overloads, FailOnExisting undoing a partly valid import, AddNewItems/Merge/Overwrite on an
 * item changed after export, collection order under Merge and Overwrite, and export refusing names
 * that don't resolve or that name a top-level shortcut.
 */
using TELVEVIO.InfoPlatform.Core.Runtime.ImportExport;
using TELVEVIO.InfoPlatform.Core.Xml.Internal.ImportExport;
using Xunit;
using ImportDirective = TELVEVIO.InfoPlatform.Core.ImportDirective;

namespace TELVEVIO.InfoPlatform.Core.Tests
{
    public class ContentPackageTests
    {
        /// <summary>
        /// A fixed UTC instant, so AssertThing can compare the When value after converting the
        /// imported DateTime back to UTC.
        /// </summary>
        private static readonly DateTime s_When = new DateTime(2020, 1, 2, 3, 4, 5, DateTimeKind.Utc);

        /// <summary>
        /// A top-level AllThing with every kind of value, a nested part, a link to another
        /// top-level part by name, and nested parts in its ordered and unordered collections.
        /// </summary>
        internal static IItem NewThing(string name)
        {
            // Makes sure the AllKinds types exist before they are looked up by name below.
            AllKinds.Ensure();
            IItemType part = ItemType.Get(AllKinds.Part);
            // Creating under the root property makes this a top-level item, separate from the
            // thing, so Link points outside it. AssertThing checks that its fully qualified name
            // is name + "Linked".
            IItem linked = Property.GetProperty("").CreateItem(part, name + "Linked");
            // The two extra arguments become DisplayName and Description, which AssertThing
            // compares with "Shown" and "Described".
            IItem item = Property.GetProperty("").CreateItem(ItemType.Get(AllKinds.Thing), name, "Shown", "Described");
            // Each value is boxed as the exact type of its property (short, long, float, TimeSpan,
            // byte[]) so that AssertThing's object equality compares like with like. Shade is set
            // by the enum value's name and comes back as an IEnumValue.
            var values = new Dictionary<string, object>
            {
                { "Flag", false }, { "Small", (short)3 }, { "Count", 7 }, { "Big", 1L << 40 }, { "Ratio", 1.5f }, { "Amount", 2.25 },
                { "When", s_When }, { "Span", TimeSpan.FromMinutes(90) }, { "Anything", "any" }, { "Blob", new byte[] { 1, 2, 3 } },
                { "Shade", "Blue" }, { "Label", "label" }, { "Link", linked }
            };
            foreach (var value in values)
            {
                item[value.Key] = value.Value;
            }
            // Creates the nested item through the Part property and sets Label through the bag.
            // AssertThing expects its fully qualified name to be name + ".Part", the property
            // path, not the "Nested" name given here.
            item.Properties["Part"].CreateItem(part, "Nested", null, null, new NamedValueBag { { "Label", "inner" } });
            // Children are added in C, A, B order, which AssertThing expects unchanged after
            // import, so the ordered collection must keep insertion order. Bag gets BagC, BagA and
            // BagB.
            foreach (string child in new[] { "C", "A", "B" })
            {
                item.Properties["Children"].CreateItem(part, child);
                item.Properties["Bag"].CreateItem(part, "Bag" + child);
            }
            return item;
        }

        internal static void AssertThing(string name)
        {
            IItem item = Item.GetInstance(name);
            // Values are compared as boxed objects, so type and value must both match: Small must
            // come back as short 3, not int 3.
            Assert.Equal(new object[] { false, (short)3, 7, 1L << 40, 1.5f, 2.25, s_When, TimeSpan.FromMinutes(90), "any", "label", "Shown", "Described" },
                new[] { item["Flag"], item["Small"], item["Count"], item["Big"], item["Ratio"], item["Amount"], ((DateTime)item["When"]).ToUniversalTime(), item["Span"], item["Anything"], item["Label"], item.DisplayName, item.Description });
            Assert.Equal(new byte[] { 1, 2, 3 }, item["Blob"]);
            Assert.Equal("Blue", ((IEnumValue)item["Shade"]).Name);
            Assert.Equal("inner", ((IItem)item["Part"])["Label"]);
            Assert.Equal(name + ".Part", ((IItem)item["Part"]).FullyQualifiedName);
            Assert.Equal(name + "Linked", ((IItem)item["Link"]).FullyQualifiedName);
            Assert.Equal(new[] { "C", "A", "B" }, ((ICollectionProperty)item.Properties["Children"]).TargetItems.Select(child => child.Name));
            // Bag members are sorted before the comparison because this unordered collection is
            // not required to keep the order they were added in.
            Assert.Equal(new[] { "BagA", "BagB", "BagC" }, ((ICollectionProperty)item.Properties["Bag"]).TargetItems.Select(child => child.Name).OrderBy(n => n));
        }

        [Fact]
        public void RoundTripKeepsEveryKindOfValue()
        {
            NewThing("T3Round");
            string temp = FolderImportTests.NewFolder();
            // On Unix, Path.GetTempPath reads TMPDIR, so the export and import use a fresh empty
            // folder. The variable is restored in finally, and the last assertion checks that
            // nothing was left in that folder.
            string machineTemp = Environment.GetEnvironmentVariable("TMPDIR");
            Environment.SetEnvironmentVariable("TMPDIR", temp);
            try
            {
                byte[] content = ContentPackageImportExporter.Export(new[] { "T3Round" }, ImportDirective.FailOnExisting);
                // Deleting the item first lets the FailOnExisting import succeed, since no item of
                // that name exists any more.
                Item.GetInstance("T3Round").Delete();
                Assert.Null(Item.GetInstance("T3Round"));

                Assert.Equal(new[] { "T3Round" }, ContentPackageImportExporter.Import(content, ImportDirective.FailOnExisting));
            }
            finally
            {
                Environment.SetEnvironmentVariable("TMPDIR", machineTemp);
            }
            AssertThing("T3Round");
            // Every temporary file or folder made during export or import must have been removed
            // again.
            Assert.Empty(Directory.GetFileSystemEntries(temp));
        }

        [Fact]
        public void FileOverloadsDoWhatTheByteOverloadsDo()
        {
            NewThing("T3File");
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".icp");
            // Writes to a file path with Merge and two false flags. The plain Import(path)
            // overload then restores the item with the same content as the byte path.
            ContentPackageImportExporter.Export(path, new[] { "T3File" }, ImportDirective.Merge, false, false);
            Item.GetInstance("T3File").Delete();

            Assert.Equal(new[] { "T3File" }, ContentPackageImportExporter.Import(path));
            AssertThing("T3File");
            File.Delete(path);
        }

        [Fact]
        public void FailOnExistingThrowsAndUndoesTheWholeImport()
        {
            Packages.ImportSimpleType("T3Fail");
            IItemType doc = ItemType.Get("TypeSystem.ItemTypes.T3FailDoc");
            Property.GetProperty("").CreateItem(doc, "T3FailNew");
            Property.GetProperty("").CreateItem(doc, "T3FailOld");
            byte[] content = ContentPackageImportExporter.Export(new[] { "T3FailNew", "T3FailOld" }, ImportDirective.FailOnExisting);
            // Only T3FailNew is deleted, so the package holds one item that can be added and one
            // that already exists. The import must throw and also undo the addition of T3FailNew,
            // which is why it is still missing afterwards.
            Item.GetInstance("T3FailNew").Delete();

            Assert.Throws<IllegalItemAdditionImportException>(() => ContentPackageImportExporter.Import(content, ImportDirective.FailOnExisting));
            Assert.Null(Item.GetInstance("T3FailNew"));
            Assert.NotNull(Item.GetInstance("T3FailOld"));
        }

        [Fact]
        public void DirectivesAddMergeAndOverwrite()
        {
            AllKinds.Ensure();
            IItemType part = ItemType.Get(AllKinds.Part);
            IItem existing = Property.GetProperty("").CreateItem(ItemType.Get(AllKinds.Thing), "T3Existing");
            existing["Label"] = "packaged";
            existing.Properties["Bag"].CreateItem(part, "Kept");
            Property.GetProperty("").CreateItem(part, "T3Added");
            // The package captures Label "packaged", a Bag holding only Kept, and T3Added. The
            // steps that follow make the live state differ from it in all three ways.
            byte[] content = ContentPackageImportExporter.Export(new[] { "T3Existing", "T3Added" }, ImportDirective.Merge);
            Item.GetInstance("T3Added").Delete();
            existing["Label"] = "changed";
            existing.Properties["Bag"].CreateItem(part, "Extra");

            // AddNewItems returns only the items it added: T3Added comes back, while T3Existing
            // keeps its changed Label.
            Assert.Equal(new[] { "T3Added" }, ContentPackageImportExporter.Import(content, ImportDirective.AddNewItems));
            Assert.Equal("changed", existing["Label"]);
            Assert.NotNull(Item.GetInstance("T3Added"));

            // Merge returns both items and writes the packaged values over the existing item. It
            // keeps Extra, which the package does not list, after Kept in the Bag.
            Assert.Equal(new[] { "T3Existing", "T3Added" }, ContentPackageImportExporter.Import(content, ImportDirective.Merge));
            Assert.Equal("packaged", existing["Label"]);
            Assert.Equal(new[] { "Kept", "Extra" }, ((ICollectionProperty)existing.Properties["Bag"]).TargetItems.Select(member => member.Name));

            // Overwrite makes the Bag match the package exactly. Extra is dropped from the
            // collection and no longer exists as an item either.
            ContentPackageImportExporter.Import(content, ImportDirective.Overwrite);
            Assert.Equal(new[] { "Kept" }, ((ICollectionProperty)existing.Properties["Bag"]).TargetItems.Select(member => member.Name));
            Assert.Null(Item.GetInstance("T3Existing.Bag.Extra"));
        }

        [Fact]
        public void MergeRestoresTheOrderAndOverwriteKeepsMembersListedByName()
        {
            AllKinds.Ensure();
            IItemType part = ItemType.Get(AllKinds.Part);
            IItem linked = Property.GetProperty("").CreateItem(part, "T13Linked");
            IItem car = Property.GetProperty("").CreateItem(ItemType.Get(AllKinds.Thing), "T13Car");
            var wheels = (ICollectionProperty)car.Properties["Children"];
            var bag = (ICollectionProperty)car.Properties["Bag"];
            foreach (string wheel in new[] { "FL", "FR", "RL", "RR" })
            {
                wheels.CreateItem(part, wheel);
            }
            // Adding an existing top-level item makes it a Bag member that lives elsewhere, not a
            // nested part of the car.
            bag.TargetItems.Add(linked);
            // The package records the wheels in FL, FR, RL, RR order and a Bag holding T13Linked.
            byte[] content = ContentPackageImportExporter.Export(new[] { "T13Car" }, ImportDirective.Merge);
            wheels.TargetItems["FR"].Delete();
            wheels.CreateItem(part, "Extra");

            // Merge brings FR back in its packaged position between FL and RL. It leaves Extra,
            // which the package does not mention, at the end.
            ContentPackageImportExporter.Import(content, ImportDirective.Merge);
            Assert.Equal(new[] { "FL", "FR", "RL", "RR", "Extra" }, wheels.TargetItems.Select(member => member.Name));

            // Overwrite drops Extra. The Bag member T13Linked, which lives outside the car, stays
            // listed.
            ContentPackageImportExporter.Import(content, ImportDirective.Overwrite);
            Assert.Equal(new[] { "FL", "FR", "RL", "RR" }, wheels.TargetItems.Select(member => member.Name));
            Assert.Equal(new[] { "T13Linked" }, bag.TargetItems.Select(member => member.Name));
        }

        [Fact]
        public void ExportRefusesUnresolvedNamesAndTopLevelShortcuts()
        {
            Packages.ImportSimpleType("T3Short");
            Property.GetProperty("").CreateItem(ItemType.Get("TypeSystem.ItemTypes.T3ShortDoc"), "T3ShortTarget");
            // The shortcut is top-level and its TargetFqn points at a real item, yet export must
            // still refuse it by name.
            Property.GetProperty("").CreateItem(WellKnownItemTypes.Shortcut, "T3Shortcut", null, null, new NamedValueBag { { "TargetFqn", "T3ShortTarget" } });

            // Both failures are ArgumentExceptions whose message quotes the offending name.
            Assert.Contains("'T3Missing'", Assert.Throws<ArgumentException>(() => ContentPackageImportExporter.Export(new[] { "T3Missing" }, ImportDirective.Merge)).Message);
            Assert.Contains("'T3Shortcut'", Assert.Throws<ArgumentException>(() => ContentPackageImportExporter.Export(new[] { "T3Shortcut" }, ImportDirective.Merge)).Message);
        }
    }
}
