using TELVEVIO.InfoPlatform.Core.Namespace;

namespace TELVEVIO.InfoPlatform.Core.Runtime.Xml.Internal.Import
{
    // ==========================================================================
    //   Enum:       SimpleSubType
    //
    /// <summary>
    /// Used to describe the simple sub type.
    /// </summary>
    //
    // ==========================================================================
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "2.0.50727.42")]
    public enum SimpleSubType
    {
        #region Values

        Boolean,

        Int16,

        Int32,

        Int64,

        String,

        Single,

        Double,

        DateTime,

        TimeSpan,

        Any

        #endregion
    }
}
