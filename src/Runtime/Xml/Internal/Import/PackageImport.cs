namespace TELVEVIO.InfoPlatform.Core.Runtime.Xml.Internal.Import {
    using System;
    using System.Xml.Serialization;
    using System.Xml.Schema;
    using System.ComponentModel;
    using System.Collections.Generic;
    using TELVEVIO.InfoPlatform.Core.Xml.Internal.ImportExport;
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class PackageImport : System.IComparable<PackageImport>
    {
        private PackageImportRequiredPackage[] requiredPackagesField;

        private ItemTypeImport[] itemTypesField;

        private RelationshipTypeImport[] relationshipTypesField;

        private EnumTypeImport[] enumTypesField;

        private MimeTypeImport[] mimeTypesField;

        private string nameField;

        private int versionField;

        private string namespaceField;

        private string descriptionField;

        private bool systemStorageField;

        public PackageImport() {
            this.namespaceField = "";
            this.descriptionField = "";
            this.systemStorageField = true;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("RequiredPackage", IsNullable=false)]
        public PackageImportRequiredPackage[] RequiredPackages {
            get {
                return this.requiredPackagesField;
            }
            set {
                this.requiredPackagesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("ItemType", IsNullable=false)]
        public ItemTypeImport[] ItemTypes {
            get {
                return this.itemTypesField;
            }
            set {
                this.itemTypesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("RelationshipType", IsNullable=false)]
        public RelationshipTypeImport[] RelationshipTypes {
            get {
                return this.relationshipTypesField;
            }
            set {
                this.relationshipTypesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("EnumType", IsNullable=false)]
        public EnumTypeImport[] EnumTypes {
            get {
                return this.enumTypesField;
            }
            set {
                this.enumTypesField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("MimeType", IsNullable=false)]
        public MimeTypeImport[] MimeTypes {
            get {
                return this.mimeTypesField;
            }
            set {
                this.mimeTypesField = value;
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
        public int Version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("")]
        public string Namespace {
            get {
                return this.namespaceField;
            }
            set {
                this.namespaceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("")]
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
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool SystemStorage {
            get {
                return this.systemStorageField;
            }
            set {
                this.systemStorageField = value;
            }
        }

        public PackageImport(IPackage package) {
            var list = new List<IItem>();
            this.EnumTypes = EnumTypeImport.GetArray(package.EnumTypes);
            this.Description = package.Description;
            this.ItemTypes = ItemTypeImport.GetArray(package.ItemTypes);
            this.MimeTypes = MimeTypeImport.GetArray(package.MimeTypes);
            this.Name = package.SimpleName;
            this.RelationshipTypes = RelationshipTypeImport.GetArray(package.RelationshipTypes);
            this.SystemStorage = package.SystemStorage;
            this.Version = package.Version;
            foreach (var requiredPackage in package.RequiredPackages)
            {
                var import = Item.GetInstance(requiredPackage.PhysicalFqn);
                list.Add(import);
            }
            RequiredPackages = PackageImportRequiredPackage.GetArray(list);
        }

        public int CompareTo(PackageImport other) {
            return String.Compare(Name, other.Name, StringComparison.Ordinal);
        }
    }
}
