/*
 * Writes the XML of the test package AllPkg by joining text from the Packages helpers. It imports
 * that XML into the repository at most once per process through a Lazy, so every test that calls
 * Ensure shares one import. AllThing's properties, the Run operation's parameters, AllPart and the
 * Color enum are built as separate strings, and TypePackage joins them last.
 */
using TELVEVIO.InfoPlatform.Core.Runtime.Cache;
using Xunit;
using static TELVEVIO.InfoPlatform.Core.Tests.Packages;

namespace TELVEVIO.InfoPlatform.Core.Tests
{
    /// <summary>
    /// The type package AllPkg, imported once: AllThing implements AllPart and has a property of
    /// every kind, an operation with a parameter of every kind, and AllPart is constrained to
    /// AllThing.Children.
    /// </summary>
    internal static class AllKinds
    {
        /// <summary>
        /// These are reached through the TypeSystem.ItemTypes shortcuts, while Implements and the
        /// parent constraint in the XML use the TypeSystem.Packages.AllPkg path.
        /// </summary>
        internal const string Thing = "TypeSystem.ItemTypes.AllThing";
        internal const string Part = "TypeSystem.ItemTypes.AllPart";

        /// <summary>
        /// Lazy's default mode runs the import once even when tests run in parallel; an exception
        /// thrown by the import is cached and rethrown on every later Value.
        /// </summary>
        private static readonly Lazy<bool> s_Imported = new Lazy<bool>(() => TypeRepository.Instance.ImportItpx(new[] { Stream(Text) }));

        internal static string Text
        {
            get
            {
                // Fixed, Blob and Shade are written out in full because they need AccessRights or
                // an Enum or Mime DataType; Fixed is marked not writeable.
                string thingProperties =
                    Simple("Flag", "Boolean", "DefaultValue=\"true\"") + Simple("Small", "Int16") + Simple("Count", "Int32", "DefaultValue=\"42\"")
                    + Simple("Big", "Int64") + Simple("Ratio", "Single") + Simple("Amount", "Double") + Simple("When", "DateTime")
                    + Simple("Span", "TimeSpan", "DefaultValue=\"01:00:00\"") + Simple("Anything", "Any") + Simple("Scratch", "Int32", "IsVolatile=\"true\"")
                    + "<PropertyType Name=\"Fixed\" DefaultValue=\"fixed\"><DataType><SimpleValue SubDataType=\"String\"/></DataType><AccessRights IsWriteable=\"false\"/></PropertyType>"
                    + "<PropertyType Name=\"Blob\"><DataType><Mime SubDataType=\"text/all\"/></DataType><AccessRights IsWriteable=\"true\"/></PropertyType>"
                    + "<PropertyType Name=\"Shade\" DefaultValue=\"Green\"><DataType><Enum SubDataType=\"TypeSystem.Packages.AllPkg.EnumTypes.Color\"/></DataType><AccessRights IsWriteable=\"true\"/></PropertyType>"
                    + Relation("Part", "Reference", Part) + Relation("Link", "Reference", Part, "IsComposite=\"false\" IsRequired=\"true\"")
                    + Relation("Children", "Collection", Part, "IsOrdered=\"true\"") + Relation("Bag", "Collection", Part);
                string parameters = "";
                string[] directions = { "In", "Out", "InOut", "Return" };
                string[] simpleKinds = { "Boolean", "Int16", "Int32", "Int64", "String", "Single", "Double", "DateTime", "TimeSpan", "Any" };
                for (int i = 0; i < simpleKinds.Length; i++)
                {
                    // Directions cycle with i % 4: Boolean gets In and Any (i = 9) gets Out, so In
                    // and Out appear three times and InOut and Return twice.
                    parameters += $"<ParameterType Name=\"P{simpleKinds[i]}\" Direction=\"{directions[i % 4]}\"><DataType><SimpleValue SubDataType=\"{simpleKinds[i]}\"/></DataType></ParameterType>";
                }
                // These four parameters carry no Direction attribute.
                parameters += $"<ParameterType Name=\"PReference\"><DataType><Reference><TargetEndPoint ItemType=\"{Part}\"/></Reference></DataType></ParameterType>"
                    + $"<ParameterType Name=\"PCollection\"><DataType><Collection><TargetEndPoint ItemType=\"{Part}\"/></Collection></DataType></ParameterType>"
                    + "<ParameterType Name=\"PEnum\" DefaultValue=\"Red\"><DataType><Enum SubDataType=\"TypeSystem.Packages.AllPkg.EnumTypes.Color\"/></DataType></ParameterType>"
                    + "<ParameterType Name=\"PMime\"><DataType><Mime SubDataType=\"text/all\"/></DataType></ParameterType>";
                string part = ItemType("AllPart", Simple("Label", "String"),
                    "<ParentConstraints><AcceptedParentPropertyType ItemType=\"TypeSystem.Packages.AllPkg.ItemTypes.AllThing\" Property=\"Children\"/></ParentConstraints>");
                // Replace edits the markup that ItemType returned, adding DefaultProperty and an
                // Implements element ahead of Properties; Replace changes nothing when the
                // searched text is absent, so this depends on that exact markup.
                string thing = ItemType("AllThing", thingProperties,
                    $"<Operations><OperationType Name=\"Run\" DisplayName=\"Run it\"><Parameters>{parameters}</Parameters></OperationType></Operations>")
                    .Replace("<ItemType Name=\"AllThing\"", "<ItemType Name=\"AllThing\" DefaultProperty=\"Children\"")
                    .Replace("<Properties>", $"<Implements><ItemType>TypeSystem.Packages.AllPkg.ItemTypes.AllPart</ItemType></Implements><Properties>");
                // Indices 0, 1 and 5 are not consecutive; Shade's default Green and PEnum's
                // default Red name these values.
                string color = "<EnumType Name=\"Color\" DisplayName=\"Colour\"><Values><Value Index=\"0\" Name=\"Red\"/><Value Index=\"1\" Name=\"Green\" Description=\"Go\"/><Value Index=\"5\" Name=\"Blue\"/></Values></EnumType>";
                return TypePackage("AllPkg", part + thing, color, "<MimeType Name=\"text/all\" Extension=\"all\"/>");
            }
        }

        internal static void Ensure()
        {
            // Fails the calling test when the import reports false.
            Assert.True(s_Imported.Value);
        }
    }
}
