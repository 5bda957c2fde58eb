using System.Collections.Generic;
using TELVEVIO.InfoPlatform.Core.Runtime.Security;
using TELVEVIO.InfoPlatform.Core.Security;

namespace TELVEVIO.InfoPlatform.Core.Internal
{
    /// <summary>
    /// The access control list kept on an item; it inherits its parent's at first.
    /// </summary>
    internal class ItemPermissionsImpl : IItemPermissions
    {
        public bool IsInherited { get; set; } = true;

        public List<ItemAce> ACL { get; } = new List<ItemAce>();
    }
}
