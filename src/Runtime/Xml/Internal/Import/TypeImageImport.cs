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
    public class TypeImageImport : System.IComparable<TypeImageImport>
    {
        private string nameField;

        private ImageUse imageUseField;

        private bool imageUseFieldSpecified;

        private bool isDefaultIconField;

        public TypeImageImport()
        {
            this.isDefaultIconField = false;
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
        public ImageUse ImageUse {
            get {
                return this.imageUseField;
            }
            set {
                this.imageUseField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ImageUseSpecified {
            get {
                return this.imageUseFieldSpecified;
            }
            set {
                this.imageUseFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool IsDefaultIcon {
            get {
                return this.isDefaultIconField;
            }
            set {
                this.isDefaultIconField = value;
            }
        }

        public TypeImageImport(ITypeImage typeImage) {
            this.ImageUse = typeImage.ImageUse;
            this.ImageUseSpecified = true;
            this.IsDefaultIcon = typeImage.IsDefault;
            this.Name = typeImage.NamedImage != null ? typeImage.NamedImage.Name : null;
        }

        public static TypeImageImport[] GetArray(ITypeImage[] values)
        {
            var list = new List<TypeImageImport>();
            if (values == null) return null;
            foreach (var value in values) {
                list.Add(new TypeImageImport(value));
            }
            return list.ToArray();
        }

        public int CompareTo(TypeImageImport other) {
            return String.Compare(Name, other.Name, StringComparison.Ordinal);
        }
    }
}
