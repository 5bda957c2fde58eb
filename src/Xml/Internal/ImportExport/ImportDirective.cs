using System;
using System.Xml.Serialization;
namespace TELVEVIO.InfoPlatform.Core.Xml.Internal.ImportExport {
	/// <summary>
	/// Indicates what action should be taken when content being imported
	/// corresponds to an existing item with the same fully qualified name.
	/// </summary>
	[System.Serializable]
	[System.CodeDom.Compiler.GeneratedCode("xsd", "2.0.50727.42")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.talrovan.com/schema/2005/11/talrovan/import")]
	public enum ImportDirective {
		/// <summary>
		/// Indicates that the operation should fail if an existing
		/// item with the same fully qualified name is found.
		/// </summary>
		FailOnExisting,
		/// <summary>
		/// Indicates that the operation should replace existing items
		/// with the same fully qualified name.
		/// </summary>
		AddNewItems,
		/// <summary>
		/// Indicates that the operation should merge existing items
		/// with the same fully qualified name.
		/// </summary>
		Merge,
		/// <summary>
		/// Indicates that the operation should overwrite existing items
		/// with the same fully qualified name.
		/// </summary>
		Overwrite,
	}
}
