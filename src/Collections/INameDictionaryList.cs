using System.Collections.Generic;

namespace TELVEVIO.InfoPlatform.Core.Collections
{
    /// <summary>
    /// A list whose elements are also found by name, ignoring case; the name indexer gives null for an unknown name.
    /// </summary>
    public interface INameDictionaryList<T> : IEnumerable<T>
    {
        int Count { get; }

        T this[int index] { get; }

        T this[string name] { get; }

        bool Contains(string name);

        bool ContainsKey(string name);

        bool TryGetValue(string name, out T value);

        void Add(T item);

        void Remove(T item);

        void Insert(int index, T item);
    }
}
