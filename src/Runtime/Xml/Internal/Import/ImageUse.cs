using TELVEVIO.InfoPlatform.Core.Namespace;

namespace TELVEVIO.InfoPlatform.Core.Runtime.Xml.Internal.Import
{
    // ==========================================================================
    //   Enum:       ImageUse
    //
    /// <summary>
    /// Describes what part of a Tile the image is part of.
    /// </summary>
    //
    // ==========================================================================
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "2.0.50727.42")]
    public enum ImageUse
    {
        #region Values

        Operation,

        Unselected,

        Selected

        #endregion
    }
}
