using System.Collections.Generic;

namespace TELVEVIO.InfoPlatform.Core.Collections
{
    /// <summary>
    /// Elements stored by name and by number.
    /// </summary>
    public interface INameIntIndexableStore<T> : IEnumerable<T>
    {
    }
}
