namespace TELVEVIO.InfoPlatform.Core.Xml.Internal.ImportExport
{
  using System;
  using System.CodeDom.Compiler;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Globalization;
  using System.IO;
  using System.Linq;
  using System.Text;
  using System.Xml.Serialization;

  [Serializable]
  [GeneratedCode("xsd", "2.0.50727.42")]
  [DesignerCategory("code")]
  [XmlType(Namespace = "http://www.platform.example/schema/2005/11/platform/import")]
  [XmlRoot("Package", Namespace = "http://www.platform.example/schema/2005/11/platform/import", IsNullable = false)]
  public class ItemPackage
  {
    private TypePackageInfo[] requiredTypePackagesField;

    private TopLevelItem[] itemsField;

    private ImportDirective importDirectiveField;

    private bool replaceExistingField;

    private bool skipIfAlreadyExistsField;

    /// <summary>
    /// Saves any content that is required by a Mime prop. Returns the file path that the mime content should be assigned to.
    /// </summary>
    public delegate string MimeContentSaver(string fileName, byte[] content);

    /// <summary>
    /// Creates a new instance of the ItemPackage with required parts.
    /// </summary>
    public ItemPackage()
    {
      importDirectiveField = ImportDirective.FailOnExisting;
      replaceExistingField = false;
      skipIfAlreadyExistsField = false;
    }

    /// <remarks/>
    [XmlArrayItem("TypePackage", IsNullable = false)]
    public TypePackageInfo[] RequiredTypePackages
    {
      get
      {
        return requiredTypePackagesField;
      }
      set
      {
        requiredTypePackagesField = value;
      }
    }

    /// <remarks/>
    [XmlArrayItem("Item", IsNullable = false)]
    public TopLevelItem[] Items
    {
      get
      {
        return itemsField;
      }
      set
      {
        itemsField = value;
      }
    }

    /// <remarks/>
    [XmlAttribute()]
    [DefaultValue(ImportDirective.FailOnExisting)]
    public ImportDirective ImportDirective
    {
      get
      {
        return importDirectiveField;
      }
      set
      {
        importDirectiveField = value;
      }
    }

    /// <remarks/>
    [XmlAttribute()]
    [DefaultValue(false)]
    public bool ReplaceExisting
    {
      get
      {
        return replaceExistingField;
      }
      set
      {
        replaceExistingField = value;
      }
    }
    /// <remarks/>
    [XmlAttribute()]
    [DefaultValue(false)]
    public bool SkipIfAlreadyExists
    {
      get
      {
        return skipIfAlreadyExistsField;
      }
      set
      {
        skipIfAlreadyExistsField = value;
      }
    }

    public static ItemPackage CreateInstance(TextReader reader)
    {
      var serializer = new XmlSerializer(typeof(ItemPackage));
      return (ItemPackage)serializer.Deserialize(reader);
    }

    /// <summary>
    /// Creates an Item package descriptor based on a collection of Items to export.
    /// Ids are not valid for IIP package and conflicts are not checked.
    /// </summary>
    /// <param name="itemsToExport">Items to be exported.</param>
    /// <param name="mimeContentHandler">Mime content handler used to save mime content to external file.</param>
    public ItemPackage(IEnumerable<IItem> itemsToExport,
                       MimeContentSaver mimeContentHandler)
    {
      if (itemsToExport == null)
      {
        throw new ArgumentNullException("itemsToExport");
      }
      if (mimeContentHandler == null)
      {
        throw new ArgumentNullException("mimeContentHandler");
      }

      var requiredTypePackages = new RequiredTypePackages();
      var uniqueIdProvider = new UniqueIdProvider();

      Items = itemsToExport
        .Select(itemToExport => new TopLevelItem(itemToExport, uniqueIdProvider, mimeContentHandler, requiredTypePackages))
        .ToArray();
      RequiredTypePackages = requiredTypePackages.TypePackageInfos;
    }

    public void XmlSerialize(TextWriter writer)
    {
      var serializer = new XmlSerializer(GetType());
      serializer.Serialize(writer, this);
    }

