namespace TELVEVIO.InfoPlatform.Core.Runtime.Xml.Internal.Import {
    using System;
    using System.Xml.Serialization;
    using System.Linq;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ItemTypeImport : System.IComparable<ItemTypeImport> {
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public IItemType ResolvedItemType;

        private string[] implementsField;

        private AcceptedParentPropertyTypeImport[] parentConstraintsField;

        private PropertyTypeImport[] propertiesField;

        private TypeImageImport[] typeImagesField;

        private OperationTypeImport[] operationsField;

        private ExtensionsExtension[] extensionsField;

        private string nameField;

        private string displayNameField;

        private string descriptionField;

        private StorageMode defaultStorageModeField;

        private bool defaultStorageModeFieldSpecified;

        private string defaultStorageEntityNameField;

        private TELVEVIO.InfoPlatform.Core.Runtime.Xml.Internal.Import.ConstructionInfo constructionInfoField;

        private string parentPropertyField;

        private string defaultPropertyField;

        /// <remarks/>
        public ItemTypeImport(IItemType itemType) {
            this.ConstructionInfo = itemType.ConstructionInfo;
            this.DefaultProperty = itemType.DefaultProperty == null ? null : itemType.DefaultProperty.Name;
            this.DefaultStorageEntityName = itemType.DefaultStorageEntityName;
            this.DisplayName = itemType.DisplayName;
            this.Description = itemType.Description;
            this.Implements = itemType.ExplicitBaseTypes.Select(implementType => implementType.Name).ToArray();
            this.Name = itemType.Name;
            this.Operations = OperationTypeImport.GetArray(itemType.OwnedOperations);
            this.ParentConstraints = AcceptedParentPropertyTypeImport.GetArray(itemType.TypeSpecificParentConstraints);
            this.Properties = PropertyTypeImport.GetArray(itemType.OwnedProperties);
            this.TypeImages = TypeImageImport.GetArray(itemType.OwnedTypeImages);
        }

        public static ItemTypeImport[] GetArray(System.Collections.Generic.IList<IItemType> itemTypes) {
            return itemTypes != null ? itemTypes.Select(itemType => new ItemTypeImport(itemType)).ToArray() : null;
        }

        public int CompareTo(ItemTypeImport other) {
            return String.Compare(Name, other.Name, StringComparison.Ordinal);
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("ItemType", IsNullable=false)]
        public string[] Implements {
            get {
                return this.implementsField;
            }
            set {
                this.implementsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("AcceptedParentPropertyType", IsNullable=false)]
        public AcceptedParentPropertyTypeImport[] ParentConstraints {
            get {
                return this.parentConstraintsField;
            }
            set {
                this.parentConstraintsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("PropertyType", IsNullable=false)]
        public PropertyTypeImport[] Properties {
            get {
                return this.propertiesField;
            }
            set {
                this.propertiesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("TypeImage", IsNullable=false)]
        public TypeImageImport[] TypeImages {
            get {
                return this.typeImagesField;
            }
            set {
                this.typeImagesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("OperationType", IsNullable=false)]
        public OperationTypeImport[] Operations {
            get {
                return this.operationsField;
            }
            set {
                this.operationsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Extension", IsNullable=false)]
        public ExtensionsExtension[] Extensions {
            get {
                return this.extensionsField;
            }
            set {
                this.extensionsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DisplayName {
            get {
                return this.displayNameField;
            }
            set {
                this.displayNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public StorageMode DefaultStorageMode {
            get {
                return this.defaultStorageModeField;
            }
            set {
                this.defaultStorageModeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DefaultStorageModeSpecified {
            get {
                return this.defaultStorageModeFieldSpecified;
            }
            set {
                this.defaultStorageModeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DefaultStorageEntityName {
            get {
                return this.defaultStorageEntityNameField;
            }
            set {
                this.defaultStorageEntityNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(TELVEVIO.InfoPlatform.Core.Runtime.Xml.Internal.Import.ConstructionInfo.Public)]
        public TELVEVIO.InfoPlatform.Core.Runtime.Xml.Internal.Import.ConstructionInfo ConstructionInfo {
            get {
                return this.constructionInfoField;
            }
            set {
                this.constructionInfoField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ParentProperty {
            get {
                return this.parentPropertyField;
            }
            set {
                this.parentPropertyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DefaultProperty {
            get {
                return this.defaultPropertyField;
            }
            set {
                this.defaultPropertyField = value;
            }
        }

        public ItemTypeImport()
        {
            this.constructionInfoField = TELVEVIO.InfoPlatform.Core.Runtime.Xml.Internal.Import.ConstructionInfo.Public;
        }
    }
}
