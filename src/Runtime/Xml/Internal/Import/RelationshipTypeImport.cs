namespace TELVEVIO.InfoPlatform.Core.Runtime.Xml.Internal.Import {
    using System;
    using System.Xml.Serialization;
    using System.Collections.Generic;
    using System.Linq;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class RelationshipTypeImport : System.IComparable<RelationshipTypeImport> {
        private RelationshipEndPointImport sourceEndPointField;

        private RelationshipEndPointImport targetEndPointField;

        private string nameField;

        private string displayNameField;

        private string descriptionField;

        /// <remarks/>
        public RelationshipEndPointImport SourceEndPoint {
            get {
                return this.sourceEndPointField;
            }
            set {
                this.sourceEndPointField = value;
            }
        }
        
        /// <remarks/>
        public RelationshipEndPointImport TargetEndPoint {
            get {
                return this.targetEndPointField;
            }
            set {
                this.targetEndPointField = value;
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

        public RelationshipTypeImport() {
        }

        public RelationshipTypeImport(IRelationshipType relationShipType) {
            this.Description = relationShipType.Description;
            this.DisplayName = relationShipType.DisplayName;
            this.Name = relationShipType.Name;
            this.SourceEndPoint = new RelationshipEndPointImport(relationShipType.SourceEndPoint);
            this.TargetEndPoint = new RelationshipEndPointImport(relationShipType.TargetEndPoint);
        }

        public static RelationshipTypeImport[] GetArray(System.Collections.Generic.IList<IRelationshipType> relationshipTypes)
        {
            var list = new List<RelationshipTypeImport>();
            if (relationshipTypes == null) return null;
            foreach (var relationshipType in relationshipTypes) {
                list.Add(new RelationshipTypeImport(relationshipType));
            }
            return list.ToArray();
        }

        public int CompareTo(RelationshipTypeImport other) {
            return String.Compare(Name, other.Name, StringComparison.Ordinal);
        }
    }
}