    public override string ToString()
    {
      XmlSerializer serializer = new XmlSerializer(GetType());
      using (StringWriter memWriter = new StringWriter(new StringBuilder(), CultureInfo.InvariantCulture))
      {
        serializer.Serialize(memWriter, this);
        string xmlContents = memWriter.ToString();
        return xmlContents;
      }
    }
  }

  [Serializable]
  [GeneratedCode("xsd", "2.0.50727.42")]
  [DesignerCategory("code")]
  [XmlType(Namespace = "http://www.platform.example/schema/2005/11/platform/import")]
  public class TypePackageInfo : IComparable<TypePackageInfo>
  {
    private string nameField;

    private int versionField;

    /// <remarks/>
    [XmlAttribute()]
    public string Name
    {
      get
      {
        return this.nameField;
      }
      set
      {
        this.nameField = value;
      }
    }

    /// <remarks/>
    [XmlAttribute()]
    public int Version
    {
      get
      {
        return this.versionField;
      }
      set
      {
        this.versionField = value;
      }
    }

    public TypePackageInfo()
    {
    }

    public TypePackageInfo(IItem package)
    {
      this.Name = package.Name;
      this.Version = package.Properties["Version"] != null ? int.Parse(package.Properties["Version"].Value.ToString()) : 1;
    }

    #region IComparable<TypePackageInfo> Members

    public int CompareTo(TypePackageInfo other)
    {
      return string.Compare(this.Name, other.Name, StringComparison.OrdinalIgnoreCase);
    }

    #endregion
  }

  [Serializable]
  [XmlInclude(typeof(NestedItemReference))]
  [XmlInclude(typeof(ItemRefByName))]
  [GeneratedCode("xsd", "2.0.50727.42")]
  [DesignerCategory("code")]
  [XmlType(Namespace = "http://www.platform.example/schema/2005/11/platform/import")]
  public abstract class ItemReference
  {
    protected ItemReference()
    {
    }
  }

  /// <remarks/>
  [Serializable()]
  [GeneratedCode("xsd", "2.0.50727.42")]
  [DesignerCategory("code")]
  [XmlType(Namespace = "http://www.platform.example/schema/2005/11/platform/import")]
  public class NestedItemReference : ItemReference
  {
    private NestedItem itemField;

    public NestedItem Item
    {
      get
      {
        return this.itemField;
      }
      set
      {
        this.itemField = value;
      }
    }

    public override string ToString()
    {
      return string.Format(CultureInfo.InvariantCulture,
                            "Nested item reference pointing to '{0}' (item type '{1}')", this.Item.Name, this.Item.ItemType);
    }
  }

  [Serializable()]
  [GeneratedCode("xsd", "2.0.50727.42")]
  [DesignerCategory("code")]
  [XmlType(Namespace = "http://www.platform.example/schema/2005/11/platform/import")]
  public class NestedItem : Item
  {
    public NestedItem()
    {
    }

    internal NestedItem(
        IItem itemToExport,
        UniqueIdProvider uniqueIdProvider,
        ItemPackage.MimeContentSaver mimeContentHandler,
        RequiredTypePackages requiredTypePackages)
      : base(itemToExport, uniqueIdProvider, mimeContentHandler, requiredTypePackages)
    {
    }
  }

  /// <remarks/>
  [Serializable()]
  [XmlInclude(typeof(TopLevelItem))]
  [XmlInclude(typeof(NestedItem))]
  [GeneratedCode("xsd", "2.0.50727.42")]
  [DesignerCategory("code")]
  [XmlType(Namespace = "http://www.platform.example/schema/2005/11/platform/import")]
  public abstract class Item
  {
    private RoleACE[] itemACLField;

    private Property[] propertiesField;

    private string nameField;

    private string descriptionField;

    private string iconIndexField;

    private string displayNameField;

    private string itemTypeField;

    [XmlIgnore]
    public IItem AssociatedItem;

    public Item()
    {
    }

    /// <summary>
    /// The repository item of that name, or null; a shortcut is followed.
    /// </summary>
    public static IItem GetInstance(string fqn)
    {
      return GetInstance(fqn, true);
    }

