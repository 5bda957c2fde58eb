/*
 * Holds one item in Held. Every change goes through SetHeld, so an open transaction can undo it,
 * while reads go through TargetItem, which Value also returns.
 */
using TELVEVIO.InfoPlatform.Core.Runtime;

namespace TELVEVIO.InfoPlatform.Core.Internal
{
    /// <summary>
    /// A property that holds one item: one made in it, or one linked from elsewhere. A held
    /// shortcut reads as its target.
    /// </summary>
    internal class ReferencePropertyImpl : PropertyImpl, IReferenceProperty
    {
        internal ReferencePropertyImpl(ItemImpl owner, string name)
            : base(owner, name)
        {
        }

        public IItem TargetItem
        {
            // A held item with no Target reads as itself; otherwise its Target is returned.
            get { return Held == null ? null : Held.Target ?? Held; }
            set { SetHeld((ItemImpl)value); }
        }

        public override object Value
        {
            get { return TargetItem; }
        }

        internal ItemImpl Held { get; private set; }

        internal override void SetValue(object value)
        {
            TargetItem = (IItem)value;
        }

        protected override void Put(ItemImpl item)
        {
            SetHeld(item);
        }

        internal override void Remove(ItemImpl item)
        {
            // An item other than the held one leaves the property unchanged.
            if (Held == item)
            {
                SetHeld(null);
            }
        }

        private void SetHeld(ItemImpl item)
        {
            ItemImpl old = Held;
            // The old value is captured before the overwrite. It is only recorded while a
            // transaction is open.
            Persistence.RecordUndo(() => Held = old);
            Held = item;
        }
    }
}
