using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace TELVEVIO.InfoPlatform.Core.Runtime.Xml.Internal.Import
{
    [Serializable]
    [DesignerCategory("code")]
    [GeneratedCode("xsd", "2.0.50727.42")]
    public class DataType
    {
        private object itemField;

        public DataType()
        {
        }

        public DataType(IDataType dataType)
        {
            if (dataType is IBooleanDataType)
            {
                var dt = new SimpleDataTypeImpl() {SubDataType = SimpleSubType.Boolean};
                Item = dt;
            }
            else if (dataType is IMimeDataType)
            {
                var dt = new MimeDataTypeImpl()
                             {
                                 SubDataType = ((IMimeDataType)dataType).MimeType.Name
                             };
                Item = dt;
            }
            else if (dataType is IEnumDataType)
            {
                var dt = new EnumDataTypeImpl()
                             {
                                 SubDataType = ((IEnumDataType)dataType).EnumType.Name
                             };
                Item = dt;
            }
            else if (dataType is ICollectionDataType)
            {
                var dt = new CollectionDataTypeImpl()
                             {
                                 SubDataType = ((ICollectionDataType)dataType).RelationShipTypeName
                             };
                Item = dt;
            }
            else if (dataType is IDateTimeDataType)
            {
                var dt = new SimpleDataTypeImpl() { SubDataType = SimpleSubType.DateTime };
                Item = dt;
            }
            else if (dataType is IDoubleDataType)
            {
                var dt = new SimpleDataTypeImpl() { SubDataType = SimpleSubType.Double };
                Item = dt;
            }
            else if (dataType is IInt16DataType)
            {
                var dt = new SimpleDataTypeImpl() { SubDataType = SimpleSubType.Int16 };
                Item = dt;
            }
            else if (dataType is IInt32DataType)
            {
                var dt = new SimpleDataTypeImpl() { SubDataType = SimpleSubType.Int32 };
                Item = dt;
            }
            else if (dataType is IInt64DataType)
            {
                var dt = new SimpleDataTypeImpl() { SubDataType = SimpleSubType.Int64 };
                Item = dt;
            }
            else if (dataType is IReferenceDataType)
            {
                var dt = new ReferenceDataTypeImpl()
                             {
                                 SubDataType = ((IReferenceDataType)dataType).RelationShipTypeName
                             };
                Item = dt;
            }
            else if(dataType is ISingleDataType)
            {
                var dt = new SimpleDataTypeImpl() { SubDataType = SimpleSubType.Single };
                Item = dt;
            }
            else if(dataType is IStringDataType)
            {
                var dt = new SimpleDataTypeImpl() { SubDataType = SimpleSubType.String };
                Item = dt;
            }
            else if (dataType is ITimeSpanDataType)
            {
                var dt = new SimpleDataTypeImpl() { SubDataType = SimpleSubType.TimeSpan };
                Item = dt;
            }
        }

        [XmlElement("Collection", typeof(CollectionDataTypeImpl))]
        [XmlElement("Enum", typeof(EnumDataTypeImpl))]
        [XmlElement("Mime", typeof(MimeDataTypeImpl))]
        [XmlElement("Reference", typeof(ReferenceDataTypeImpl))]
        [XmlElement("SimpleValue", typeof(SimpleDataTypeImpl))]
        public object Item
        {
            get { return itemField; }
            set { itemField = value; }
        }
    }

    [Serializable]
    [DesignerCategory("code")]
    [GeneratedCode("xsd", "2.0.50727.42")]
    public class AccessRights
    {
        private bool isReadableField;
        private bool isWriteableField;

        public AccessRights(Core.AccessRights accessRights)
        {
            switch (accessRights)
            {
                case Core.AccessRights.Read:
                    IsReadable = true;
                    IsWriteable = false;
                    break;
                case Core.AccessRights.ReadWrite:
                    IsReadable = true;
                    IsWriteable = true;
                    break;
                case Core.AccessRights.Write:
                    IsReadable = false;
                    IsWriteable = true;
                    break;
            }
        }

        public AccessRights()
        {
            isReadableField = true;
            isWriteableField = false;
        }

        [XmlAttribute]
        public bool IsReadable
        {
            get { return isReadableField; }
            set { isReadableField = value; }
        }

        [XmlAttribute]
        public bool IsWriteable
        {
            get { return isWriteableField; }
            set { isWriteableField = value; }
        }
    }

    [Serializable]
    [DesignerCategory("code")]
    [GeneratedCode("xsd", "2.0.50727.42")]
    public class EnumValueImport : IComparable<EnumValueImport>
    {
        private int indexField;
        private string nameField;
        private string descriptionField;
        private string imageField;

        public EnumValueImport(){}
        public EnumValueImport(IEnumValue enumValue)
        {
            Description = enumValue.Description;
            Index = enumValue.IntValue;
            Name = enumValue.Name;
        }

        public static EnumValueImport[] GetArray(TELVEVIO.InfoPlatform.Core.Collections.INameIntIndexableStore<IEnumValue> enumValues)
        {
            var list = new List<EnumValueImport>();
            if (enumValues == null) return null;
            foreach (IEnumValue enumValue in enumValues)
            {
                list.Add(new EnumValueImport(enumValue));
            }
            return list.ToArray();
        }

        #region IComparable<EnumValueImport> Members

        public int CompareTo(EnumValueImport other)
        {
            return String.Compare(Name, other.Name, StringComparison.Ordinal);
        }

        #endregion

        [XmlAttribute]
        public int Index
        {
            get { return indexField; }
            set { indexField = value; }
        }

        [XmlAttribute]
        public string Name
        {
            get { return nameField; }
            set { nameField = value; }
        }

        [XmlAttribute]
        public string Description
        {
            get { return descriptionField; }
            set { descriptionField = value; }
        }

        [XmlAttribute]
        public string Image
        {
            get { return imageField; }
            set { imageField = value; }
        }
    }

    [Serializable]
    [DesignerCategory("code")]
    [GeneratedCode("xsd", "2.0.50727.42")]
    public class EnumTypeImport : IComparable<EnumTypeImport>
    {
        private EnumValueImport[] valuesField;
        private string nameField;
        private string displayNameField;
        private string descriptionField;

        public EnumTypeImport(){}
        public EnumTypeImport(IEnumType enumType)
        {
            Description = enumType.Description;
            DisplayName = enumType.DisplayName;
            Name = enumType.Name;
            Values = EnumValueImport.GetArray(enumType.EnumValues);
        }
        public static EnumTypeImport[] GetArray(IList<IEnumType> enumTypes)
        {
            var list = new List<EnumTypeImport>();
            if (enumTypes == null) return null;
            foreach (IEnumType enumType in enumTypes)
            {
                list.Add(new EnumTypeImport(enumType));
            }
            return list.ToArray();
        }
        #region IComparable<EnumTypeImport> Members

        public int CompareTo(EnumTypeImport other)
        {
            return String.Compare(Name, other.Name, StringComparison.Ordinal);
        }

        #endregion

        [XmlArrayItem("Value", IsNullable = false)]
        public EnumValueImport[] Values
        {
            get { return valuesField; }
            set { valuesField = value; }
        }

        [XmlAttribute]
        public string Name
        {
            get { return nameField; }
            set { nameField = value; }
        }

        [XmlAttribute]
        public string DisplayName
        {
            get { return displayNameField; }
            set { displayNameField = value; }
        }

        [XmlAttribute]
        public string Description
        {
            get { return descriptionField; }
            set { descriptionField = value; }
        }
    }

    [Serializable]
    [DesignerCategory("code")]
    [GeneratedCode("xsd", "2.0.50727.42")]
    public class AcceptedParentPropertyTypeImport : IComparable<AcceptedParentPropertyTypeImport>
    {
        private string itemTypeField;
        private string propertyField;

        public AcceptedParentPropertyTypeImport(){}
        public AcceptedParentPropertyTypeImport(IParentConstraint parentConstraint)
        {
            ItemType = parentConstraint.AcceptedParentItemType == null
                           ? null
                           : parentConstraint.AcceptedParentItemType.Name;
            Property = parentConstraint.AcceptedParentPropertyType == null
                           ? null
                           : parentConstraint.AcceptedParentPropertyType.Name;
        }
        public static AcceptedParentPropertyTypeImport[] GetArray(IParentConstraint[] parentConstraints)
        {
            var list = new List<AcceptedParentPropertyTypeImport>();
            if (parentConstraints==null) return null;
            foreach (IParentConstraint parentConstraint in parentConstraints)
            {
                list.Add(new AcceptedParentPropertyTypeImport(parentConstraint));
            }
            return list.ToArray();
        }
        #region IComparable<AcceptedParentPropertyTypeImport> Members

        public int CompareTo(AcceptedParentPropertyTypeImport other)
        {
            return String.Compare(ItemType + "." + Property, other.ItemType + "." + other.Property,
                                  StringComparison.Ordinal);
        }

        #endregion

        [XmlAttribute]
        public string ItemType
        {
            get { return itemTypeField; }
            set { itemTypeField = value; }
        }

        [XmlAttribute]
        public string Property
        {
            get { return propertyField; }
            set { propertyField = value; }
        }
    }
}