    /// <summary>
    /// The repository item of that name, or null; a shortcut at the end is followed only when
    /// resolveShortcut is true.
    /// </summary>
    public static IItem GetInstance(string fqn, bool resolveShortcut)
    {
      return global::TELVEVIO.InfoPlatform.Core.Internal.NameResolver.GetItem(fqn, resolveShortcut);
    }

    internal Item(
        IItem itemToExport,
        UniqueIdProvider uniqueIdProvider,
        ItemPackage.MimeContentSaver mimeContentHandler,
        RequiredTypePackages requiredTypePackages)
    {
      Name = itemToExport.Name;

      if (!string.IsNullOrEmpty(itemToExport.DisplayName))
      {
        DisplayName = itemToExport.DisplayName;
      }

      if (!String.IsNullOrEmpty(itemToExport.Description))
      {
        Description = itemToExport.Description;
      }

      IconIndex = itemToExport.IconIndex;

      ItemType = itemToExport.ItemType.PhysicalFqn;
      requiredTypePackages.Add(itemToExport.ItemType);

      var importPropsFromRegularProps = new ImportPropsFromRegularProps(uniqueIdProvider, mimeContentHandler);
      Properties = importPropsFromRegularProps.CollectProperties(itemToExport, requiredTypePackages);
    }

    /// <remarks/>
    [XmlArrayItem(IsNullable = false)]
    public RoleACE[] ItemACL
    {
      get
      {
        return this.itemACLField;
      }
      set
      {
        this.itemACLField = value;
      }
    }

    /// <remarks/>
    [XmlArrayItem(IsNullable = false)]
    public Property[] Properties
    {
      get
      {
        return this.propertiesField;
      }
      set
      {
        this.propertiesField = value;
      }
    }

    /// <remarks/>
    [XmlAttribute]
    public string Name
    {
      get
      {
        return this.nameField;
      }
      set
      {
        this.nameField = value;
      }
    }

    /// <remarks/>
    [XmlAttribute]
    public string DisplayName
    {
      get
      {
        return this.displayNameField;
      }
      set
      {
        this.displayNameField = value;
      }
    }

    /// <remarks/>
    [XmlAttribute]
    public string Description
    {
      get
      {
        return this.descriptionField;
      }
      set
      {
        this.descriptionField = value;
      }
    }

    /// <remarks/>
    [XmlAttribute]
    public string IconIndex
    {
      get
      {
        return this.iconIndexField;
      }
      set
      {
        this.iconIndexField = value;
      }
    }

    /// <remarks/>
    [XmlAttribute()]
    public string ItemType
    {
      get
      {
        return this.itemTypeField;
      }
      set
      {
        this.itemTypeField = value;
      }
    }
  }

  /// <remarks/>
  [Serializable()]
  [GeneratedCode("xsd", "2.0.50727.42")]
  [DesignerCategory("code")]
  [XmlType(Namespace = "http://www.platform.example/schema/2005/11/platform/import")]
  public class RoleACE
  {
    private string roleNameField;

    private string permissionsField;

    /// <remarks/>
    public RoleACE()
    {
      this.permissionsField = "YNNN";
    }

    /// <remarks/>
    [XmlAttribute()]
    public string RoleName
    {
      get
      {
        return this.roleNameField;
      }
      set
      {
        this.roleNameField = value;
      }
    }

    /// <remarks/>
    [XmlAttribute()]
    [DefaultValue("YNNN")]
    public string Permissions
    {
      get
      {
        return this.permissionsField;
      }
      set
      {
        this.permissionsField = value;
      }
    }
  }

