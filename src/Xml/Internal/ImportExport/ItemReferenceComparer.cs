/*
 * Orders item references by short name, ignoring case: a nested reference by its item's Name, a
 * by-name reference by the last segment of its FQN. Both arguments must be non-null and one of
 * those two kinds, or the cast throws.
 */
using System;
using System.Collections.Generic;
using TELVEVIO.InfoPlatform.Core.Namespace;

namespace TELVEVIO.InfoPlatform.Core.Xml.Internal.ImportExport
{
    internal class ItemReferenceComparer : IComparer<ItemReference>
    {
        #region IComparer<ItemReference> Members

        public int Compare(ItemReference x, ItemReference y)
        {
            string xValue = GetValue(x);
            string yValue = GetValue(y);

            return String.Compare(xValue, yValue, StringComparison.OrdinalIgnoreCase);
        }

        #endregion

        private string GetValue(ItemReference itemRef)
        {
            var nestedItemRef = itemRef as NestedItemReference;

            return nestedItemRef != null
                                ? nestedItemRef.Item.Name
                                : FQN.GetLastName(((ItemRefByName)itemRef).FQItemName);
        }
    }
}
