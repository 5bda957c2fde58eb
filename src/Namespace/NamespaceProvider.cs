using System.Linq;
using TELVEVIO.InfoPlatform.Core.Internal;

namespace TELVEVIO.InfoPlatform.Core.Namespace
{
    /// <summary>
    /// Resolves fully qualified names in the repository.
    /// </summary>
    public class NamespaceProvider
    {
        public static NamespaceProvider Instance { get; } = new NamespaceProvider();

        /// <summary>
        /// One element info per name, in order, holding what the name reaches without following
        /// a final shortcut.
        /// </summary>
        public INsElementInfo[] ResolveFQNs(string[] fqns)
        {
            return fqns.Select(fqn => (INsElementInfo)new NsElementInfoImpl(NameResolver.Resolve(fqn))).ToArray();
        }
    }
}
