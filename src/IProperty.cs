namespace TELVEVIO.InfoPlatform.Core
{
    /// <summary>
    /// A property of an item, typed by one of the property types of the item's type.
    /// </summary>
    public interface IProperty
    {
        string Name { get; }

        string FullyQualifiedName { get; }

        object Value { get; }

        IItem Item { get; }

        int Index { get; }

        IDataType DataType { get; }

        bool IsWriteable { get; }

        IItem CreateItem(IItemType itemType, string name, string displayName = null, string description = null, NamedValueBag properties = null);

        IItem CreateShortcut(string targetFqn);
    }
}
