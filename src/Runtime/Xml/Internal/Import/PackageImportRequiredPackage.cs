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
    public class PackageImportRequiredPackage : System.IComparable<PackageImportRequiredPackage> {
        private string packageNameField;

        private int versionField;

        public PackageImportRequiredPackage() {
            this.versionField = 1;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string PackageName {
            get {
                return this.packageNameField;
            }
            set {
                this.packageNameField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(1)]
        public int Version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }

        public PackageImportRequiredPackage(IItem package) {
            PackageName = package.Name;
            Version = package.Properties["Version"] != null ? int.Parse(package.Properties["Version"].Value.ToString()) : 1;
        }

        public static PackageImportRequiredPackage[] GetArray(IList<IItem> packages)
        {
            var list = new List<PackageImportRequiredPackage>();
            if (packages == null) return null;
            foreach (var package in packages) {
                list.Add(new PackageImportRequiredPackage(package));
            }
            return list.ToArray();
        }

        public int CompareTo(PackageImportRequiredPackage other) {
            return String.Compare(PackageName, other.PackageName, StringComparison.Ordinal);
        }
    }
}
