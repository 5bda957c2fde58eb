/*
 * Tests core platform behaviour that the import and export tests rely on. It covers fully
 * qualified names with bracketed parts, and transactions whose abort undoes creation, value
 * changes, permission changes and deletion. It also covers collection properties that hold
 * references to items owned by another property.
 */
using TELVEVIO.InfoPlatform.Core.Extensibility;
using TELVEVIO.InfoPlatform.Core.Namespace;
using TELVEVIO.InfoPlatform.Core.Runtime;
using TELVEVIO.InfoPlatform.Core.Xml.Internal.ImportExport;
using Xunit;
using static TELVEVIO.InfoPlatform.Core.Tests.Packages;

namespace TELVEVIO.InfoPlatform.Core.Tests
{
    public class PlatformTests
    {
        [Fact]
        public void NamesWithDotsAreBracketedAndResolve()
        {
            // A name part containing dots is wrapped in brackets when appended, and GetLastName
            // strips the brackets again.
            Assert.Equal("TypeSystem.MimeTypes.[application/vnd.ms-excel]", FQN.AppendNamePart("TypeSystem.MimeTypes", "application/vnd.ms-excel"));
            Assert.Equal("application/vnd.ms-excel", FQN.GetLastName("TypeSystem.MimeTypes.[application/vnd.ms-excel]"));
            Assert.Equal("xls", ((IMimeType)Item.GetInstance("TypeSystem.MimeTypes.[application/vnd.ms-excel]")).Extension);
            // The empty name resolves to the root item, which owns the root property used to
            // create top-level items.
            Assert.Same(Item.GetInstance(""), Property.GetProperty("").Item);
            Assert.Null(Item.GetInstance("NoSuchItem.Anywhere"));
        }

        [Fact]
        public void AbortUndoesEveryChangeOfTheTransaction()
        {
            ImportSimpleType("TxPkg");
            IItem kept = Property.GetProperty("").CreateItem(ItemType.Get("TypeSystem.ItemTypes.TxPkgDoc"), "TxKept");
            kept["Title"] = "before";

            Persistence.BeginNewTransaction();
            // Only one transaction may be open at a time.
            Assert.Throws<InvalidOperationException>(() => Persistence.BeginNewTransaction());
            IItem created = Property.GetProperty("").CreateItem(ItemType.Get("TypeSystem.ItemTypes.TxPkgDoc"), "TxCreated");
            // An item created inside the transaction is not yet persisted.
            Assert.False(((IItemSystemAccess)created).IsPersisted);
            kept["Title"] = "after";
            kept.Permissions.IsInherited = false;
            kept.Delete();
            // After abort and close, the item deleted inside the transaction is back as the same
            // object, with its value and inherited permissions restored.
            Persistence.AbortTransaction();
            Persistence.CloseTransaction();

            Assert.Null(Item.GetInstance("TxCreated"));
            Assert.Same(kept, Item.GetInstance("TxKept"));
            Assert.Equal("before", kept["Title"]);
            Assert.True(kept.Permissions.IsInherited);
        }

        [Fact]
        public void CollectionsHoldShortcutsToItemsOwnedElsewhere()
        {
            AllKinds.Ensure();
            IItemType part = ItemType.Get(AllKinds.Part);
            IItem owner = Property.GetProperty("").CreateItem(ItemType.Get(AllKinds.Thing), "CollOwner");
            IItem outside = Property.GetProperty("").CreateItem(part, "CollOutside");
            var children = (ICollectionProperty)owner.Properties["Children"];
            children.CreateItem(part, "First");
            // Names in a collection clash regardless of case, so first is refused next to First.
            Assert.Throws<ArgumentException>(() => children.CreateItem(part, "first"));

            children.TargetItems.Add(outside);
            Assert.Same(outside, children.TargetItems["CollOutside"]);
            // A referenced item is listed under the collection's FQN just like a nested one.
            Assert.Equal(new[] { "CollOwner.Children.First", "CollOwner.Children.CollOutside" }, children.TargetItemFqns);
            // It also resolves through the owner's name. With false as the second argument,
            // PhysicalFqn still gives the top-level name where the item really lives.
            Assert.Same(outside, Item.GetInstance("CollOwner.CollOutside"));
            Assert.Equal("CollOutside", Item.GetInstance("CollOwner.CollOutside", false).PhysicalFqn);

            // Inserting at 0 moves the existing member to the front rather than listing it twice.
            children.TargetItems.Insert(0, outside);
            Assert.Equal(new[] { "CollOutside", "First" }, children.TargetItems.Select(item => item.Name));
            // Removing a referenced member only unlinks it; the item itself still exists at the
            // top level.
            children.TargetItems.Remove(outside);
            Assert.Equal(new[] { "First" }, children.TargetItems.Select(item => item.Name));
            Assert.NotNull(Item.GetInstance("CollOutside"));
        }
    }
}
