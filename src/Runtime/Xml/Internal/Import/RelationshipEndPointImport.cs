namespace TELVEVIO.InfoPlatform.Core.Runtime.Xml.Internal.Import {
    using System;
    using System.Xml.Serialization;
    using System.Xml.Schema;
    using System.ComponentModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class RelationshipEndPointImport {
        private bool isRequired;

        private Cardinality cardinalityField;

        private string itemTypeField;

        private bool isNavigableField;

        private bool isCompositeField;

        private bool isOrderedField;

        private bool isUniqueField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool IsRequired {
            get {
                return this.isRequired;
            }
            set {
                this.isRequired = value;
            }
        }

        public RelationshipEndPointImport()
        {
            this.isNavigableField = true;
            this.isCompositeField = true;
            this.isOrderedField = false;
            this.isUniqueField = true;
        }
        
        /// <remarks/>
        public Cardinality Cardinality {
            get {
                return this.cardinalityField;
            }
            set {
                this.cardinalityField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ItemType {
            get {
                return this.itemTypeField;
            }
            set {
                this.itemTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool IsNavigable {
            get {
                return this.isNavigableField;
            }
            set {
                this.isNavigableField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool IsComposite {
            get {
                return this.isCompositeField;
            }
            set {
                this.isCompositeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool IsOrdered {
            get {
                return this.isOrderedField;
            }
            set {
                this.isOrderedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool IsUnique {
            get {
                return this.isUniqueField;
            }
            set {
                this.isUniqueField = value;
            }
        }

        /// <remarks/>
        public RelationshipEndPointImport(IRelationshipEndPoint endPoint) {
            this.Cardinality = new Cardinality();
            this.Cardinality.LowerBound = endPoint.Cardinality.LowerBound;
            this.Cardinality.UpperBound = endPoint.Cardinality.UpperBound;
            this.IsComposite = endPoint.IsComposite;
            this.IsNavigable = endPoint.IsNavigable;
            this.IsOrdered = endPoint.IsOrdered;
            this.IsUnique = endPoint.IsUnique;
            this.ItemType = endPoint.ItemType != null ? endPoint.ItemType.Name : null;
        }
    }
}
