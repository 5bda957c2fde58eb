using TELVEVIO.InfoPlatform.Core.Runtime.Cache;

namespace TELVEVIO.InfoPlatform.Core
{
    /// <summary>
    /// Built-in item types that importers make items of.
    /// </summary>
    public static class WellKnownItemTypes
    {
        public static IItemType Shortcut
        {
            get { return TypeRepository.Instance.BuiltIn("Shortcut"); }
        }

        public static IItemType ParentConstraint
        {
            get { return TypeRepository.Instance.BuiltIn("ParentConstraint"); }
        }
    }
}
