using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security;

using TELVEVIO.InfoPlatform.Core.Collections;
using TELVEVIO.InfoPlatform.Core.Conversion;
using TELVEVIO.InfoPlatform.Core.Extensibility;
using TELVEVIO.InfoPlatform.Core.MetadataElements;
using TELVEVIO.InfoPlatform.Core.Namespace;
using TELVEVIO.InfoPlatform.Core.Runtime.Security;
using TELVEVIO.InfoPlatform.Core.Security;
using TELVEVIO.InfoPlatform.Core.Utility;
using TELVEVIO.InfoPlatform.Core.Xml.Internal.ImportExport;
using TELVEVIO.InfoPlatform.Core.Xml.MetadataModel;

namespace TELVEVIO.InfoPlatform.Core.Runtime.ImportExport
{
    using ImportDirective = TELVEVIO.InfoPlatform.Core.Xml.Internal.ImportExport.ImportDirective;

    /// <summary>
    /// The counters, the imported FQN list, the populator's item cache and its missing-reference
    /// maps all build up during Import, and nothing in the class clears them.
    /// </summary>
    public class ItemImporterImpl
    {
        #region Private Classes
        /// <summary>
        /// Visitor with two modes, chosen by m_NamedValueBag. When the bag is null
        /// (UpdateProperties), each value is written straight onto the existing item through
        /// IItemSystemAccess.SetPropValue. When it is set (PopulateNamedValueBag), each value is
        /// added to the bag so the item can be created with it. The m_ fields hold per-call state
        /// and are cleared in finally blocks, so the one instance owned by the importer can be
        /// reused item after item.
        /// </summary>
        private class PropertyPopulator : PropertyVisitorBase
        {
            /// <summary>
            /// Supplies the bytes for a MimeProp from its FilePath; the importer's constructors
            /// always subscribe DoGetMimePropertyData before any item is visited.
            /// </summary>
            public event GetMimePropertyDataDelegate GetMimePropertyData;

            /// <summary>
            /// Items created or updated so far, keyed by fully qualified name regardless of case;
            /// Add throws for a second item with the same FQN, so each FQN can be cached only once
            /// per import.
            /// </summary>
            public Dictionary<string, IItem> ItemCache { get; private set; }

            /// <summary>
            /// Reference properties waiting for a target that did not yet exist, keyed by the
            /// target's FQN regardless of case; WireUpMissingReference drains an entry when that
            /// item arrives.
            /// </summary>
            private Dictionary<string, List<ReferenceHandle>> MissingReferencePropertyReferences { get; }

            /// <summary>
            /// Collection properties waiting for a missing target, keyed the same way; entries left
            /// at the end are reported by LogWarningsForMissingReferences.
            /// </summary>
            private Dictionary<string, List<ReferenceHandle>> MissingCollectionPropertyReferences { get; }

            private NamedValueBag m_NamedValueBag;
            private Item m_XmlItem;
            private IPropertyType m_PropertyType;
            private IProperty m_Property;

            internal PropertyPopulator()
            {
                MissingCollectionPropertyReferences = new Dictionary<string, List<ReferenceHandle>>(System.StringComparer.OrdinalIgnoreCase);
                MissingReferencePropertyReferences = new Dictionary<string, List<ReferenceHandle>>(System.StringComparer.OrdinalIgnoreCase);
                ItemCache = new Dictionary<string, IItem>(System.StringComparer.OrdinalIgnoreCase);
            }

            /// <summary>
            /// Builds one warning covering every target still missing. When a target appears in
            /// both maps, its collection and reference holders are listed together and the
            /// reference entry is dropped, so the second loop lists only targets that just
            /// reference properties were waiting for. Nothing is logged when both maps are empty.
            /// </summary>
            internal void LogWarningsForMissingReferences()
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                foreach (var fqn in MissingCollectionPropertyReferences.Keys)
                {
                    sb.AppendFormat(CultureInfo.CurrentCulture, "Missing Target Item '{0}' for the following references: \r\n", fqn);
                    var references = MissingCollectionPropertyReferences[fqn];
                    foreach (var reference in references)
                    {
                        sb.AppendLine("\tCollection Property: " + reference.GetProperty().FullyQualifiedName);
                    }
                    if (!MissingReferencePropertyReferences.ContainsKey(fqn))
                    {
                        continue;
                    }
                    references = MissingReferencePropertyReferences[fqn];
                    foreach (var reference in references)
                    {
                        sb.AppendLine("\tReference Property: " + reference.GetProperty().FullyQualifiedName);
                    }
                    // Removing here does not disturb the loop, which enumerates the other
                    // dictionary's keys, and keeps this target out of the second loop.
                    MissingReferencePropertyReferences.Remove(fqn);
                }

                foreach (var missingReferenceProperty in MissingReferencePropertyReferences.Keys)
                {
                    sb.AppendFormat(CultureInfo.CurrentCulture, "Missing Target Item '{0}' for the following references: \r\n", missingReferenceProperty);
                    var references = MissingReferencePropertyReferences[missingReferenceProperty];
                    foreach (var reference in references)
                    {
                        sb.AppendLine("\tReference Property" + reference.GetProperty().FullyQualifiedName);
                    }
                }


                if (sb.Length > 0)
                {
                    s_Log.Warning(sb.ToString());
                }
            }

