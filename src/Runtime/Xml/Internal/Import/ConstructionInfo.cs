using TELVEVIO.InfoPlatform.Core.Namespace;
using System;

namespace TELVEVIO.InfoPlatform.Core.Runtime.Xml.Internal.Import
{
    /// <summary>
    /// Used to express a ConstructionInfo.
    /// </summary>
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "2.0.50727.42")]
    public enum ConstructionInfo
    {
        Abstract,

        Internal,

        Public,
    }
}
