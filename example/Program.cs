using TELVEVIO.InfoPlatform.Core;
using TELVEVIO.InfoPlatform.Core.ContentSupport;
using TELVEVIO.InfoPlatform.Core.Runtime.Cache;
using TELVEVIO.InfoPlatform.Core.Xml.Internal.ImportExport;
using ImportDirective = TELVEVIO.InfoPlatform.Core.ImportDirective;

// Imports the sample type package and item package beside this program, exports the sample's
// top-level item as a content package to the given path, and prints what that package holds.
if (args.Length != 1)
{
    Console.Error.WriteLine("Usage: dotnet run --project example -- <output.icp>");
    return 1;
}

// Type packages name their icons from TypeSystem.Images, so the Library type's icon goes there first.
Item.GetInstance("TypeSystem").Properties["Images"].CreateItem(ItemType.Get("TypeSystem.ItemTypes.Image"), "LibraryIcon");
string folder = AppContext.BaseDirectory;
if (!TypeRepository.Instance.ImportItpx(new[] { File.OpenRead(Path.Combine(folder, "sample.itpx")) })
    || !TypeRepository.Instance.Import(File.OpenRead(Path.Combine(folder, "sample.iip"))))
{
    Console.Error.WriteLine("The sample packages could not be imported.");
    return 1;
}

ContentPackageImportExporter.Export(args[0], new[] { "CityLibrary" }, ImportDirective.Merge);
foreach (ContentPackageInfo info in ContentPackager.GetPackageInfo(args[0]))
{
    Console.WriteLine("Directive: {0}", info.ImportDirective);
    foreach (var topLevelItem in info.TopLevelFqnsWithImageIds)
    {
        Console.WriteLine("Item: {0} (icon: {1})", topLevelItem.Key, topLevelItem.Value);
    }
    Console.WriteLine("Roles: {0}", info.RoleNames.Count == 0 ? "(none)" : string.Join(", ", info.RoleNames));
}
return 0;
