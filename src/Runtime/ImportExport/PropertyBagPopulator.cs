using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using TELVEVIO.InfoPlatform.Core.Collections;
using TELVEVIO.InfoPlatform.Core.Utility;
using TELVEVIO.InfoPlatform.Core.Xml.Internal.ImportExport;
namespace TELVEVIO.InfoPlatform.Core.Runtime.ImportExport
{
    // ==========================================================================
    //   Class:      PropertyBagPopulator
    //
    /// <summary>
    ///   Used to populate the PropertyBag of the enclosing SIC.
    /// </summary>
    //
    // ==========================================================================
    internal class PropertyBagPopulator : PropertyVisitorBase
    {
        #region Fields

        // The folder holding the extracted package content.
        private string m_PackageFolderPath;

        // The ReferenceProps found while visiting the properties.
        private List<ReferenceProp> m_ReferencePropList;

        // The CollectionProps found while visiting the properties.
        private List<CollectionProp> m_CollectionPropList;

        // The AnyProps found while visiting the properties.
        private List<AnyProp> m_AnyPropList;

        #endregion

        #region Constructors

        // ==========================================================================
        //   Constructor:    PropertyBagPopulator
        //
        /// <summary>
        ///   Constructor.
        /// </summary>
        //
        // ==========================================================================
        internal PropertyBagPopulator(string packageFolderPath)
        {
            // An empty or null folder is taken as the current directory when file paths are
            // resolved, so the path is not checked here.
            m_PackageFolderPath = packageFolderPath;
        }

        #endregion

        #region Methods

        // ==========================================================================
        //   Method:     PopulateNamedValueBag
        //
        /// <summary>
        /// Populates the <c>PropertyBag</c> of the specified <c>item</c> from its
        /// <c>Property</c> child elements.
        /// </summary>
        //
        // ==========================================================================
        internal void PopulateNamedValueBag(Item item)
        {
            // Initialize the NamedValueBag
            NamedValueBag = new NamedValueBag();

            // Initialize the list of ReferenceProps
            m_ReferencePropList = new List<ReferenceProp>();

            // Initialize the list of CollectionProps
            m_CollectionPropList = new List<CollectionProp>();

            // Initialize the list of AnyProps
            m_AnyPropList = new List<AnyProp>();

            // If there are properties
            if (item.Properties != null)
            {
                // For each property
                foreach (Property property in item.Properties)
                {
                    // Accept the visitor.
                    property.Accept(this);
                }
            }
        }

