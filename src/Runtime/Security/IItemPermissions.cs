using System.Collections.Generic;
using TELVEVIO.InfoPlatform.Core.Security;

namespace TELVEVIO.InfoPlatform.Core.Runtime.Security
{
    /// <summary>
    /// The access control list of an item.
    /// </summary>
    public interface IItemPermissions
    {
        bool IsInherited { get; set; }

        List<ItemAce> ACL { get; }
    }
}