            /// <summary>
            /// Called once xmlItem.AssociatedItem is set, so references recorded earlier against
            /// its FQN can be resolved. Each waiting collection gets the item added unless it
            /// already holds a target of that name, and each waiting reference property gets it as
            /// its target. Both entries are then removed so they are wired only once and no longer
            /// count as missing.
            /// </summary>
            internal void WireUpMissingReference(Item xmlItem)
            {
                if (MissingCollectionPropertyReferences.ContainsKey(xmlItem.AssociatedItem.FullyQualifiedName))
                {
                    List<ReferenceHandle> referenceHandles = MissingCollectionPropertyReferences[xmlItem.AssociatedItem.FullyQualifiedName];
                    foreach (var collectionProperty in referenceHandles.Select(referenceHandle => referenceHandle.GetProperty() as ICollectionProperty).Where(collectionProperty => !collectionProperty.TargetItems.Contains(xmlItem.Name)))
                    {
                        collectionProperty.TargetItems.Add(xmlItem.AssociatedItem);
                    }

                    MissingCollectionPropertyReferences.Remove(xmlItem.AssociatedItem.FullyQualifiedName);
                }

                if (!MissingReferencePropertyReferences.ContainsKey(xmlItem.AssociatedItem.FullyQualifiedName))
                {
                    return;
                }

                List<ReferenceHandle> referenceHandles2 = MissingReferencePropertyReferences[xmlItem.AssociatedItem.FullyQualifiedName];
                foreach (var referenceProperty in referenceHandles2.Select(referenceHandle => referenceHandle.GetProperty() as IReferenceProperty))
                {
                    referenceProperty.TargetItem = xmlItem.AssociatedItem;
                }

                MissingReferencePropertyReferences.Remove(xmlItem.AssociatedItem.FullyQualifiedName);
            }

            /// <summary>
            /// Update mode: the bag is cleared so every Visit writes through SetPropValue onto
            /// xmlItem.AssociatedItem, which must already be set. Properties the item type doesn't
            /// define, and volatile ones, are skipped. m_Property is looked up per property and is
            /// used only for its Name.
            /// </summary>
            internal void UpdateProperties(Item xmlItem)
            {
                m_NamedValueBag = null;
                try
                {
                    m_XmlItem = xmlItem;
                    var itemType = ItemType.Get(xmlItem.ItemType);

                    if (xmlItem.Properties == null)
                        return;

                    foreach (var item in xmlItem.Properties) // populate properties
                    {
                        m_PropertyType = itemType.PropertyTypes.ContainsKey(item.Name) ? itemType.PropertyTypes[item.Name] : null;
                        if (m_PropertyType == null || m_PropertyType.IsVolatile)
                            continue;
                        try
                        {
                            m_Property = xmlItem.AssociatedItem.Properties[item.Name];
                            item.Accept(this);
                        }
                        finally
                        {
                            m_PropertyType = null;
                            m_Property = null;
                        }
                    }
                }
                finally
                {
                    // Reset even when a visit throws, so a failed item isn't left referenced for
                    // the next call.
                    m_XmlItem = null;
                }
            }

            /// <summary>
            /// Creation mode: gathers the package's scalar values into a new bag for CreateItem.
            /// Volatile properties are skipped. When Properties is null, an empty bag comes back
            /// and both out parameters are null.
            /// </summary>
            internal NamedValueBag PopulateNamedValueBag(Item xmlItem, out string displayName, out string description)
            {
                try
                {
                    displayName = null;
                    description = null;
                    m_NamedValueBag = new NamedValueBag();
                    m_XmlItem = xmlItem;
                    var itemType = ItemType.Get(xmlItem.ItemType);

                    if (xmlItem.Properties == null)
                        return m_NamedValueBag;

                    foreach (var item in xmlItem.Properties) // populate properties
                    {
                        try
                        {
                            m_PropertyType = itemType.PropertyTypes.ContainsKey(item.Name) ? itemType.PropertyTypes[item.Name] : null;
                            if (m_PropertyType == null)
                            {

                                // A property the type doesn't define is kept only if it is a
                                // StringProp. A StringProp named exactly Description or
                                // DisplayName (case-sensitive) fills the matching out parameter;
                                // any other untyped StringProp falls through and still goes into
                                // the bag.
                                if (!(item is StringProp prop))
                                    continue;
                                if (item.Name.Equals("Description"))
                                {
                                    description = prop.Value;
                                    continue;
                                }
                                else if (item.Name.Equals("DisplayName"))
                                {
                                    displayName = prop.Value;
                                    continue;
                                }
                            }
                            else if (m_PropertyType.IsVolatile)
                                continue;
                            item.Accept(this);
                        }


                        finally
                        {
                            m_PropertyType = null;
                        }
                    }

                    return m_NamedValueBag;
                }
                finally
                {
                    // The caller keeps the returned bag; nulling the field puts the populator back
                    // in update mode for the next UpdateProperties call.
                    m_XmlItem = null;
                    m_NamedValueBag = null;
                }
            }

            /// <summary>
            /// Each scalar overload follows this pattern: without a bag the value is written under
            /// m_Property's name, with one it is added under the package property's name.
            /// </summary>
            public override void Visit(AnyProp property)
            {
                if (m_NamedValueBag == null)
                    ((IItemSystemAccess)m_XmlItem.AssociatedItem).SetPropValue(m_Property.Name, property.Value);
                else
                    m_NamedValueBag.Add(property.Name, property.Value);
            }

