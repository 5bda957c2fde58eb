namespace TELVEVIO.InfoPlatform.Core.Runtime.Xml.Internal.Import {
    using System;
    using System.Xml.Serialization;
    using System.Collections.Generic;
    using System.Linq;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class OperationTypeImport : System.IComparable<OperationTypeImport>
    {
        private ParameterTypeImport[] parametersField;

        private OperationTypeUiHint uiHintField;

        private string nameField;

        private string displayNameField;

        private string descriptionField;

        public OperationTypeImport() {
        }

        public OperationTypeImport(IOperation operation) {
            this.Description = operation.Description;
            this.DisplayName = operation.DisplayName;
            this.Name = operation.Name;
            this.Parameters = ParameterTypeImport.GetArray(operation.ParameterTypes);
            this.UiHint = new OperationTypeUiHint(operation.UiHint);
        }

        public static OperationTypeImport[] GetArray(IOperation[] operations) {
            var list = new List<OperationTypeImport>();
            if (operations == null) return null;
            foreach (var operation in operations) {
                list.Add(new OperationTypeImport(operation));
            }
            return list.ToArray();
        }

        public int CompareTo(OperationTypeImport other) {
            return String.Compare(Name, other.Name, StringComparison.Ordinal);
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("ParameterType", IsNullable=false)]
        public ParameterTypeImport[] Parameters {
            get {
                return this.parametersField;
            }
            set {
                this.parametersField = value;
            }
        }

        /// <remarks/>
        public OperationTypeUiHint UiHint {
            get {
                return this.uiHintField;
            }
            set {
                this.uiHintField = value;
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
    }
}
