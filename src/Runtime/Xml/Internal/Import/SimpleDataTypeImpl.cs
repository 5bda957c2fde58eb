namespace TELVEVIO.InfoPlatform.Core.Runtime.Xml.Internal.Import {
    using System;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SimpleDataTypeImpl {
        private SimpleSubType subDataTypeField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public SimpleSubType SubDataType {
            get {
                return this.subDataTypeField;
            }
            set {
                this.subDataTypeField = value;
            }
        }
    }
}
