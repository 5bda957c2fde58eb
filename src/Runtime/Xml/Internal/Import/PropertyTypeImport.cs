namespace TELVEVIO.InfoPlatform.Core.Runtime.Xml.Internal.Import {
    using System;
    using System.Xml.Serialization;
    using System.ComponentModel;
    using System.Collections.Generic;
    using System.Linq;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class PropertyTypeImport : System.IComparable<PropertyTypeImport> {
        private DataType dataTypeField;

        private AccessRights accessRightsField;

        private string nameField;

        private string displayNameField;

        private string descriptionField;

        private string defaultValueField;

        private bool isVolatileField;

        public PropertyTypeImport()
        {
            this.isVolatileField = false;
        }

        /// <remarks/>
        public DataType DataType {
            get {
                return this.dataTypeField;
            }
            set {
                this.dataTypeField = value;
            }
        }
        
        /// <remarks/>
        public AccessRights AccessRights {
            get {
                return this.accessRightsField;
            }
            set {
                this.accessRightsField = value;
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
        public string DefaultValue {
            get {
                return this.defaultValueField;
            }
            set {
                this.defaultValueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool IsVolatile {
            get {
                return this.isVolatileField;
            }
            set {
                this.isVolatileField = value;
            }
        }

        public PropertyTypeImport(IPropertyType propertyType) {
            this.AccessRights = new AccessRights(propertyType.AccessRights);
            this.DataType = new DataType(propertyType.DataType);
            this.DefaultValue = propertyType.DefaultValue != null ? propertyType.DefaultValue.ToString() : null;
            this.Description = propertyType.Description;
            this.DisplayName = propertyType.DisplayName;
            this.Name = propertyType.Name;
        }

        public static PropertyTypeImport[] GetArray(IPropertyType[] values)
        {
            var list = new List<PropertyTypeImport>();
            if (values == null) return null;
            foreach (var value in values) {
                list.Add(new PropertyTypeImport(value));
            }
            return list.ToArray();
        }

        public int CompareTo(PropertyTypeImport other) {
            return String.Compare(Name, other.Name, StringComparison.Ordinal);
        }
    }
}
