/*
 * Collects the distinct type packages an export depends on, keyed by physical FQN ignoring case,
 * so the first package seen for an FQN wins. Add(IItemType) adds the package of every implemented
 * item type; TypePackageInfos builds a new sorted array on each read.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TELVEVIO.InfoPlatform.Core.Xml.Internal.ImportExport
{
    internal class RequiredTypePackages
    {
        private Dictionary<string, IItem> m_Packages;

        #region Constructors

        internal RequiredTypePackages()
        {
              m_Packages = new Dictionary<string, IItem>(StringComparer.OrdinalIgnoreCase);
        }

        #endregion
        internal void Add(IItemType itemType)
        {
            foreach (IItemType implementedItemType in itemType.ImplementedItemTypes)
            {
                Add(implementedItemType.GetPackage());
            }
        }
        private void Add(IItem package)
        {
            if (!m_Packages.ContainsKey(package.PhysicalFqn))
            {
                m_Packages.Add(package.PhysicalFqn, package);
            }
        }

        #region Properties

        internal TypePackageInfo[] TypePackageInfos
        {
            get
            {
                var typePackageInfos =
                    m_Packages.Values.Select(package =>
                                             new TypePackageInfo(package)).ToList();

                typePackageInfos.Sort();

                return typePackageInfos.ToArray();
            }
        }
        #endregion
    }
}
