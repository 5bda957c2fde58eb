/*
 * Turns the property values of one item into serializable Property records by visiting each of its
 * property types. CollectProperties stores the item, the package set and a fresh result list in
 * fields, then for every property type records its name and calls Accept, which dispatches to one
 * Visit overload that appends one record. Volatile properties export their data type's canonical
 * default, an empty file path or a null reference instead of the item's value. Mime bytes go out
 * through the saver delegate, and reference and collection visits register target type packages
 * and write owned items inline.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TELVEVIO.InfoPlatform.Core.Xml.Internal.ImportExport;

namespace TELVEVIO.InfoPlatform.Core.Xml.Internal.ImportExport
{
    internal class ImportPropsFromRegularProps : IPropertyTypeVisitor
    {
        #region Static fields
        /// <summary>
        /// FQN prefixes whose collection members are left out of the export; ExcludeFromExport
        /// tests them with StartsWith, ignoring case.
        /// </summary>
        private static readonly HashSet<string> s_StartFqnsToExcludeFromExport =
            new HashSet<string>(StringComparer.OrdinalIgnoreCase)
                {
                    "TypeSystem.Packages.Extensibility",
                    "TypeSystem.Packages.Core",
                    "TypeSystem.Packages.TypeSystem",
                    "TypeSystem.Images"
                };

        /// <summary>
        /// Complete FQNs left out of collection exports; compared as whole strings, ignoring case.
        /// </summary>
        private static readonly HashSet<string> s_FqnsToExcludeFromExport =
            new HashSet<string>(StringComparer.OrdinalIgnoreCase)
                {
                    "TypeSystem.MimeTypes.application/octet-stream",
                    "TypeSystem.MimeTypes.application/pdf",
                    "TypeSystem.MimeTypes.[application/vnd.ms-excel]",
                    "TypeSystem.MimeTypes.application/x-shockwave-flash",
                    "TypeSystem.MimeTypes.image/gif",
                    "TypeSystem.MimeTypes.image/jpg",
                    "TypeSystem.MimeTypes.image/png",
                    "TypeSystem.MimeTypes.image/svg+xml",
                    "TypeSystem.MimeTypes.text/xml"
                };
        #endregion

        #region Fields

        private ItemPackage.MimeContentSaver m_MimeContentSaver;
        private List<Property> m_Properties;
        private IItem m_Item;
        private UniqueIdProvider m_UniqueIdProvider;
        private RequiredTypePackages m_RequiredTypePackages;
        private string m_PropertyName;
        /// <summary>
        /// Starts empty, is taken from the provider on the first non-null mime value, then reused
        /// for every later mime file of this instance, across CollectProperties calls too, so those
        /// files share one prefix.
        /// </summary>
        private string m_MimeFileNameId = String.Empty;

        #endregion

        #region Constructors

        internal ImportPropsFromRegularProps(UniqueIdProvider uniqueIdProvider, ItemPackage.MimeContentSaver mimeContentHandler)
        {
            m_UniqueIdProvider = uniqueIdProvider;
            m_MimeContentSaver = mimeContentHandler;
        }

        #endregion

        /// <summary>
        /// Must run before any Visit call, because the visits read m_Item, m_Properties and
        /// m_RequiredTypePackages, which are only assigned here. A null item throws;
        /// requiredPackages is not checked but reference and collection visits dereference it.
        /// </summary>
        internal Property[] CollectProperties(IItem item, RequiredTypePackages requiredPackages)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            m_Item = item;
            m_RequiredTypePackages = requiredPackages;
            m_Properties = new List<Property>(item.PropertyTypes.Count);

            foreach (IPropertyType propertyType in item.PropertyTypes)
            {
                // Set before Accept so IsChildItemOwned can compare a target's parent property
                // with the property being visited.
                m_PropertyName = propertyType.Name;
                propertyType.Accept(this);
            }

            return m_Properties.ToArray();
        }

        #region IPropertyTypeVisitor Members

        /// <summary>
        /// A null item value gives a null Value through the null-conditional call instead of
        /// throwing.
        /// </summary>
        public void Visit(IAnyPropertyType propertyType)
        {
            var prop = new AnyProp()
                           {
                               Name = propertyType.Name,
                               Value = propertyType.IsVolatile
                                           ? propertyType.DataType.CanonicalDefaultValue
                                           : m_Item[propertyType.Name]?.ToString()
                           };

            m_Properties.Add(prop);
        }

        /// <summary>
        /// The typed overloads up to Int64 share one shape: volatile properties take the data
        /// type's canonical default, others read the item's value, and both are cast directly, so a
        /// null or mismatched value throws.
        /// </summary>
        public void Visit(IBooleanPropertyType propertyType)
        {
            var prop = new BooleanProp { Name = propertyType.Name };

            if (propertyType.IsVolatile)
            {
                prop.Value = (bool)propertyType.DataType.CanonicalDefaultValue;
            }
            else
            {
                prop.Value = (bool)m_Item[propertyType.Name];
            }

            m_Properties.Add(prop);
        }

        public void Visit(IDateTimePropertyType propertyType)
        {
            DateTimeProp prop = new DateTimeProp { Name = propertyType.Name };

            if (propertyType.IsVolatile)
            {
                prop.Value = (DateTime)propertyType.DataType.CanonicalDefaultValue;
            }
            else
            {
                prop.Value = (DateTime)m_Item[propertyType.Name];
            }

            m_Properties.Add(prop);
        }

        public void Visit(IDoublePropertyType propertyType)
        {
            var prop = new DoubleProp { Name = propertyType.Name };

            if (propertyType.IsVolatile)
            {
                prop.Value = (double)propertyType.DataType.CanonicalDefaultValue;
            }
            else
            {
                prop.Value = (double)m_Item[propertyType.Name];
            }

            m_Properties.Add(prop);
        }

        public void Visit(IInt16PropertyType propertyType)
        {
            var prop = new Int16Prop { Name = propertyType.Name };

            if (propertyType.IsVolatile)
            {
                prop.Value = (short)propertyType.DataType.CanonicalDefaultValue;
            }
            else
            {
                prop.Value = (short)m_Item[propertyType.Name];
            }

            m_Properties.Add(prop);
        }

        public void Visit(IInt32PropertyType propertyType)
        {
            var prop = new Int32Prop { Name = propertyType.Name };

            if (propertyType.IsVolatile)
            {
                prop.Value = (int)propertyType.DataType.CanonicalDefaultValue;
            }
            else
            {
                prop.Value = (int)m_Item[propertyType.Name];
            }

            m_Properties.Add(prop);
        }

        public void Visit(IInt64PropertyType propertyType)
        {
            var prop = new Int64Prop { Name = propertyType.Name };

            if (propertyType.IsVolatile)
            {
                prop.Value = (long)propertyType.DataType.CanonicalDefaultValue;
            }
            else
            {
                prop.Value = (long)m_Item[propertyType.Name];
            }

            m_Properties.Add(prop);
        }

        /// <summary>
        /// Same rule as the other numeric overloads, only building the record inside each branch.
        /// </summary>
        public void Visit(ISinglePropertyType propertyType)
        {
            Property prop;

            if (propertyType.IsVolatile)
            {
                prop = new SingleProp
                {
                    Name = propertyType.Name,
                    Value = (float)propertyType.DataType.CanonicalDefaultValue
                };
            }
            else
            {
                prop = new SingleProp
                {
                    Name = propertyType.Name,
                    Value = (float)m_Item[propertyType.Name]
                };
            }

            m_Properties.Add(prop);
        }

        public void Visit(IStringPropertyType propertyType)
        {
            var prop = new StringProp { Name = propertyType.Name };

            if (propertyType.IsVolatile)
            {
                prop.Value = (string)propertyType.DataType.CanonicalDefaultValue;
            }
            else
            {
                prop.Value = (string)m_Item[propertyType.Name];
            }

            m_Properties.Add(prop);
        }

        /// <summary>
        /// Stored as text from TimeSpan.ToString, so one hour thirty minutes becomes "01:30:00".
        /// </summary>
        public void Visit(ITimeSpanPropertyType propertyType)
        {
            var prop = new TimeSpanProp()
                           {
                               Name = propertyType.Name,
                               Value = (propertyType.IsVolatile) ?
                                               ((TimeSpan)propertyType.DataType.CanonicalDefaultValue).ToString() :
                                               ((TimeSpan)m_Item[propertyType.Name]).ToString()
                           };
            m_Properties.Add(prop);
        }

        public void Visit(IMimePropertyType propertyType)
        {
            var prop = new MimeProp { Name = propertyType.Name };
            
            // Volatile properties and null byte arrays both export an empty FilePath and write no
            // file.
            if (propertyType.IsVolatile)
            {
                prop.FilePath = string.Empty;
            }
            else
            {
                byte[] propertyValue = (byte[]) m_Item[propertyType.Name];
                if (propertyValue == null)
                {
                    prop.FilePath = string.Empty;
                }
                else
                {
                    if (string.IsNullOrEmpty(m_MimeFileNameId))
                    {
                        m_MimeFileNameId = m_UniqueIdProvider.GetNext();
                    }

                    // With id "abc_1", item "Logo" and property "Image" this gives
                    // "abc_1_Logo_Image.dat".
                    string calculatedfileName = string.Format(CultureInfo.InvariantCulture,
                                                              "{0}_{1}_{2}.dat",
                                                              m_MimeFileNameId,
                                                              m_Item.Name,
                                                              propertyType.Name);

                    // The saver may alter the name, so the record keeps the returned name; a saver
                    // such as ItemExporterImpl.SaveMimeContent returns the sanitized name relative
                    // to the package folder.
                    string fileName = m_MimeContentSaver(calculatedfileName, propertyValue);
                    prop.FilePath = fileName;
                }
            }

            m_Properties.Add(prop);
        }

        /// <summary>
        /// Exports the enum value's Name; a non-volatile null value throws when Name is read.
        /// </summary>
        public void Visit(IEnumPropertyType propertyType)
        {
            var prop = new EnumProp
            {
                Name = propertyType.Name,
                Value = propertyType.IsVolatile
                   ? ((IEnumValue)propertyType.DataType.CanonicalDefaultValue).Name
                   : ((IEnumValue)m_Item[propertyType.Name]).Name
            };

            m_Properties.Add(prop);
        }

        /// <summary>
        /// Volatile references export a null ItemReference; in both cases the target item type's
        /// packages are added to the required set.
        /// </summary>
        public void Visit(IReferencePropertyType propertyType)
        {
            var prop = new ReferenceProp { Name = propertyType.Name };
            
            if (propertyType.IsVolatile)
            {
                prop.ItemReference = null;
            }
            else
            {
                IItem propValue = (IItem) m_Item[propertyType.Name];

                prop.ItemReference = CreateItemReference(propValue);
            }

            m_Properties.Add(prop);
            m_RequiredTypePackages.Add(((IReferenceDataType)propertyType.DataType).TargetItemType);
        }

        /// <summary>
        /// Returns null for a null target, an inline NestedItem for an item owned by the current
        /// item through the current property, and otherwise a reference by physical FQN. NestedItem
        /// gets the same id provider, saver and package set, so nested items share id numbering,
        /// file saving and package collection.
        /// </summary>
        private ItemReference CreateItemReference(IItem targetItem)
        {
            if (targetItem == null)
            {
                return null;
            }
            
            if (IsChildItemOwned(targetItem))
            {
                var itemReference = new NestedItemReference
                    {
                        Item = new NestedItem(targetItem, m_UniqueIdProvider, m_MimeContentSaver, m_RequiredTypePackages)
                    };
                            
                return itemReference;
            }
            
            var itemRef = new ItemRefByName
            {
                FQItemName = targetItem.PhysicalFqn
            };
                            
            return itemRef;
            
        }

        /// <summary>
        /// Parent FQNs match ignoring case, but the parent property name must match exactly, case
        /// included. The target must have a Parent and a ParentProperty, or this throws.
        /// </summary>
        private bool IsChildItemOwned(IItem targetItem)
        {
            return targetItem.Parent.PhysicalFqn.Equals(m_Item.PhysicalFqn, StringComparison.OrdinalIgnoreCase) &&
                   targetItem.ParentProperty.Name.Equals(m_PropertyName);
        }

        /// <summary>
        /// A volatile collection exports an empty, not null, reference array.
        /// </summary>
        public void Visit(ICollectionPropertyType propertyType)
        {
            var prop = new CollectionProp { Name = propertyType.Name };
            var propItemReferences = new List<ItemReference>();
            var collectionDataType = (ICollectionDataType)propertyType.DataType;

            if (!propertyType.IsVolatile)
            {
                var propFqns = ((ICollectionProperty)m_Item.Properties[propertyType.Name]).TargetItemFqns;
                // Each stored FQN is resolved to an item with Item.GetInstance before sorting and
                // filtering.
                var collPropItems = propFqns.Select(Item.GetInstance).ToList();

                // Unordered collections are sorted by item name, ignoring case, so output does not
                // depend on storage order; ordered ones keep the TargetItemFqns order.
                if (!collectionDataType.IsOrdered)
                {
                    collPropItems.Sort((leftItem, rightItem) =>
                                       String.Compare(leftItem.Name, rightItem.Name, StringComparison.OrdinalIgnoreCase));
                }

                // Only collection members pass through ExcludeFromExport; single references never
                // do. AddRange enumerates the query at once, so CreateItemReference still sees the
                // current m_PropertyName.
                propItemReferences.AddRange(collPropItems
                                                .Where(targetItem => !ExcludeFromExport(targetItem.PhysicalFqn))
                                                .Select(targetItem => CreateItemReference(targetItem)));
            }

            prop.ItemReferences = propItemReferences.ToArray();
            m_Properties.Add(prop);

            // Added even when the collection is volatile or every member was excluded.
            m_RequiredTypePackages.Add(collectionDataType.TargetItemType);
        }

        /// <summary>
        /// "TypeSystem.Images.Logo" is excluded by prefix, "typesystem.mimetypes.image/png" by
        /// exact match ignoring case, and "TypeSystem.MimeTypes.image/bmp" is kept.
        /// </summary>
        private static bool ExcludeFromExport(string physicalFqn)
        {
            if (s_StartFqnsToExcludeFromExport
                .Any(startStringToExclude =>
                     physicalFqn.StartsWith(startStringToExclude,
                                            StringComparison.OrdinalIgnoreCase)))
            {
                return true;
            }

            if (s_FqnsToExcludeFromExport
                .Any(fqnToExcludeFromExport =>
                     physicalFqn.Equals(fqnToExcludeFromExport,
                                        StringComparison.OrdinalIgnoreCase)))
            {
                return true;
            }

            return false;
        }
        #endregion
    }
}