            public override void Visit(BooleanProp property)
            {
                if (m_NamedValueBag == null)
                    ((IItemSystemAccess)m_XmlItem.AssociatedItem).SetPropValue(m_Property.Name, property.Value);
                else
                    m_NamedValueBag.Add(property.Name, property.Value);
            }

            public override void Visit(DateTimeProp property)
            {
                // Local times are converted to UTC, while Utc and Unspecified values keep their
                // ticks and are marked Utc. An unspecified 10:00 is stored as 10:00 UTC; a local
                // 10:00 at UTC+2 becomes 08:00 UTC.
                var dt = property.Value;
                DateTime updatedDT = dt.Kind == DateTimeKind.Local ? dt.ToUniversalTime() : new DateTime(dt.Ticks, DateTimeKind.Utc);
                if (m_NamedValueBag == null)
                    ((IItemSystemAccess)m_XmlItem.AssociatedItem).SetPropValue(m_Property.Name, updatedDT);
                else
                    m_NamedValueBag.Add(property.Name, updatedDT);
            }

            public override void Visit(DoubleProp property)
            {
                if (m_NamedValueBag == null)
                    ((IItemSystemAccess)m_XmlItem.AssociatedItem).SetPropValue(m_Property.Name, property.Value);
                else
                    m_NamedValueBag.Add(property.Name, property.Value);
            }

            public override void Visit(Int16Prop property)
            {
                if (m_NamedValueBag == null)
                    ((IItemSystemAccess)m_XmlItem.AssociatedItem).SetPropValue(m_Property.Name, property.Value);
                else
                    m_NamedValueBag.Add(property.Name, property.Value);
            }

            public override void Visit(Int32Prop property)
            {
                if (m_NamedValueBag == null)
                    ((IItemSystemAccess)m_XmlItem.AssociatedItem).SetPropValue(m_Property.Name, property.Value);
                else
                    m_NamedValueBag.Add(property.Name, property.Value);
            }

            public override void Visit(Int64Prop property)
            {
                if (m_NamedValueBag == null)
                    ((IItemSystemAccess)m_XmlItem.AssociatedItem).SetPropValue(m_Property.Name, property.Value);
                else
                    m_NamedValueBag.Add(property.Name, property.Value);
            }

            public override void Visit(SingleProp property)
            {
                if (m_NamedValueBag == null)
                    ((IItemSystemAccess)m_XmlItem.AssociatedItem).SetPropValue(m_Property.Name, property.Value);
                else
                    m_NamedValueBag.Add(property.Name, property.Value);
            }

            public override void Visit(StringProp property)
            {
                if (m_NamedValueBag == null)
                    ((IItemSystemAccess)m_XmlItem.AssociatedItem).SetPropValue(m_Property.Name, property.Value);
                else
                    m_NamedValueBag.Add(property.Name, property.Value);
            }

            public override void Visit(TimeSpanProp property)
            {
                if (m_NamedValueBag == null)
                    ((IItemSystemAccess)m_XmlItem.AssociatedItem).SetPropValue(m_Property.Name, property.Value);
                else
                    m_NamedValueBag.Add(property.Name, property.Value);
            }

            /// <summary>
            /// With a null or empty FilePath nothing is stored: the property keeps its value in
            /// update mode and is left out of the bag in creation mode. Otherwise the event handler
            /// reads the resource file and its bytes are stored.
            /// </summary>
            public override void Visit(MimeProp property)
            {
                if (string.IsNullOrEmpty(property.FilePath))
                    return;

                if (m_NamedValueBag == null)
                    ((IItemSystemAccess)m_XmlItem.AssociatedItem).SetPropValue(m_Property.Name, GetMimePropertyData(property.FilePath));
                else
                    m_NamedValueBag.Add(property.Name, GetMimePropertyData(property.FilePath));
            }

            public override void Visit(EnumProp property)
            {
                if (m_NamedValueBag == null)
                    ((IItemSystemAccess)m_XmlItem.AssociatedItem).SetPropValue(m_Property.Name, property.Value);
                else
                    m_NamedValueBag.Add(property.Name, property.Value);
            }

            /// <summary>
            /// No value is written here; reference targets are set by the importer's
            /// UpdateProperties, which walks ReferenceProp entries itself.
            /// </summary>
            public override void Visit(ReferenceProp property)
            {
            }

            /// <summary>
            /// Collection members are likewise imported by the importer's UpdateProperties rather
            /// than by this visitor.
            /// </summary>
            public override void Visit(CollectionProp property)
            {
            }

            /// <summary>
            /// Gives the FQN of a by-name reference, and null for any other kind of reference,
            /// nested ones included.
            /// </summary>
            private string GetItemFromReference(ItemReference itemReference)
            {
                if (itemReference is ItemRefByName itemRefByName)
                {
                    return itemRefByName.FQItemName;
                }

                return null;
            }
        }

        /// <summary>
        /// Records which property of which package item refers to a missing target. GetProperty
        /// resolves it through Item.AssociatedItem at call time, so that item must have been
        /// created or found by then.
        /// </summary>
        private class ReferenceHandle
        {
            public ReferenceHandle(string propertyName, Item item)
            {
                PropertyName = propertyName;
                this.Item = item;
            }

            private string PropertyName
            {
                get;
                set;
            }

            private Item Item
            {
                get;
                set;
            }

            public IProperty GetProperty()
            {
                return Item.AssociatedItem.Properties[PropertyName];
            }
        }
        #endregion