  /// <remarks/>
  [Serializable()]
  [XmlInclude(typeof(MimeProp))]
  [XmlInclude(typeof(EnumProp))]
  [XmlInclude(typeof(CollectionProp))]
  [XmlInclude(typeof(ReferenceProp))]
  [XmlInclude(typeof(TimeSpanProp))]
  [XmlInclude(typeof(StringProp))]
  [XmlInclude(typeof(SingleProp))]
  [XmlInclude(typeof(Int64Prop))]
  [XmlInclude(typeof(Int32Prop))]
  [XmlInclude(typeof(Int16Prop))]
  [XmlInclude(typeof(DoubleProp))]
  [XmlInclude(typeof(DateTimeProp))]
  [XmlInclude(typeof(AnyProp))]
  [XmlInclude(typeof(BooleanProp))]
  [GeneratedCode("xsd", "2.0.50727.42")]
  [DesignerCategory("code")]
  [XmlType(Namespace = "http://www.platform.example/schema/2005/11/platform/import")]
  public abstract class Property
  {
    private string nameField;

    /// <summary>
    /// The repository property of that name, or null.
    /// </summary>
    public static IProperty GetProperty(string fqn)
    {
      return global::TELVEVIO.InfoPlatform.Core.Internal.NameResolver.GetProperty(fqn);
    }

    /// <remarks/>
    [XmlAttribute()]
    public string Name
    {
      get
      {
        return this.nameField;
      }
      set
      {
        this.nameField = value;
      }
    }

    /// <summary>
    /// The visitor pattern requires you to accept the visitor, which defines what will be added 
    /// to the count for each kind of property
    /// </summary>
    /// <param name="visitor">a visitor object was passed that implements IPropertyVisitor</param>
    public abstract void Accept(PropertyVisitorBase visitor);
  }

  /// <remarks/>
  [Serializable()]
  [GeneratedCode("xsd", "2.0.50727.42")]
  [DesignerCategory("code")]
  [XmlType(Namespace = "http://www.platform.example/schema/2005/11/platform/import")]
  public class MimeProp : Property
  {
    private string filePathField;

    /// <remarks/>
    [XmlAttribute()]
    public string FilePath
    {
      get
      {
        return this.filePathField;
      }
      set
      {
        this.filePathField = value;
      }
    }

    // Visitor method for counting Property types
    public override void Accept(PropertyVisitorBase visitor)
    {
      visitor.Visit(this);
    }
  }

  /// <remarks/>
  [Serializable()]
  [GeneratedCode("xsd", "2.0.50727.42")]
  [DesignerCategory("code")]
  [XmlType(Namespace = "http://www.platform.example/schema/2005/11/platform/import")]
  public class EnumProp : Property
  {
    private string valueField;

    /// <remarks/>
    [XmlAttribute()]
    public string Value
    {
      get
      {
        return this.valueField;
      }
      set
      {
        this.valueField = value;
      }
    }

    // Visitor method for counting Property types
    public override void Accept(PropertyVisitorBase visitor)
    {
      visitor.Visit(this);
    }
  }

  /// <remarks/>
  [Serializable()]
  [GeneratedCode("xsd", "2.0.50727.42")]
  [DesignerCategory("code")]
  [XmlType(Namespace = "http://www.platform.example/schema/2005/11/platform/import")]
  public class CollectionProp : Property
  {
    private ItemReference[] itemReferencesField;

    /// <remarks/>
    [XmlArrayItem(IsNullable = false)]
    public ItemReference[] ItemReferences
    {
      get
      {
        return this.itemReferencesField;
      }
      set
      {
        this.itemReferencesField = value;
      }
    }

    // Visitor method for counting Property types
    public override void Accept(PropertyVisitorBase visitor)
    {
      visitor.Visit(this);
    }
  }

  /// <remarks/>
  [Serializable()]
  [GeneratedCode("xsd", "2.0.50727.42")]
  [DesignerCategory("code")]
  [XmlType(Namespace = "http://www.platform.example/schema/2005/11/platform/import")]
  public class ReferenceProp : Property
  {
    private ItemReference itemReferenceField;

    /// <remarks/>
    public ItemReference ItemReference
    {
      get
      {
        return this.itemReferenceField;
      }
      set
      {
        this.itemReferenceField = value;
      }
    }

    // Visitor method for counting Property types
    public override void Accept(PropertyVisitorBase visitor)
    {
      visitor.Visit(this);
    }
  }