        // Resolves a path relative to the package folder and ensures that it
        // refers to a file within that folder.
        private string GetPackageFilePath(string relativePath)
        {
            // The base folder is made absolute and given a trailing separator, so that a sibling
            // folder whose name merely starts with the same text cannot pass the prefix test
            // below.
            string baseFolder = Path.GetFullPath(
                string.IsNullOrEmpty(m_PackageFolderPath) ? "." : m_PackageFolderPath);
            string separator = Path.DirectorySeparatorChar.ToString();
            if (!baseFolder.EndsWith(separator, StringComparison.Ordinal))
            {
                baseFolder += separator;
            }

            // GetFullPath collapses any ".." segments before the check, so a relative path such as
            // "..\x.dat" resolves outside the folder and is rejected rather than read.
            string filePath = Path.GetFullPath(Path.Combine(baseFolder, relativePath));
            // The comparison ignores case, matching how Windows treats file paths.
            if (!filePath.StartsWith(baseFolder, StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidDataException(string.Format(CultureInfo.InvariantCulture,
                    "The file path '{0}' lies outside the package folder.", relativePath));
            }

            return filePath;
        }

        #endregion

        #region Properties

        // ==========================================================================
        //   Property:   NamedValueBag
        //
        /// <summary>
        /// The collection of "ItemMemberName, Value" pairs to be placed in the
        /// newly-created SIC object.
        /// </summary>
        //
        // ==========================================================================
        private NamedValueBag NamedValueBag { get; set; }

        #endregion

        #region PropertyVisitorBase Members

        // ==========================================================================
        //   Method:     Visit (AnyProp overload)
        //
        /// <summary>
        /// Visits the specified property.
        /// </summary>
        /// <param name="property">
        /// The property to be visited.
        /// </param>
        //
        // ==========================================================================
        public override void Visit(AnyProp property)
        {
            // Add an empty entry into the NameKeyDictionary
            NamedValueBag.Add(property.Name, "");

            // We'll do the rest later
            m_AnyPropList.Add(property);
        }

        // ==========================================================================
        //   Method:     Visit (BooleanProp overload)
        //
        /// <summary>
        /// Visits the specified property.
        /// </summary>
        /// <param name="property">
        /// The property to be visited.
        /// </param>
        //
        // ==========================================================================
        public override void Visit(BooleanProp property)
        {
            // update the NameKeyDictionary
            NamedValueBag.Add(property.Name, property.Value);
        }

        // ==========================================================================
        //   Method:     Visit (DateTimeProp overload)
        //
        /// <summary>
        /// Visits the specified property.
        /// </summary>
        /// <param name="property">
        /// The property to be visited.
        /// </param>
        //
        // ==========================================================================
        public override void Visit(DateTimeProp property)
        {
            // Bring the value to UTC
            DateTime value = property.Value;
            // Local values are converted; Utc and Unspecified values keep their ticks and are
            // relabelled as Utc, so an Unspecified value is assumed to be UTC already rather than
            // shifted by the local offset.
            DateTime utcValue = value.Kind == DateTimeKind.Local
                ? value.ToUniversalTime()
                : new DateTime(value.Ticks, DateTimeKind.Utc);

            // Add the NameKeyDictionary
            NamedValueBag.Add(property.Name, utcValue);
        }

        // ==========================================================================
        //   Method:     Visit (DoubleProp overload)
        //
        /// <summary>
        /// Visits the specified property.
        /// </summary>
        /// <param name="property">
        /// The property to be visited.
        /// </param>
        //
        // ==========================================================================
        public override void Visit(DoubleProp property)
        {
            // update the NameKeyDictionary
            NamedValueBag.Add(property.Name, property.Value);
        }

        // ==========================================================================
        //   Method:     Visit (Int16Prop overload)
        //
        /// <summary>
        /// Visits the specified property.
        /// </summary>
        /// <param name="property">
        /// The property to be visited.
        /// </param>
        //
        // ==========================================================================
        public override void Visit(Int16Prop property)
        {
            // update the NameKeyDictionary
            NamedValueBag.Add(property.Name, property.Value);
        }

        // ==========================================================================
        //   Method:     Visit (Int32Prop overload)
        //
        /// <summary>
        /// Visits the specified property.
        /// </summary>
        /// <param name="property">
        /// The property to be visited.
        /// </param>
        //
        // ==========================================================================
        public override void Visit(Int32Prop property)
        {
            // Add the NameKeyDictionary
            NamedValueBag.Add(property.Name, property.Value);
        }

        // ==========================================================================
        //   Method:     Visit (Int64Prop overload)
        //
        /// <summary>
        /// Visits the specified property.
        /// </summary>
        /// <param name="property">
        /// The property to be visited.
        /// </param>
        //
        // ==========================================================================
        public override void Visit(Int64Prop property)
        {
            // update the NameKeyDictionary
            NamedValueBag.Add(property.Name, property.Value);
        }

        // ==========================================================================
        //   Method:     Visit (SingleProp overload)
        //
        /// <summary>
        /// Visits the specified property.
        /// </summary>
        /// <param name="property">
        /// The property to be visited.
        /// </param>
        //
        // ==========================================================================
        public override void Visit(SingleProp property)
        {
            // update the NameKeyDictionary
            NamedValueBag.Add(property.Name, property.Value);
        }

        // ==========================================================================
        //   Method:     Visit (StringProp overload)
        //
        /// <summary>
        /// Visits the specified property.
        /// </summary>
        /// <param name="property">
        /// The property to be visited.
        /// </param>
        //
        // ==========================================================================
        public override void Visit(StringProp property)
        {
            // Add the NameKeyDictionary
            NamedValueBag.Add(property.Name, property.Value);
        }

        // ==========================================================================
        //   Method:     Visit (TimeSpanProp overload)
        //
        /// <summary>
        /// Visits the specified property.
        /// </summary>
        /// <param name="property">
        /// The property to be visited.
        /// </param>
        //
        // ==========================================================================
        public override void Visit(TimeSpanProp property)
        {
            // Add the NameKeyDictionary
            NamedValueBag.Add(property.Name,
                TimeSpan.Parse(property.Value, CultureInfo.InvariantCulture));
        }

        // ==========================================================================
        //   Method:     Visit (MimeProp overload)
        //
        /// <summary>
        /// Visits the specified property.
        /// </summary>
        /// <param name="property">
        /// The property to be visited.
        /// </param>
        //
        // ==========================================================================
        public override void Visit(MimeProp property)
        {
            // Get the data for this resource
            string filePath = GetPackageFilePath(property.FilePath);
            // The path is resolved through GetPackageFilePath first, so only files inside the
            // package folder are ever opened here.
            using (BinaryReader reader =
                    new BinaryReader(File.Open(filePath, FileMode.Open,
                    FileAccess.Read)))
            {
                // The cast to int limits a single binary file to int.MaxValue bytes; a longer file
                // overflows the cast.
                byte[] data = reader.ReadBytes((int)reader.BaseStream.Length);

                // Add the resource to the NameKeyDictionary
                NamedValueBag.Add(property.Name, data);
            }
        }

        // ==========================================================================
        //   Method:     Visit (EnumProp overload)
        //
        /// <summary>
        /// Visits the specified property.
        /// </summary>
        /// <param name="property">
        /// The property to be visited.
        /// </param>
        //
        // ==========================================================================
        public override void Visit(EnumProp property)
        {
            // Add the NameKeyDictionary
            NamedValueBag.Add(property.Name, property.Value);
        }

        // ==========================================================================
        //   Method:     Visit (ReferenceProp overload)
        //
        /// <summary>
        /// Visits the specified property.
        /// </summary>
        /// <param name="property">
        /// The property to be visited.
        /// </param>
        //
        // ==========================================================================
        public override void Visit(ReferenceProp property)
        {
            // Add the property to the list
            m_ReferencePropList.Add(property);
        }

        // ==========================================================================
        //   Method:     Visit (CollectionProp overload)
        //
        /// <summary>
        /// Visits the specified property.
        /// </summary>
        /// <param name="property">
        /// The property to be visited.
        /// </param>
        //
        // ==========================================================================
        public override void Visit(CollectionProp property)
        {
            // Add the property to the list
            m_CollectionPropList.Add(property);
        }

        #endregion
    }
}