        /// <summary>
        /// Saves m_currentParent while UpdateProperties recurses into nested items; each push is
        /// matched by a pop in that method's finally block.
        /// </summary>
        private Stack<IProperty> m_ParentPropertyStack = new Stack<IProperty>();

        private string m_resourceDirectory;
        private string m_IipName;
        /// <summary>
        /// The property under which ImportItem looks for or creates the current item. DoImport sets
        /// it per top-level item from ParentPropertyFQN, UpdateProperties sets it per reference or
        /// collection property, and it is null otherwise.
        /// </summary>
        private IProperty m_currentParent;

        /// <summary>
        /// Set to true only by the five-argument constructor. m_GlobalImportDirective then replaces
        /// the package's directive, and the package's ReplaceExisting and SkipIfAlreadyExists flags
        /// are ignored.
        /// </summary>
        private bool m_UsingGlobalImportDirective = false;
        private ImportDirective m_GlobalImportDirective;
        private bool m_IncludeSecurity = false;

        /// <summary>
        /// FQNs of top-level items created or updated; existing items left alone under AddNewItems
        /// are not listed.
        /// </summary>
        private IList<string> m_ImportedTopLevelFqns = new List<string>();
        private IList<string> m_ImportedRoleFqns = new List<string>();

        /// <summary>
        /// One populator per importer, so its item cache and missing-reference maps span the whole
        /// package.
        /// </summary>
        private PropertyPopulator m_PropertyPopulator = new PropertyPopulator();

        /// <summary>
        /// includeSecurity defaults to false, so package ACLs are not applied.
        /// </summary>
        public ItemImporterImpl(ItemPackage iip, string iipName, string resouceDirectory)
            : this(iip, iipName, resouceDirectory, false)
        {
        }

        /// <summary>
        /// Every constructor ends up running this one (the five-argument one through the
        /// three-argument one), so the MIME handler is always attached.
        /// </summary>
        public ItemImporterImpl(ItemPackage iip, string iipName, string resouceDirectory, bool includeSecurity)
        {
            IIP = iip;
            m_resourceDirectory = resouceDirectory;
            m_IipName = iipName;
            m_IncludeSecurity = includeSecurity;
            m_PropertyPopulator.GetMimePropertyData += DoGetMimePropertyData;
        }

        /// <summary>
        /// The chained constructors first set includeSecurity to false; it is overwritten here with
        /// the given value, and the global directive is fixed.
        /// </summary>
        public ItemImporterImpl(ItemPackage iip, string iipName, string resouceDirectory,
                                ImportDirective importDirective, bool includeSecurity)
            : this(iip, iipName, resouceDirectory)
        {
            m_UsingGlobalImportDirective = true;
            m_GlobalImportDirective = importDirective;
            m_IncludeSecurity = includeSecurity;
        }

        private static readonly ILogger s_Log = Logging.GetCanonicalClassLevelLogger();

        private ItemPackage IIP { get; set; }

        /// <summary>
        /// Existing items updated under Merge or Overwrite, nested ones included.
        /// </summary>
        public int UpdatedItemCount { get; private set; }

        /// <summary>
        /// Items newly created by CreateItem, nested ones included.
        /// </summary>
        public int ImportedItemCount { get; private set; }


        internal IEnumerable<string> ImportedTopLevelFqns { get => m_ImportedTopLevelFqns; }

        internal IEnumerable<string> ImportedRoleFqns { get => m_ImportedRoleFqns; }

        /// <summary>
        /// A directive passed to the five-argument constructor takes precedence over the one stored
        /// in the package.
        /// </summary>
        private ImportDirective GetEffectiveImportDirective()
        {
            return m_UsingGlobalImportDirective ? m_GlobalImportDirective : IIP.ImportDirective;
        }

        /// <summary>
        /// Gives the import-method name used in failure messages; any value not listed falls back
        /// to "Add".
        /// </summary>
        private string MapToUIName(ImportDirective importDirective)
        {
            string text = "Add";
            switch (importDirective)
            {
                case ImportDirective.AddNewItems:
                    text = "Add";
                    break;
                case ImportDirective.FailOnExisting:
                    text = "Rollback";
                    break;
                case ImportDirective.Merge:
                    text = "Merge";
                    break;
                case ImportDirective.Overwrite:
                    text = "Match";
                    break;
            }
            return text;
        }

        /// <summary>
        /// If a transaction is already open, the import runs inside it and commit or rollback is
        /// left to the caller. Otherwise the import opens its own: any exception aborts it and is
        /// rethrown, and the transaction is closed in every case.
        /// </summary>
        public void Import()
        {
            if (Persistence.IsInTransaction)
            {
                DoImport();
            }
            else
            {
                try
                {
                    Persistence.BeginNewTransaction();
                    DoImport();
                    Persistence.CommitTransaction();
                }
                catch
                {
                    Persistence.AbortTransaction();
                    throw;
                }
                finally
                {
                    Persistence.CloseTransaction();
                }
            }
        }

        /// <summary>
        /// Derived by DoImport. ImportItem reads them to decide whether existing items may be
        /// updated or new ones added; UpdateProperties reads them to decide whether unlisted
        /// collection targets and cleared references are removed.
        /// </summary>
        private bool AddNewItems { get; set; }
        private bool UpdateExistingItems { get; set; }
        private bool RemoveItemsNotInTheIIP { get; set; }