  /// <remarks/>
  [Serializable()]
  [GeneratedCode("xsd", "2.0.50727.42")]
  [DesignerCategory("code")]
  [XmlType(Namespace = "http://www.platform.example/schema/2005/11/platform/import")]
  public class TimeSpanProp : Property
  {
    private string valueField;

    /// <remarks/>
    [XmlAttribute()]
    public string Value
    {
      get
      {
        return this.valueField;
      }
      set
      {
        this.valueField = value;
      }
    }

    // Visitor method for counting Property types
    public override void Accept(PropertyVisitorBase visitor)
    {
      visitor.Visit(this);
    }
  }

  /// <remarks/>
  [Serializable()]
  [GeneratedCode("xsd", "2.0.50727.42")]
  [DesignerCategory("code")]
  [XmlType(Namespace = "http://www.platform.example/schema/2005/11/platform/import")]
  public class StringProp : Property
  {
    private string valueField;

    /// <remarks/>
    [XmlAttribute()]
    public string Value
    {
      get
      {
        return this.valueField;
      }
      set
      {
        this.valueField = value;
      }
    }

    // Visitor method for counting Property types
    public override void Accept(PropertyVisitorBase visitor)
    {
      visitor.Visit(this);
    }
  }

  /// <remarks/>
  [Serializable()]
  [GeneratedCode("xsd", "2.0.50727.42")]
  [DesignerCategory("code")]
  [XmlType(Namespace = "http://www.platform.example/schema/2005/11/platform/import")]
  public class SingleProp : Property
  {
    private float valueField;

    /// <remarks/>
    [XmlAttribute()]
    public float Value
    {
      get
      {
        return this.valueField;
      }
      set
      {
        this.valueField = value;
      }
    }

    // Visitor method for counting Property types
    public override void Accept(PropertyVisitorBase visitor)
    {
      visitor.Visit(this);
    }
  }

  /// <remarks/>
  [Serializable()]
  [GeneratedCode("xsd", "2.0.50727.42")]
  [DesignerCategory("code")]
  [XmlType(Namespace = "http://www.platform.example/schema/2005/11/platform/import")]
  public class Int64Prop : Property
  {
    private long valueField;

    /// <remarks/>
    [XmlAttribute()]
    public long Value
    {
      get
      {
        return this.valueField;
      }
      set
      {
        this.valueField = value;
      }
    }

    // Visitor method for counting Property types
    public override void Accept(PropertyVisitorBase visitor)
    {
      visitor.Visit(this);
    }
  }

  /// <remarks/>
  [Serializable()]
  [GeneratedCode("xsd", "2.0.50727.42")]
  [DesignerCategory("code")]
  [XmlType(Namespace = "http://www.platform.example/schema/2005/11/platform/import")]
  public class Int32Prop : Property
  {
    private int valueField;

    /// <remarks/>
    [XmlAttribute()]
    public int Value
    {
      get
      {
        return this.valueField;
      }
      set
      {
        this.valueField = value;
      }
    }

    // Visitor method for counting Property types
    public override void Accept(PropertyVisitorBase visitor)
    {
      visitor.Visit(this);
    }
  }

  /// <remarks/>
  [Serializable()]
  [GeneratedCode("xsd", "2.0.50727.42")]
  [DesignerCategory("code")]
  [XmlType(Namespace = "http://www.platform.example/schema/2005/11/platform/import")]
  public class Int16Prop : Property
  {
    private short valueField;

    /// <remarks/>
    [XmlAttribute()]
    public short Value
    {
      get
      {
        return this.valueField;
      }
      set
      {
        this.valueField = value;
      }
    }

    // Visitor method for counting Property types
    public override void Accept(PropertyVisitorBase visitor)
    {
      visitor.Visit(this);
    }
  }

  /// <remarks/>
  [Serializable()]
  [GeneratedCode("xsd", "2.0.50727.42")]
  [DesignerCategory("code")]
  [XmlType(Namespace = "http://www.platform.example/schema/2005/11/platform/import")]
  public class DoubleProp : Property
  {
    private double valueField;

    /// <remarks/>
    [XmlAttribute()]
    public double Value
    {
      get
      {
        return this.valueField;
      }
      set
      {
        this.valueField = value;
      }
    }

