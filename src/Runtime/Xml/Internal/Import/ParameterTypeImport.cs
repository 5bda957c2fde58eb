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
    public class ParameterTypeImport : System.IComparable<ParameterTypeImport> {
        private DataType dataTypeField;

        private string nameField;

        private string displayNameField;

        private string descriptionField;

        private string defaultValueField;

        private bool isVolatileField;

        private ParameterDirection directionField;

        public ParameterTypeImport() {
            this.isVolatileField = false;
            this.directionField = ParameterDirection.In;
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(ParameterDirection.In)]
        public ParameterDirection Direction {
            get {
                return this.directionField;
            }
            set {
                this.directionField = value;
            }
        }

        public ParameterTypeImport(IParameterType parameter) {
            this.DataType = new DataType(parameter.DataType);
            this.DefaultValue = parameter.DefaultValue != null ? parameter.DefaultValue.ToString() : null;
            this.Description = parameter.Description;
            this.Direction = (ParameterDirection)parameter.Direction;
            this.DisplayName = parameter.DisplayName;
            this.Name = parameter.Name;
        }

        public static ParameterTypeImport[] GetArray(TELVEVIO.InfoPlatform.Core.Collections.INameDictionaryList<IParameterType> values) {
            var list = new List<ParameterTypeImport>();
            if (values == null) return null;
            foreach (var value in values) {
                list.Add(new ParameterTypeImport(value));
            }
            return list.ToArray();
        }

        public int CompareTo(ParameterTypeImport other) {
            return String.Compare(Name, other.Name, StringComparison.Ordinal);
        }
    }
}