        /// <summary>
        /// Maps the directive to the three flags: AddNewItems only adds, FailOnExisting allows
        /// none, Merge adds and updates, Overwrite also removes. Without a global directive, the
        /// package's ReplaceExisting acts as Overwrite, else SkipIfAlreadyExists acts as
        /// AddNewItems. Required type packages are checked before any item is touched, and leftover
        /// missing references are logged only after every top-level item.
        /// </summary>
        private void DoImport()
        {
            switch (GetEffectiveImportDirective())
            {
                case ImportDirective.AddNewItems:
                    AddNewItems = true;
                    RemoveItemsNotInTheIIP = false;
                    UpdateExistingItems = false;
                    break;
                case ImportDirective.FailOnExisting:
                    AddNewItems = false;
                    RemoveItemsNotInTheIIP = false;
                    UpdateExistingItems = false;
                    break;
                case ImportDirective.Merge:
                    AddNewItems = true;
                    RemoveItemsNotInTheIIP = false;
                    UpdateExistingItems = true;
                    break;
                case ImportDirective.Overwrite:
                    AddNewItems = true;
                    RemoveItemsNotInTheIIP = true;
                    UpdateExistingItems = true;
                    break;
            }

            if (!m_UsingGlobalImportDirective)
            {
                if (IIP.ReplaceExisting)
                {
                    AddNewItems = true;
                    RemoveItemsNotInTheIIP = true;
                    UpdateExistingItems = true;
                }
                else if (IIP.SkipIfAlreadyExists)
                {
                    AddNewItems = true;
                    RemoveItemsNotInTheIIP = false;
                    UpdateExistingItems = false;
                }
            }

            CheckRequiredTypePackages();

            foreach (TopLevelItem xitem in IIP.Items)
            {
                try
                {
                    // A parent FQN that doesn't resolve stops the import with ImportException.
                    // m_currentParent is reset in finally so a failure doesn't leave it set.
                    m_currentParent = Property.GetProperty(xitem.ParentPropertyFQN);
                    if (m_currentParent == null)
                    {
                        throw new ImportException(String.Format(CultureInfo.InvariantCulture, "The parent '{0}' for import item '{1}' doesn't exist.\r\n\r\nPlease create the parent item before importing this file.", xitem.ParentPropertyFQN, xitem.Name));
                    }
                    ImportItem(xitem);
                }
                finally
                {
                    m_currentParent = null;
                }
            }

            m_PropertyPopulator.LogWarningsForMissingReferences();
        }

        private void ResolvePendingSecurity()
        {
        }

        /// <summary>
        /// Finds the item under m_currentParent (by name in a collection, or the reference's
        /// current target) and applies the flags. It returns the created or updated item, or null
        /// when an existing item is left alone. On both non-null paths, the item's references and
        /// collections are then walked recursively and, if security is included, its ACL is
        /// applied.
        /// </summary>
        private IItem ImportItem(Item xmlItem)
        {
            IItem item;
            ImportDirective importDirective = GetEffectiveImportDirective();
            if (TryGetItem(xmlItem, out item))
            {
                xmlItem.AssociatedItem = item;
                // Only Merge and Overwrite update existing items; with AddNewItems alone an
                // existing item is left untouched, with all it holds, and null is returned.
                if (AddNewItems && UpdateExistingItems)
                {
                    // Check if this item is the same type (Fall back to Exact item type match only if that fails).
                    if (!xmlItem.ItemType.StartsWith("TypeSystem", StringComparison.OrdinalIgnoreCase))
                    {
                        // A short type name is put under TypeSystem.ItemTypes before the check;
                        // this rewrites xmlItem.ItemType itself.
                        xmlItem.ItemType = FQN.AppendNamePart("TypeSystem.ItemTypes", xmlItem.ItemType);
                    }
                    // IsA lets an existing item of a derived type pass; only an unrelated type
                    // fails with ImportException.
                    if (!item.ItemType.IsA(ItemType.Get(xmlItem.ItemType)))
                    {
                        string failureMessage = String.Format(CultureInfo.InvariantCulture,
  "Item {1} in the import file '{3}\\{2}' already exists in the VantagePoint mdoel at this location:\r\n\r\n    '{0}' as an item type {4}.\r\n\r\nThe selected import method '{5}' cannot be used to import this item.\r\n\r\nPlease select a different import option to retry importing the package",
(m_currentParent as IFullyQualifiedNamed).FullyQualifiedName, xmlItem.Name,
                                            m_IipName, m_resourceDirectory,
item.ItemType.Name, MapToUIName(importDirective));
                        throw new ImportException(failureMessage);
                    }

                    // Scalars are written onto the existing item first; the item is then cached
                    // and any references waiting for its FQN are wired to it. A second package
                    // item with the same FQN makes the cache Add throw.
                    m_PropertyPopulator.UpdateProperties(xmlItem);
                    m_PropertyPopulator.ItemCache.Add(xmlItem.AssociatedItem.FullyQualifiedName, xmlItem.AssociatedItem);
                    m_PropertyPopulator.WireUpMissingReference(xmlItem);


                    UpdatedItemCount++;
                    if (xmlItem is TopLevelItem)
                    {
                        m_ImportedTopLevelFqns.Add(xmlItem.AssociatedItem.FullyQualifiedName);
                    }
                }
                else if (!AddNewItems)
                {
                    // FailOnExisting: any item that already exists aborts the import with
                    // IllegalItemAdditionImportException.
                    string failureMessage = String.Format(CultureInfo.InvariantCulture,
"The item {0} in import file '{2}\\{1}' already exists in the VantagePoint model at this location:\r\n\r\n    '{3}'.\r\n\r\nThe selected import method '{4}' cannot be used to import this item.\r\n\r\nPlease select a different import option to retry importing the package",
xmlItem.Name, m_IipName, m_resourceDirectory, (m_currentParent as IFullyQualifiedNamed).FullyQualifiedName, MapToUIName(importDirective));
                    throw new IllegalItemAdditionImportException(failureMessage);
                }
                else
                {
                    return null;
                }
            }
            else
            {
                // CreateItem sets xmlItem.AssociatedItem, caches the new item and wires references
                // waiting for it.
                CreateItem(xmlItem);
                ImportedItemCount++;
                item = xmlItem.AssociatedItem;
                if (xmlItem is TopLevelItem)
                {
                    m_ImportedTopLevelFqns.Add(xmlItem.AssociatedItem.FullyQualifiedName);
                }

            }

            if (item == null)
            {
                return item;
            }

            // Scalars are already set by this point; this pass handles reference and collection
            // properties, recursing into nested items.
            if (xmlItem.Properties != null)
            {
                UpdateProperties(xmlItem);
            }

            if (m_IncludeSecurity)
            {
                TryUpdateSecurity(xmlItem);
            }
            return item;
        }

