/*
 * Lists the files that make up an item package: the package file first, then every file named by a
 * mime property on any item, including items nested in reference and collection properties.
 * Collect uses a fresh collector per call, which records the package folder before visiting any
 * property. Visiting recurses only through nested item references. Each file path is resolved
 * against the package folder and rejected if it leads outside that folder.
 */
using TELVEVIO.InfoPlatform.Core.Xml.Internal.ImportExport;
using System;
using System.Collections.Generic;
using System.IO;

namespace TELVEVIO.InfoPlatform.Core.Runtime.ImportExport
{
	/// <summary>
	/// Collects all files in an <see cref="ItemPackage"/> if any exist
	/// </summary>
	internal class PackageFilesCollector : PropertyVisitorBase
	{
		/// <summary>
		/// Set in PerformCollect before any property is visited, because GetPackageFilePath
		/// resolves paths against it.
		/// </summary>
		private string m_PackageFolderPath;

		static internal List<FileInfo> Collect(FileInfo importPackageFile, ItemPackage itemPackage)
		{
			// A new instance per call keeps collected lists from different packages apart.
			var collector = new PackageFilesCollector();
			return collector.PerformCollect(importPackageFile, itemPackage);
		}
		readonly List<FileInfo> m_CollectedFiles = new List<FileInfo>();

		private PackageFilesCollector()
		{
		}

		private List<FileInfo> PerformCollect(FileInfo importPackageFile, ItemPackage itemPackage)
		{
			m_PackageFolderPath = importPackageFile.Directory.FullName;
			Add(importPackageFile);
			foreach (Item item in itemPackage.Items)
			{
				Collect(item);
			}
			return m_CollectedFiles;
		}
		private void Collect(Item item)
		{
			foreach (Property property in item.Properties)
			{
				property.Accept(this);
			}
		}
		private void Collect(ItemReference itemRef)
		{
			// Only a nested reference carries an item to descend into; other references are
			// skipped.
			var nestedItemReference = itemRef as NestedItemReference;
			if (nestedItemReference != null)
			{
				Collect(nestedItemReference.Item);
			}
		}
		private void Add(FileInfo fileInfo)
		{
			m_CollectedFiles.Add(fileInfo);
		}
		private string GetPackageFilePath(string relativePath)
		{
			// The trailing separator matters: without it, a base of "C:\pkg" would also accept
			// "C:\pkg2\f.bin" as matching its prefix.
			string baseFolder = Path.GetFullPath(m_PackageFolderPath);
			if (!baseFolder.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
			{
				baseFolder += Path.DirectorySeparatorChar;
			}
			string fullPath = Path.GetFullPath(Path.Combine(baseFolder, relativePath));
			// For example, "..\other\f.bin" resolves to a path outside the base folder and throws;
			// the prefix match ignores case.
			if (!fullPath.StartsWith(baseFolder, StringComparison.OrdinalIgnoreCase))
			{
				throw new InvalidDataException("The package file path '" + relativePath + "' lies outside the package folder.");
			}
			return fullPath;
		}

		#region PropertyVisitor Overrides
		public override void Visit(AnyProp property)
		{
		}
		public override void Visit(BooleanProp property)
		{
		}
		public override void Visit(DateTimeProp property)
		{
		}
		public override void Visit(DoubleProp property)
		{
		}
		public override void Visit(Int16Prop property)
		{
		}
		public override void Visit(Int32Prop property)
		{
		}
		public override void Visit(Int64Prop property)
		{
		}
		public override void Visit(SingleProp property)
		{
		}
		public override void Visit(StringProp property)
		{
		}
		public override void Visit(TimeSpanProp property)
		{
		}
		public override void Visit(MimeProp property)
		{
			// A binary value without a file path (null or volatile when exported) has no file.
			if (string.IsNullOrEmpty(property.FilePath))
			{
				return;
			}
			string filePath = GetPackageFilePath(property.FilePath);
			Add(new FileInfo(filePath));
		}
		public override void Visit(EnumProp property)
		{
		}
		public override void Visit(ReferenceProp property)
		{
			// Reference and collection properties lead back into Collect, which is how nested
			// items are walked.
			Collect(property.ItemReference);
		}
		public override void Visit(CollectionProp property)
		{
			foreach (ItemReference itemRef in property.ItemReferences)
			{
				Collect(itemRef);
			}
		}
		#endregion
	}
}
