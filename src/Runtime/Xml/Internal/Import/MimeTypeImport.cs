namespace TELVEVIO.InfoPlatform.Core.Runtime.Xml.Internal.Import {
    using System;
    using System.Xml.Serialization;
    using System.Collections;
    using System.Xml.Schema;
    using System.ComponentModel;
    using System.Collections.Generic;
    using System.Linq;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class MimeTypeImport : System.IComparable<MimeTypeImport> {
        private string nameField;

        private string extensionField;

        public MimeTypeImport()
        {
        }

        /// <remarks/>
        public MimeTypeImport(IMimeType mimeType) {
            this.Extension = mimeType.Extension;
            this.Name = mimeType.Name;
        }

        public static MimeTypeImport[] GetArray(IList<IMimeType> mimeTypes)
        {
            var list = new List<MimeTypeImport>();
            if (mimeTypes == null) return null;
            foreach (var mimeType in mimeTypes) {
                list.Add(new MimeTypeImport(mimeType));
            }
            return list.ToArray();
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
        public string Extension {
            get {
                return this.extensionField;
            }
            set {
                this.extensionField = value;
            }
        }

        public int CompareTo(MimeTypeImport other) {
            return String.Compare(Name, other.Name, StringComparison.Ordinal);
        }
    }
}