        /// <summary>
        /// A non-empty ACL replaces the item's explicit permissions: inheritance is switched off
        /// and the list cleared before the package's entries are added. With no entries,
        /// inheritance is switched back on and existing entries are left as they are.
        /// </summary>
        private static void TryUpdateSecurity(Item xmlItem)
        {
            if (xmlItem.ItemACL != null && xmlItem.ItemACL.Length > 0)
            {
                // Zero out the ACE list of the associated item first
                xmlItem.AssociatedItem.Permissions.IsInherited = false;
                xmlItem.AssociatedItem.Permissions.ACL.Clear();

                var hasDelayedRolesToResolve = AddToDelayedRoleResolver(xmlItem);
                if (!hasDelayedRolesToResolve)
                {
                    UpdateSecurity(xmlItem);
                }
            }
            else
            {
                xmlItem.AssociatedItem.Permissions.IsInherited = true;
            }
        }

        /// <summary>
        /// Reads each entry's Permissions string at positions 0 to 3, where 'Y' grants and any
        /// other character revokes. For example, "YNyN" gives Grant, Revoke, Revoke, Revoke, since
        /// a lowercase y revokes. A string shorter than four characters throws
        /// IndexOutOfRangeException.
        /// </summary>
        private static void UpdateSecurity(Item xmlItem)
        {
            xmlItem.AssociatedItem.Permissions.ACL.AddRange(
                xmlItem.ItemACL.Select(roleAce => new ItemAce(roleAce.RoleName,
                    roleAce.Permissions[0] == 'Y' ? AccessType.Grant : AccessType.Revoke,
                    roleAce.Permissions[1] == 'Y' ? AccessType.Grant : AccessType.Revoke,
                    roleAce.Permissions[2] == 'Y' ? AccessType.Grant : AccessType.Revoke,
                    roleAce.Permissions[3] == 'Y' ? AccessType.Grant : AccessType.Revoke)));
        }

        /// <summary>
        /// Returns false for every item, so TryUpdateSecurity applies the ACL at once.
        /// </summary>
        private static bool AddToDelayedRoleResolver(Item xmlItem)
        {
            return false;
        }

