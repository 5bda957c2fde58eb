using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TELVEVIO.InfoPlatform.Core.Collections;
using TELVEVIO.InfoPlatform.Core.Runtime;

namespace TELVEVIO.InfoPlatform.Core.Internal
{
    /// <summary>
    /// A property that holds an ordered list of items. Its targets show each shortcut member as
    /// the item it leads to, yet are found by the member's name.
    /// </summary>
    internal class CollectionPropertyImpl : PropertyImpl, ICollectionProperty
    {
        private readonly List<ItemImpl> m_Members = new List<ItemImpl>();
        private readonly Func<IEnumerable<ItemImpl>> m_ComputedMembers;

        /// <param name="computedMembers">Where given, the members shown instead of the held ones.</param>
        internal CollectionPropertyImpl(ItemImpl owner, string name, Func<IEnumerable<ItemImpl>> computedMembers = null)
            : base(owner, name)
        {
            m_ComputedMembers = computedMembers;
        }

        public IEnumerable<string> TargetItemFqns
        {
            get { return Members.Select(member => member.FullyQualifiedName).ToList(); }
        }

        public INameDictionaryList<IItem> TargetItems
        {
            get { return new NameDictionaryListImpl<IItem>(() => Members.Select(member => (member.Name, (IItem)(member.Target ?? member))), this); }
        }

        public override object Value
        {
            get { return TargetItems; }
        }

        internal IEnumerable<ItemImpl> Members
        {
            get { return m_ComputedMembers?.Invoke() ?? m_Members; }
        }

        internal ItemImpl Member(string name)
        {
            return Members.FirstOrDefault(member => string.Equals(member.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        protected override void Put(ItemImpl item)
        {
            if (Member(item.Name) != null)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "The property '{0}' holds an item named '{1}' already.", FullyQualifiedName, item.Name));
            }
            Change(() => m_Members.Add(item));
        }

        /// <summary>
        /// Takes out the member that is, or leads to, the item.
        /// </summary>
        internal override void Remove(ItemImpl item)
        {
            Change(() => m_Members.Remove(MemberOf(item)));
        }

        /// <summary>
        /// Puts the item at the index, whether or not the list holds it at that moment: an item
        /// owned elsewhere that the list does not hold comes in as a new shortcut.
        /// </summary>
        internal void Move(ItemImpl item, int index)
        {
            ItemImpl member = MemberOf(item) ?? (item.ParentProperty == this ? item : (ItemImpl)CreateShortcut(item.PhysicalFqn));
            Change(() =>
            {
                m_Members.Remove(member);
                m_Members.Insert(index, member);
            });
        }

        private ItemImpl MemberOf(ItemImpl item)
        {
            return m_Members.FirstOrDefault(member => member == item) ?? m_Members.FirstOrDefault(member => member.Target == item);
        }

        private void Change(Action change)
        {
            var members = m_Members.ToList();
            Persistence.RecordUndo(() =>
            {
                m_Members.Clear();
                m_Members.AddRange(members);
            });
            change();
        }
    }
}
