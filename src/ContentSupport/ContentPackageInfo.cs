using System.Collections.Generic;
using TELVEVIO.InfoPlatform.Core.Utility;

namespace TELVEVIO.InfoPlatform.Core.ContentSupport
{
    /// <summary>
    /// Describes the basic attributes of a content package.
    /// </summary>
    public class ContentPackageInfo
    {
        /// <summary>
        /// Constructs a ContentPackageInfo.
        /// </summary>
        /// <param name="importDirective"> 
        /// Specifies the ImportDirective.
        /// </param>
        /// <param name="includeSecurity"> 
        /// Identifies whether the security policy is included.
        /// </param>
        /// <param name="topLevelFqnsWithImageIds"> 
        /// Fqns / Image pairs. Images are contained within the
        /// Shell namespace with Image_[FQN] syntax. 
        /// </param>
        /// <param name="roleNames">
        /// Specifies the names of the roles referenced in the RoleAces of the
        /// content.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <c>roleNames</c> is null.
        /// </exception>
        public ContentPackageInfo(ImportDirective importDirective,
            bool includeSecurity, IDictionary<string, string> topLevelFqnsWithImageIds,
            IList<string> roleNames)
        {
            // Only roleNames is checked; topLevelFqnsWithImageIds is stored as given and may be
            // null.
            ParameterValidator.CheckNullReference(roleNames, "roleNames");

            ImportDirective = importDirective;
            IncludeSecurity = includeSecurity;
            // This assignment replaces the empty dictionary set by the property initializer, so a
            // null argument leaves the property null.
            TopLevelFqnsWithImageIds = topLevelFqnsWithImageIds;
            RoleNames = roleNames;
        }

        /// <summary> 
        /// Returns the ImportDirective used to import or export the package.
        /// </summary>
        public ImportDirective ImportDirective { get; private set; }

        /// <summary> 
        /// Returns whether or not the contained content includes security information.
        /// </summary>
        public bool IncludeSecurity { get; private set; }

        /// <summary>
        /// Fqns / Image pairs. Images are contained within the
        /// Shell namespace with Image_[FQN] syntax. 
        /// </summary>
        public IDictionary<string, string> TopLevelFqnsWithImageIds { get; } =
            new Dictionary<string, string>();

        /// <summary>
        /// Returns the names of the roles referenced in the RoleAces of the content.
        /// </summary>
        public IList<string> RoleNames { get; private set; }
    }
}