        /// <summary>
        /// Makes each reference or collection property of the item m_currentParent in turn, so
        /// recursive ImportItem calls find or create nested items inside it. Scalar properties are
        /// skipped here.
        /// </summary>
        private void UpdateProperties(Item xmlItem)
        {
            try
            {
                // Save the parent, while we recurse to import the nested items and references
                m_ParentPropertyStack.Push(m_currentParent);
                m_currentParent = null;
                foreach (var xmlProperty in xmlItem.Properties)
                {
                    if (xmlProperty is ReferenceProp)
                    {
                        m_currentParent = xmlItem.AssociatedItem.Properties[xmlProperty.Name];

                        var referenceProp = xmlProperty as ReferenceProp;
                        if (referenceProp.ItemReference == null)
                        {
                            // Only Overwrite clears a reference that the package leaves empty;
                            // other directives keep the existing target.
                            if (RemoveItemsNotInTheIIP)
                            {
                                ((IReferenceProperty)m_currentParent).TargetItem = null;
                            }
                        }
                        else if (referenceProp.ItemReference is NestedItemReference)
                        {
                            // In the recursive call, TryGetItem treats the reference's current
                            // target as the existing item, whatever its name.
                            ImportItem(((NestedItemReference)referenceProp.ItemReference).Item);
                        }
                        else
                        {
                            var itemRefByName = referenceProp.ItemReference as ItemRefByName;
                            if (itemRefByName != null)
                            {
                                var fqn = itemRefByName.FQItemName;
                                // A by-name reference becomes a Shortcut item created in the
                                // reference property, with no name and the target FQN in its bag.
                                m_currentParent.CreateItem(WellKnownItemTypes.Shortcut, null, null, null, new NamedValueBag { { "TargetFqn", fqn } });
                            }
                        }
                        m_currentParent = null;
                    }
                    else if (xmlProperty is CollectionProp)
                    {
                        var property = xmlProperty as CollectionProp;
                        m_currentParent = xmlItem.AssociatedItem.Properties[xmlProperty.Name];

                        var target = m_currentParent as ICollectionProperty;

                        var validCollectionItemsInIip = new HashSet<string>();
                        List<string> sortedItems = null;
                        if (((IItemSystemAccess)m_currentParent.Item).IsPersisted) // If the item is newly created there will be no prior collection order in the imported targets
                        {
                            // Order is restored only for ordered collections on items already
                            // persisted; otherwise sortedItems stays null and no sort is done.
                            if (((ICollectionDataType)m_currentParent.DataType).IsOrdered)
                            {
                                sortedItems = new List<string>();
                            }
                        }

                        foreach (var itemReference in property.ItemReferences)
                        {
                            var nestedItemReference = itemReference as NestedItemReference;
                            if (nestedItemReference != null)
                            {
                                IItem item = ImportItem(nestedItemReference.Item);
                                // A null result means an existing item was left alone under
                                // AddNewItems; it is neither recorded as valid nor included in the
                                // sort.
                                if (item == null)
                                {
                                    continue;
                                }
                                // Stored by PhysicalFqn because the removal step below compares
                                // existing targets by PhysicalFqn.
                                validCollectionItemsInIip.Add(item.PhysicalFqn);
                                sortedItems?.Add(item.Name);
                            }
                            else if (itemReference is ItemRefByName)
                            {
                                var fqn = ((ItemRefByName)itemReference).FQItemName;
                                // A Shortcut named after the FQN's last part is added only when no
                                // target of that name exists, so re-importing doesn't duplicate
                                // it; the FQN counts as valid either way.
                                var name = FQN.GetLastName(fqn);
                                if (fqn != null && !target.TargetItems.Contains(name))
                                {
                                    m_currentParent.CreateItem(WellKnownItemTypes.Shortcut, name, null, null,
                                        new NamedValueBag { { "TargetFqn", fqn } });
                                }
                                validCollectionItemsInIip.Add(fqn);
                            }
                        }

                        // Under Overwrite, collection targets the package does not list, nested or
                        // by name, are removed: items owned by this collection are deleted, items
                        // owned elsewhere are only unlinked.
                        if (RemoveItemsNotInTheIIP && m_currentParent.Item != null)
                        {
                            var existingChildItems = target.TargetItems;
                            // ToList takes a snapshot, because deleting or removing targets while
                            // enumerating TargetItems would change the collection mid-loop.
                            var missingChildren = (from IItem curItem in existingChildItems where !validCollectionItemsInIip.Contains(curItem.PhysicalFqn) select curItem).ToList();
                            foreach (var existingItem in missingChildren)
                            {
                                // A target counts as owned when both its parent item and its
                                // parent property match this collection by PhysicalFqn.
                                if (existingItem.Parent.PhysicalFqn == m_currentParent.Item.PhysicalFqn &&
                                    ((IPhysicalFqn)m_currentParent).PhysicalFqn == ((IPhysicalFqn)existingItem.ParentProperty).PhysicalFqn)
                                {
                                    existingItem.Delete();
                                }
                                else
                                {
                                    existingChildItems.Remove(existingItem);
                                }
                            }
                        }

                        // Sorting runs after removal, so only the remaining targets are reordered.
                        if (sortedItems != null && sortedItems.Count > 0)
                            SortChildren(target, sortedItems);
                        m_currentParent = null;
                    }
                }
            }
            finally
            {
                // Restores the caller's parent even if an import below throws, keeping the stack
                // balanced.
                m_currentParent = m_ParentPropertyStack.Pop();
            }
        }

        /// <summary>
        /// Moves targets into the package order one position at a time, comparing names without
        /// regard to case. With targets [B, A, C] and order [A, B]: index 0 holds B, so A is moved
        /// to 0, giving [A, B, C]; index 1 already holds B. A name not found among the targets
        /// moves nothing, but the index still advances. Read-only collections are left untouched.
        /// </summary>
        private static void SortChildren(ICollectionProperty parent, IList<string> sortedChildren)
        {
            if (!parent.IsWriteable)
                return;
            int index = 0;
            foreach (string sortedItem in sortedChildren)
            {
                var target = parent.TargetItems[index];
                if (!target.Name.Equals(sortedItem, StringComparison.OrdinalIgnoreCase))
                {
                    if (parent.TargetItems.TryGetValue(sortedItem, out var nextTarget))
                    {
                        parent.TargetItems.Remove(nextTarget);
                        parent.TargetItems.Insert(index, nextTarget);
                    }
                }
                index++;
            }
        }