    // Visitor method for counting Property types
    public override void Accept(PropertyVisitorBase visitor)
    {
      visitor.Visit(this);
    }
  }

  /// <remarks/>
  [Serializable()]
  [GeneratedCode("xsd", "2.0.50727.42")]
  [DesignerCategory("code")]
  [XmlType(Namespace = "http://www.platform.example/schema/2005/11/platform/import")]
  public class DateTimeProp : Property
  {
    private DateTime valueField;

    /// <remarks/>
    [XmlAttribute()]
    public DateTime Value
    {
      get
      {
        return this.valueField;
      }
      set
      {
        this.valueField = value;
      }
    }

    // Visitor method for counting Property types
    public override void Accept(PropertyVisitorBase visitor)
    {
      visitor.Visit(this);
    }
  }

  /// <remarks/>
  [Serializable()]
  [GeneratedCode("xsd", "2.0.50727.42")]
  [DesignerCategory("code")]
  [XmlType(Namespace = "http://www.platform.example/schema/2005/11/platform/import")]
  public class AnyProp : Property
  {
    private object valueField;

    private string typeNameField;

    /// <remarks/>
    public object Value
    {
      get
      {
        return this.valueField;
      }
      set
      {
        this.valueField = value;
      }
    }

    /// <remarks/>
    [XmlAttribute()]
    public string TypeName
    {
      get
      {
        return this.typeNameField;
      }
      set
      {
        this.typeNameField = value;
      }
    }

    // Visitor method for counting Property types
    public override void Accept(PropertyVisitorBase visitor)
    {
      visitor.Visit(this);
    }
  }

  /// <remarks/>
  [Serializable()]
  [GeneratedCode("xsd", "2.0.50727.42")]
  [DesignerCategory("code")]
  [XmlType(Namespace = "http://www.platform.example/schema/2005/11/platform/import")]
  public class BooleanProp : Property
  {
    private bool valueField;

    /// <remarks/>
    [XmlAttribute()]
    public bool Value
    {
      get
      {
        return this.valueField;
      }
      set
      {
        this.valueField = value;
      }
    }

    // Visitor method for counting Property types
    public override void Accept(PropertyVisitorBase visitor)
    {
      visitor.Visit(this);
    }
  }

  /// <remarks/>
  [Serializable()]
  [GeneratedCode("xsd", "2.0.50727.42")]
  [DesignerCategory("code")]
  [XmlType(Namespace = "http://www.platform.example/schema/2005/11/platform/import")]
  public class TopLevelItem : Item
  {
    private string parentPropertyFQNField;

    /// <remarks />
    public TopLevelItem()
    {
    }

    internal TopLevelItem(
        IItem itemToExport,
        UniqueIdProvider uniqueIdProvider,
        ItemPackage.MimeContentSaver mimeContentHandler,
        RequiredTypePackages requiredTypePackages)
      : base(itemToExport, uniqueIdProvider, mimeContentHandler, requiredTypePackages)
    {
      if (itemToExport.FullyQualifiedName != string.Empty)
      {
        ParentPropertyFQN = itemToExport.ParentProperty.FullyQualifiedName;
      }
    }

    /// <remarks/>
    [XmlAttribute()]
    public string ParentPropertyFQN
    {
      get
      {
        return this.parentPropertyFQNField;
      }
      set
      {
        this.parentPropertyFQNField = value;
      }
    }
  }

  /// <remarks/>
  [Serializable()]
  [GeneratedCode("xsd", "2.0.50727.42")]
  [DesignerCategory("code")]
  [XmlType(Namespace = "http://www.platform.example/schema/2005/11/platform/import")]
  public class ItemRefByName : ItemReference
  {
    private string fQItemNameField;

    /// <remarks/>
    [XmlAttribute()]
    public string FQItemName
    {
      get
      {
        return this.fQItemNameField;
      }
      set
      {
        this.fQItemNameField = value;
      }
    }

    public override string ToString()
    {
      return string.Format(CultureInfo.InvariantCulture, "Item reference pointing to '{0}'", FQItemName);
    }
  }
}
