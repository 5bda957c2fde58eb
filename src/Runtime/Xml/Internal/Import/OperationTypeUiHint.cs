namespace TELVEVIO.InfoPlatform.Core.Runtime.Xml.Internal.Import {
    using System;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class OperationTypeUiHint {
        private bool isHiddenField;

        public OperationTypeUiHint(IOperationUiHint uiHint)
        {
            this.IsHidden = uiHint.IsHidden;
        }

        public OperationTypeUiHint()
        {
            this.isHiddenField = false;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool IsHidden {
            get {
                return this.isHiddenField;
            }
            set {
                this.isHiddenField = value;
            }
        }
    }
}
