using TELVEVIO.InfoPlatform.Core.Namespace;

namespace TELVEVIO.InfoPlatform.Core.Runtime.Xml.Internal.Import
{
    // ==========================================================================
    //   Enum:       ParameterDirection
    //
    /// <summary>
    /// Describes the direction of a parameter.
    /// </summary>
    //
    // ==========================================================================
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "2.0.50727.42")]
    public enum ParameterDirection
    {
        #region Values

        In,

        InOut,

        Out,

        Return

        #endregion
    }
}
