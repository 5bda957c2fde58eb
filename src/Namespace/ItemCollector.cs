using System.Collections.Generic;
using TELVEVIO.InfoPlatform.Core.Internal;

namespace TELVEVIO.InfoPlatform.Core.Namespace
{
    /// <summary>
    /// Collects the items that resolved names stand for.
    /// </summary>
    public class ItemCollector
    {
        /// <summary>
        /// Adds the item, or the target items of a property, or null for a name that resolved to
        /// nothing.
        /// </summary>
        public void CollectItems(INsElementInfo nsElementInfo, List<IItem> items)
        {
            object element = ((NsElementInfoImpl)nsElementInfo).Element;
            if (element is ICollectionProperty collection)
            {
                items.AddRange(collection.TargetItems);
            }
            else if (element is IReferenceProperty reference)
            {
                items.Add(reference.TargetItem);
            }
            else if (element == null || element is IItem)
            {
                items.Add((IItem)element);
            }
        }
    }
}
