/*
 * Presents a function of name/value pairs as a dictionary and list. Every member calls the
 * function again, so each read is current, and lookups walk the sequence from the start. Changes
 * are passed to the owning collection property, and without an owner they throw
 * NotSupportedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TELVEVIO.InfoPlatform.Core.Collections;

namespace TELVEVIO.InfoPlatform.Core.Internal
{
    /// <summary>
    /// A live view of named elements: every call reads its source anew. Names are matched
    /// ignoring case. Only a view of a collection property's targets can be changed.
    /// </summary>
    internal class NameDictionaryListImpl<T> : INameDictionaryList<T>, INameIntIndexableStore<T>
        where T : class
    {
        private readonly Func<IEnumerable<(string Name, T Value)>> m_Source;
        private readonly CollectionPropertyImpl m_Owner;

        internal NameDictionaryListImpl(Func<IEnumerable<(string Name, T Value)>> source, CollectionPropertyImpl owner = null)
        {
            m_Source = source;
            m_Owner = owner;
        }

        public int Count
        {
            get { return m_Source().Count(); }
        }

        public T this[int index]
        {
            // ElementAt throws ArgumentOutOfRangeException for an index outside 0 to Count - 1.
            get { return m_Source().ElementAt(index).Value; }
        }

        public T this[string name]
        {
            get
            {
                TryGetValue(name, out T value);
                return value;
            }
        }

        public bool Contains(string name)
        {
            return TryGetValue(name, out _);
        }

        public bool ContainsKey(string name)
        {
            return TryGetValue(name, out _);
        }

        public bool TryGetValue(string name, out T value)
        {
            // When no name matches, FirstOrDefault gives the default tuple, whose Value is null,
            // so the method returns false. An element whose value is null also counts as absent.
            value = m_Source().FirstOrDefault(element => string.Equals(element.Name, name, StringComparison.OrdinalIgnoreCase)).Value;
            return value != null;
        }

        internal int IndexOf(string name)
        {
            // When nothing matches, the result equals Count: for three elements and an unknown
            // name it is 3.
            return m_Source().TakeWhile(element => !string.Equals(element.Name, name, StringComparison.OrdinalIgnoreCase)).Count();
        }

        public void Add(T item)
        {
            // Adding does not move the item. It makes a shortcut in the owner to the item's
            // physical FQN.
            Owner.CreateShortcut(((IItem)item).PhysicalFqn);
        }

        public void Remove(T item)
        {
            Owner.Remove((ItemImpl)(object)item);
        }

        public void Insert(int index, T item)
        {
            Owner.Move((ItemImpl)(object)item, index);
        }

        public IEnumerator<T> GetEnumerator()
        {
            // ToList copies the values, so changes to the source during iteration do not affect
            // this enumeration.
            return m_Source().Select(element => element.Value).ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private CollectionPropertyImpl Owner
        {
            get { return m_Owner ?? throw new NotSupportedException("This list cannot be changed."); }
        }
    }
}
