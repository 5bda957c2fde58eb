using TELVEVIO.InfoPlatform.Core.Namespace;

namespace TELVEVIO.InfoPlatform.Core.Runtime.Xml.Internal.Import
{
    // ==========================================================================
    //   Enum:       StorageMode
    //
    /// <summary>
    /// Used to describe the desired storage mode of the class.
    /// </summary>
    //
    // ==========================================================================
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "2.0.50727.42")]
    public enum StorageMode
    {
        #region Values

        SystemMeta,

        SystemFlat,

        Connector

        #endregion
    }
}