        /// <summary>
        /// Creates the item in the property m_currentParent points to. Type names not starting with
        /// "TypeSystem" are rebuilt from their last name part: names starting with
        /// "Core.TypeSystem" go under TypeSystem.Packages.TypeSystem.ItemTypes, all others under
        /// TypeSystem.ItemTypes. A missing or unknown type throws ImportException before anything
        /// is created.
        /// </summary>
        private void CreateItem(Item xmlItem)
        {
            if (string.IsNullOrWhiteSpace(xmlItem.ItemType))
            {
                // Try to get close to the property so that at least a specific property or item can be identified.
                string failureMessage = String.Format(CultureInfo.InvariantCulture, "Failed to import item '{0}' under parent property '{1}'. Item type is missing.", xmlItem.Name, (m_currentParent as IFullyQualifiedNamed).FullyQualifiedName);
                throw new ImportException(failureMessage);
            }

            if (!xmlItem.ItemType.StartsWith("TypeSystem", StringComparison.OrdinalIgnoreCase))
            {
                xmlItem.ItemType = FQN.AppendNamePart(xmlItem.ItemType.StartsWith("Core.TypeSystem", StringComparison.OrdinalIgnoreCase) ? "TypeSystem.Packages.TypeSystem.ItemTypes" : "TypeSystem.ItemTypes", FQN.GetLastName(xmlItem.ItemType));
            }

            IItemType itemType = ItemType.Get(xmlItem.ItemType);
            if (itemType == null)
            {
                string failureMessage = String.Format(CultureInfo.InvariantCulture, "Failed to import item '{0}' under parent property '{1}'. Type '{2}' is not defined.", xmlItem.Name, (m_currentParent as IFullyQualifiedNamed).FullyQualifiedName, xmlItem.ItemType ?? "null");
                throw new ImportException(failureMessage);
            }

            try
            {
                // The property is re-read from its owning item by Index, and the new item is
                // created through that instance.
                IItem newParent = m_currentParent.Item;
                IProperty newParentProperty = newParent.Properties[m_currentParent.Index];

                var valueBag = m_PropertyPopulator.PopulateNamedValueBag(xmlItem, out var displayName,
                    out var description);

                // A display name or description set on the xml item wins over an untyped
                // StringProp gathered by the populator.
                displayName = xmlItem.DisplayName ?? displayName;
                description = xmlItem.Description ?? description;
                xmlItem.AssociatedItem = newParentProperty.CreateItem(
                    itemType: itemType,
                    name: xmlItem.Name.TrimAndEnsureNonEmptyOrNull(),
                    displayName: displayName,
                    description: description,
                    properties: valueBag);

                m_PropertyPopulator.ItemCache.Add(xmlItem.AssociatedItem.FullyQualifiedName, xmlItem.AssociatedItem);
                m_PropertyPopulator.WireUpMissingReference(xmlItem);
            }
            catch (Exception ex)
            {
                // Any failure, including a duplicate FQN in the item cache, is rethrown as
                // ImportException naming the item and its parent property, with the original as
                // the inner exception.
                string message = String.Format(
                    CultureInfo.InvariantCulture,
                    "Failed to import item '{0}' under parent property '{1}'. Details: {2}",
                    xmlItem.Name, (m_currentParent as IFullyQualifiedNamed).FullyQualifiedName, ex.Message);
                throw new ImportException(message, ex);
            }
        }

        /// <summary>
        /// For a collection, looks up a target by the xml item's name; for a reference, any current
        /// target counts as the existing item. Other parent kinds never match, so ImportItem
        /// creates the item.
        /// </summary>
        private bool TryGetItem(Item xmlItem, out IItem item)
        {
            item = null;
            if (m_currentParent is ICollectionProperty)
            {
                var target = m_currentParent as ICollectionProperty;
                if (target.TargetItems.Contains(xmlItem.Name))
                {
                    item = target.TargetItems[xmlItem.Name];
                }
            }
            else if (m_currentParent is IReferenceProperty)
            {
                var referenceProperty = m_currentParent as IReferenceProperty;
                item = referenceProperty.TargetItem;
            }
            return item != null;
        }


        

        /// <summary>
        /// Every type package the item package lists must be in the repository, at its version or
        /// a later one.
        /// </summary>
        private void CheckRequiredTypePackages()
        {
            // A null list counts as empty. Each package is looked up under TypeSystem.Packages and
            // its Version is unboxed as int: if version 3 is required, a repository holding 2
            // throws, while 3 or 5 pass.
            foreach (TypePackageInfo requiredPackage in IIP.RequiredTypePackages ?? new TypePackageInfo[0])
            {
                IItem package = Item.GetInstance(FQN.AppendNamePart("TypeSystem.Packages", requiredPackage.Name));
                if (package == null || (int)package["Version"] < requiredPackage.Version)
                {
                    throw new ImportException(String.Format(CultureInfo.InvariantCulture, "The item package '{0}' requires version {1} of the type package '{2}', which the repository does not hold.", m_IipName, requiredPackage.Version, requiredPackage.Name));
                }
            }
        }

        /// <summary>
        /// Resolves the resource against the resource directory, or the current directory when none
        /// is set, and refuses any full path outside it. The added trailing separator keeps a
        /// sibling such as "res2" from passing a prefix check for "res", and a name that climbs out
        /// with ".." resolves above the directory and throws ImportException. The whole file is
        /// then read into memory.
        /// </summary>
        private byte[] DoGetMimePropertyData(string resourceName)
        {
            var fileName = Path.GetFullPath(Path.Combine(m_resourceDirectory ?? string.Empty, resourceName));
            var baseDirectory = Path.GetFullPath(string.IsNullOrEmpty(m_resourceDirectory) ? "." : m_resourceDirectory);
            if (!baseDirectory.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
            {
                baseDirectory += Path.DirectorySeparatorChar;
            }
            if (!fileName.StartsWith(baseDirectory, StringComparison.OrdinalIgnoreCase))
            {
                throw new ImportException(String.Format(CultureInfo.InvariantCulture, "The resource '{0}' is outside the resource directory '{1}'.", resourceName, m_resourceDirectory));
            }

            using (BinaryReader br = new BinaryReader(File.Open(fileName, FileMode.Open, FileAccess.Read)))
            {
                return br.ReadBytes((int)br.BaseStream.Length);
            }
        }
    }
}
