using System.Collections.Generic;
using TELVEVIO.InfoPlatform.Core.Collections;

namespace TELVEVIO.InfoPlatform.Core
{
    /// <summary>
    /// A property holding an ordered list of items.
    /// </summary>
    public interface ICollectionProperty : IProperty
    {
        IEnumerable<string> TargetItemFqns { get; }

        INameDictionaryList<IItem> TargetItems { get; }
    }
}
