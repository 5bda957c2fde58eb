using System.Collections.Generic;

namespace TELVEVIO.InfoPlatform.Core.Security
{
    /// <summary>
    /// An access control entry of an item: a role and its four access values, in the order of a
    /// package's "YNNN" permissions text.
    /// </summary>
    public class ItemAce
    {
        public ItemAce(string roleName, AccessType access0, AccessType access1, AccessType access2, AccessType access3)
        {
            RoleName = roleName;
            AccessTypes = new[] { access0, access1, access2, access3 };
        }

        public string RoleName { get; }

        public IList<AccessType> AccessTypes { get; }
    }
}
