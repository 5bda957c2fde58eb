/*
 * Imports item type packages, read as XML from streams, into the type repository. Import wraps raw
 * streams in ItpxStream and handles all of them inside one Persistence transaction. Each stream is
 * deserialized into a PackageImport. Only when no item exists yet at the package's FQN are its
 * version, enum types, mime types and item types created, in that order; item types then get
 * inheritance shortcuts, parent constraints, properties and operations. Each stream's success or
 * failure callback is raised, and a failure is rethrown, which stops the remaining streams.
 * Created enum type items build up in newCreatedEnumTypes across calls on one instance.
 */
using TELVEVIO.InfoPlatform.Core.Interface;
using TELVEVIO.InfoPlatform.Core.Namespace;
using TELVEVIO.InfoPlatform.Core.Properties;
using TELVEVIO.InfoPlatform.Core.Runtime.Cache;
using TELVEVIO.InfoPlatform.Core.Runtime.Xml.Internal.Import;
using TELVEVIO.InfoPlatform.Core.Security;
using TELVEVIO.InfoPlatform.Core.Xml.Internal.ImportExport;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace TELVEVIO.InfoPlatform.Core.Runtime.ImportExport
{
	/// <summary>
	///   Represents an provider for all item type packages in the InformationPlatform infrastructure
	/// </summary>
	internal class ItemTypePackageImporter
	{
		[SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
		internal void Import(IEnumerable<Stream> streams)
		{
			// Select is lazy, so each wrapper is created only when the other overload reaches it
			// inside the transaction.
			Import(streams.Select(item => new ItpxStream(item)));
		}

		internal void Import(IEnumerable<ItpxStream> itpxStreams)
		{
			// One transaction covers every stream, and any exception from a stream propagates out
			// of ExecuteInTransaction after that stream's ImportFailed callback has run.
			Persistence.ExecuteInTransaction(() =>
			{
				foreach (ItpxStream stream in itpxStreams)
				{
					try
					{
						PackageImport package = HydrateImportPackage(stream.Stream);
						var packageFqn = FQN.AppendNamePart("TypeSystem.Packages", package.Name);
						// A package already present at this FQN is neither re-imported nor
						// updated, yet its stream is still reported as succeeded.
						if (Item.GetInstance(packageFqn) == null)
						{
							// Order matters: enum and mime types are created before the item types
							// whose properties and parameters refer to them by FQN.
							TypeRepository.Instance.Package(package.Name)["Version"] = package.Version;
							CreateEnumTypes(package.EnumTypes, package.Name);
							CreateMimeTypes(package.MimeTypes);
							CreateTypes(package.ItemTypes, package.Name);
						}
						stream.OnImportSucceeded();
					}
					catch
					{
						// The failure callback runs before the rethrow, so the caller can tell
						// which stream stopped the import.
						stream.OnImportFailed();
						throw;
					}
				}
			});
		}

		/// <summary>
		/// Keyed by the enum type's PhysicalFqn; Dictionary.Add throws if this importer instance
		/// has already recorded the same FQN.
		/// </summary>
		public Dictionary<string, IItem> newCreatedEnumTypes = new Dictionary<string, IItem>();

		private void CreateEnumTypes(EnumTypeImport[] enumTypeImports, string packageName)
		{
			// A package without an EnumTypes element has a null array and creates no enum types.
			foreach (EnumTypeImport enumTypeImport in enumTypeImports ?? new EnumTypeImport[0])
			{
				// The enum type is created through the repository, and its backing item is then
				// looked up by PhysicalFqn to receive the display name and description.
				IEnumType createdEnumType = TypeRepository.Instance.CreateEnumType(enumTypeImport.Name, packageName);
				IItem item = Item.GetInstance(createdEnumType.PhysicalFqn);
				item.DisplayName = enumTypeImport.DisplayName ?? string.Empty;
				item.Description = enumTypeImport.Description ?? string.Empty;

				foreach (EnumValueImport enumValue in enumTypeImport.Values)
				{
					// Each value is created by name, and its item, found under the enum type's FQN
					// plus the value name, gets the description and the numeric Index stored as
					// "Value".
					createdEnumType.CreateEnumValue(enumValue.Name);
					IItem enumItem = Item.GetInstance(FQN.AppendNamePart(item.PhysicalFqn, enumValue.Name));
					enumItem.Description = enumValue.Description ?? string.Empty;
					enumItem["Value"] = enumValue.Index;
				}

				newCreatedEnumTypes.Add(createdEnumType.PhysicalFqn, item);
			}
		}

		private void CreateMimeTypes(MimeTypeImport[] mimeTypeImports)
		{
			// A null array, meaning the package declared no mime types, creates nothing.
			if (mimeTypeImports != null)
			{
				foreach (MimeTypeImport mimeTypeImport in mimeTypeImports)
				{
					TypeRepository.Instance.CreateMimeType(mimeTypeImport.Name, mimeTypeImport.Extension);
				}
			}
		}

		private void CreateTypes(ItemTypeImport[] itemTypeImport, string packageName)
		{
			foreach (ItemTypeImport itemType in itemTypeImport)
			{
				// The IItemType takes display data and members, while its backing item takes
				// structural children such as inheritance shortcuts and parent constraints.
				IItemType createdItemType = ItemType.Create(itemType.Name, packageName);
				IItem item = Item.GetInstance(createdItemType.PhysicalFqn);
				createdItemType.DisplayName = itemType.DisplayName ?? string.Empty;
				createdItemType.Description = itemType.Description ?? string.Empty;

				if (itemType.TypeImages != null && itemType.TypeImages.Length > 0)
				{
					// Only the first image's name is used, and it is looked up in the repository's
					// image table.
					IImageInfo imageInfo = TypeRepository.Instance.Images[itemType.TypeImages[0].Name];  // We only have one image every time
					createdItemType.SetIcon(imageInfo);
				}

				if (itemType.Implements != null)
				{
					foreach (string implementedType in itemType.Implements)
					{
						// Equals here is a case-sensitive ordinal match; every other implemented
						// type becomes a Shortcut item in "Inheritance" that is named by the last
						// part of the FQN and targets the full FQN.
						if (implementedType.Equals("TypeSystem.Packages.Core.ItemTypes.Object")) continue; // Every type already implements the object base type
						item.Properties["Inheritance"].CreateItem(WellKnownItemTypes.Shortcut, FQN.GetLastName(implementedType), null, null, new NamedValueBag { { "TargetFqn", implementedType } });
					}
				}

				if (itemType.ParentConstraints != null)
				{
					CreateParentConstraints(itemType.ParentConstraints, item);
				}

				if (itemType.Properties != null)
				{
					CreateProperties(itemType.Properties, itemType.DefaultProperty, createdItemType);
				}

				if (itemType.Operations != null)
				{
					CreateOperations(itemType.Operations, createdItemType);
				}
			}
		}

		private void CreateParentConstraints(IEnumerable<AcceptedParentPropertyTypeImport> parentConstraints, IItem itemType)
		{
			foreach (var parentConstraint in parentConstraints)
			{
				// The constraint item is named from the last part of the parent item type's FQN, a
				// dot, and the property name.
				string parentConstraintName = FQN.GetLastName(parentConstraint.ItemType) + "." + parentConstraint.Property;
				IItem parentConstraintItem = itemType.Properties["ParentConstraints"].CreateItem(
					WellKnownItemTypes.ParentConstraint,
					parentConstraintName);
				// Two shortcuts define the constraint: one to the parent item type, and one to
				// that type's property under its "TotalPropertyTypes" child.
				CreateShortcut(parentConstraint.ItemType, parentConstraintItem, "ItemType");
				string targetFqn = FQN.AppendNameParts(parentConstraint.ItemType, new[] { "TotalPropertyTypes", parentConstraint.Property });
				CreateShortcut(targetFqn, parentConstraintItem, "PropertyType");
			}
		}

		/// <summary>
		/// Creates the properties.
		/// </summary>
		private void CreateProperties(IEnumerable<PropertyTypeImport> properties, string defaultPropertyName, IItemType itemType)
		{
			foreach (PropertyTypeImport prop in properties)
			{
				// The branch is chosen by the runtime type of the deserialized DataType.Item, so
				// each import data type class needs its own branch here.
				Type subType = prop.DataType.Item.GetType();
				IPropertyType propertyType = null;
				object defaultValue = null;

				// The raw default value reaches only the simple types; reference, collection and
				// mime properties ignore it, and enum properties store it as a shortcut instead.
				if (prop.DefaultValue != null)
				{
					defaultValue = prop.DefaultValue;
				}

				// Each SimpleSubType maps to the matching generic property type interface, and the
				// default value is handed to the creation call.
				if (subType == typeof(SimpleDataTypeImpl))
				{
					SimpleSubType dataType = ((SimpleDataTypeImpl)prop.DataType.Item).SubDataType;

					switch (dataType)
					{
						case SimpleSubType.Boolean:
							propertyType = itemType.CreatePropertyType<IBooleanPropertyType>(prop.Name, defaultValue);
							break;

						case SimpleSubType.Int16:
							propertyType = itemType.CreatePropertyType<IInt16PropertyType>(prop.Name, defaultValue);
							break;

						case SimpleSubType.Int32:
							propertyType = itemType.CreatePropertyType<IInt32PropertyType>(prop.Name, defaultValue);
							break;

						case SimpleSubType.Int64:
							propertyType = itemType.CreatePropertyType<IInt64PropertyType>(prop.Name, defaultValue);
							break;

						case SimpleSubType.String:
							propertyType = itemType.CreatePropertyType<IStringPropertyType>(prop.Name, defaultValue);
							break;

						case SimpleSubType.Single:
							propertyType = itemType.CreatePropertyType<ISinglePropertyType>(prop.Name, defaultValue);
							break;

						case SimpleSubType.Double:
							propertyType = itemType.CreatePropertyType<IDoublePropertyType>(prop.Name, defaultValue);
							break;

						case SimpleSubType.DateTime:
							propertyType = itemType.CreatePropertyType<IDateTimePropertyType>(prop.Name, defaultValue);
							break;

						case SimpleSubType.TimeSpan:
							propertyType = itemType.CreatePropertyType<ITimeSpanPropertyType>(prop.Name, defaultValue);
							break;

						case SimpleSubType.Any:
							propertyType = itemType.CreatePropertyType<IAnyPropertyType>(prop.Name, defaultValue);
							break;
						default:
							// An unknown simple subtype throws and, through Import, ends the whole
							// transaction.
							throw new ApplicationException(String.Format(CultureInfo.InvariantCulture, "Unknown simple data type {0}", ((SimpleDataTypeImpl)prop.DataType.Item).SubDataType));
					}
				}
				else if (subType == typeof(ReferenceDataTypeImpl))
				{
					// The property's item lives under the item type's "Properties" child; its
					// TargetItemType shortcut points at the target endpoint's type, and
					// nullability is the inverse of IsRequired.
					propertyType = itemType.CreatePropertyType<IReferencePropertyType>(prop.Name);
					RelationshipEndPointImport targetEndPointInfo = ((ReferenceDataTypeImpl)prop.DataType.Item).TargetEndPoint;
					IItem item = Item.GetInstance(FQN.AppendNameParts(itemType.PhysicalFqn, new string[] { "Properties", prop.Name }));
					item.Properties["TargetItemType"].CreateShortcut(targetEndPointInfo.ItemType);
					((IReferencePropertyType)propertyType).ReferenceDataType.IsComposite = targetEndPointInfo.IsComposite;
					((IReferencePropertyType)propertyType).ReferenceDataType.IsNullable = !targetEndPointInfo.IsRequired;
				}
				else if (subType == typeof(CollectionDataTypeImpl))
				{
					// Same layout as a reference property, but the collection data type takes
					// IsOrdered from the endpoint instead of nullability.
					propertyType = itemType.CreatePropertyType<ICollectionPropertyType>(prop.Name);
					RelationshipEndPointImport targetEndPointInfo = ((CollectionDataTypeImpl)prop.DataType.Item).TargetEndPoint;
					IItem item = Item.GetInstance(FQN.AppendNameParts(itemType.PhysicalFqn, new string[] { "Properties", prop.Name }));
					item.Properties["TargetItemType"].CreateShortcut(targetEndPointInfo.ItemType);
					ICollectionDataType collectionDT = ((ICollectionPropertyType)propertyType).CollectionDataType;
					collectionDT.IsComposite = targetEndPointInfo.IsComposite;
					collectionDT.IsOrdered = targetEndPointInfo.IsOrdered;
				}
				else if (subType == typeof(EnumDataTypeImpl))
				{
					propertyType = itemType.CreatePropertyType<IEnumPropertyType>(prop.Name);
					// EnumType points at the enum type's FQN; a default value becomes a shortcut
					// to the enum value item, whose FQN is that enum type's FQN with the default
					// value's name appended.
					IItem item = Item.GetInstance(FQN.AppendNameParts(itemType.PhysicalFqn, new string[] { "Properties", prop.Name }), false);
					item.Properties["EnumType"].CreateShortcut(((EnumDataTypeImpl)prop.DataType.Item).SubDataType);
					if (prop.DefaultValue != null)
					{
						item.Properties["DefaultValue"].CreateShortcut(FQN.AppendNamePart(((EnumDataTypeImpl)prop.DataType.Item).SubDataType, prop.DefaultValue));
					}
				}
				else if (subType == typeof(MimeDataTypeImpl))
				{
					propertyType = itemType.CreatePropertyType<IMimePropertyType>(prop.Name);
					string subDataType = ((MimeDataTypeImpl)prop.DataType.Item).SubDataType;
					// No shortcut is created here: the existing MimeType child item of the
					// property gets its TargetFqn set directly.
					IItem item = Item.GetInstance(FQN.AppendNameParts(itemType.PhysicalFqn, new string[] { "Properties", prop.Name, "MimeType" }), false);
					// As for mime parameters, the subtype is the mime type's name under
					// "TypeSystem.MimeTypes", which is what the exporter writes.
					item["TargetFqn"] = FQN.AppendNamePart("TypeSystem.MimeTypes", subDataType);
				}
				else
				{
					throw new ApplicationException(String.Format(CultureInfo.InvariantCulture, "Unknown property type {0}", subType));
				}

				// These settings apply to every branch once propertyType has been created.
				propertyType.DisplayName = prop.DisplayName ?? string.Empty;
				propertyType.Description = prop.Description ?? string.Empty;

				propertyType.IsWriteable = prop.AccessRights.IsWriteable;
				propertyType.IsVolatile = prop.IsVolatile;

				// The default property is matched by a case-sensitive comparison with the created
				// property type's name; an empty or null name sets no default.
				if (!string.IsNullOrEmpty(defaultPropertyName) && defaultPropertyName.Equals(propertyType.Name))
				{
					itemType.SetDefaultProperty(propertyType);
				}
			}
		}

		/// <summary>
		/// Creates the operations.
		/// </summary>
		private void CreateOperations(OperationTypeImport[] operations, IItemType itemType)
		{
			// Every operation is created by name on the item type, and its parameters are then
			// built with the same data type branches as properties, with a direction added.
			foreach (OperationTypeImport operation in operations)
			{
				IOperation operationObj = itemType.CreateOperation(operation.Name);
				operationObj.DisplayName = operation.DisplayName ?? string.Empty;
				operationObj.Description = operation.Description ?? string.Empty;

				// An operation without parameters only gets its name, display name and
				// description.
				if (operation.Parameters == null) continue;

				foreach (ParameterTypeImport parameter in operation.Parameters)
				{
					Type subType = parameter.DataType.Item.GetType();
					IParameterType parameterType = null;
					object defaultValue = null;

					// Unlike property defaults, an empty string here counts as no default.
					if (!string.IsNullOrEmpty(parameter.DefaultValue))
					{
						defaultValue = parameter.DefaultValue;
					}

					// The SimpleSubType mapping matches the one for properties, but uses parameter
					// type interfaces.
					if (subType == typeof(SimpleDataTypeImpl))
					{
						SimpleSubType dataType = ((SimpleDataTypeImpl)parameter.DataType.Item).SubDataType;

						switch (dataType)
						{
							case SimpleSubType.Boolean:
								parameterType = operationObj.CreateParameterType<IBooleanParameterType>(parameter.Name, defaultValue);
								break;

							case SimpleSubType.Int16:
								parameterType = operationObj.CreateParameterType<IInt16ParameterType>(parameter.Name, defaultValue);
								break;

							case SimpleSubType.Int32:
								parameterType = operationObj.CreateParameterType<IInt32ParameterType>(parameter.Name, defaultValue);
								break;

							case SimpleSubType.Int64:
								parameterType = operationObj.CreateParameterType<IInt64ParameterType>(parameter.Name, defaultValue);
								break;

							case SimpleSubType.String:
								parameterType = operationObj.CreateParameterType<IStringParameterType>(parameter.Name, defaultValue);
								break;

							case SimpleSubType.Single:
								parameterType = operationObj.CreateParameterType<ISingleParameterType>(parameter.Name, defaultValue);
								break;

							case SimpleSubType.Double:
								parameterType = operationObj.CreateParameterType<IDoubleParameterType>(parameter.Name, defaultValue);
								break;

							case SimpleSubType.DateTime:
								parameterType = operationObj.CreateParameterType<IDateTimeParameterType>(parameter.Name, defaultValue);
								break;

							case SimpleSubType.TimeSpan:
								parameterType = operationObj.CreateParameterType<ITimeSpanParameterType>(parameter.Name, defaultValue);
								break;

							case SimpleSubType.Any:
								parameterType = operationObj.CreateParameterType<IAnyParameterType>(parameter.Name, defaultValue);
								break;

							default:
								throw new ApplicationException(String.Format(CultureInfo.InvariantCulture, "Unknown simple data type {0}", ((SimpleDataTypeImpl)parameter.DataType.Item).SubDataType));
						}
					}
					else if (subType == typeof(ReferenceDataTypeImpl))
					{
						parameterType = operationObj.CreateParameterType<IReferenceParameterType>(parameter.Name);
						// The comparison ignores case; for the Object target no item is looked up
						// and no shortcut is created.
						if (! ((ReferenceDataTypeImpl)parameter.DataType.Item).TargetEndPoint.ItemType.Equals("TypeSystem.Packages.Core.ItemTypes.Object", StringComparison.OrdinalIgnoreCase))  // The default is object so set only if not object.
						{
							IItem item = Item.GetInstance(FQN.AppendNameParts(operationObj.PhysicalFqn, new string[] { "Parameters", parameter.Name }));
							item.Properties["TargetItemType"].CreateShortcut(((ReferenceDataTypeImpl)parameter.DataType.Item).TargetEndPoint.ItemType);
						}
					}
					else if (subType == typeof(CollectionDataTypeImpl))
					{
						parameterType = operationObj.CreateParameterType<ICollectionParameterType>(parameter.Name);
						// Same rule as for reference parameters: a collection of Object needs no
						// TargetItemType shortcut.
						if (!((CollectionDataTypeImpl)parameter.DataType.Item).TargetEndPoint.ItemType.Equals("TypeSystem.Packages.Core.ItemTypes.Object", StringComparison.OrdinalIgnoreCase))  // The default is object so set only if not object.
						{
							IItem item = Item.GetInstance(FQN.AppendNameParts(operationObj.PhysicalFqn, new string[] { "Parameters", parameter.Name }));
							item.Properties["TargetItemType"].CreateShortcut(((CollectionDataTypeImpl)parameter.DataType.Item).TargetEndPoint.ItemType);
						}
					}
					else if (subType == typeof(EnumDataTypeImpl))
					{
						if (parameter.DefaultValue != null)
						{
							// An enum parameter takes its default as the enum value's FQN at
							// creation time, not as a shortcut added later.
							parameterType = operationObj.CreateParameterType<IEnumParameterType>(parameter.Name, FQN.AppendNamePart(((EnumDataTypeImpl)parameter.DataType.Item).SubDataType, parameter.DefaultValue));
						}
						else
						{
							parameterType = operationObj.CreateParameterType<IEnumParameterType>(parameter.Name);
						}
						IItem item = Item.GetInstance(FQN.AppendNameParts(operationObj.PhysicalFqn, new string[] { "Parameters", parameter.Name }), false);
						item.Properties["EnumType"].CreateShortcut(((EnumDataTypeImpl)parameter.DataType.Item).SubDataType);
					}
					else if (subType == typeof(MimeDataTypeImpl))
					{
						parameterType = operationObj.CreateParameterType<IMimeParameterType>(parameter.Name);
						// The mime type is addressed by name under "TypeSystem.MimeTypes" and
						// written as TargetFqn on the parameter's MimeType child item.
						var mimeTypeFqn = FQN.AppendNamePart("TypeSystem.MimeTypes", ((MimeDataTypeImpl)parameter.DataType.Item).SubDataType);
						IItem item = Item.GetInstance(FQN.AppendNameParts(operationObj.PhysicalFqn, new string[] { "Parameters", parameter.Name, "MimeType" }), false);
						item["TargetFqn"] = mimeTypeFqn;
					}

					parameterType.DisplayName = parameter.DisplayName ?? string.Empty;
					parameterType.Description = parameter.Description ?? string.Empty;

					// Each import direction maps one to one onto the interface enum; a value not
					// listed leaves Direction as created.
					switch (parameter.Direction)
					{
						case Xml.Internal.Import.ParameterDirection.In:
							parameterType.Direction = Interface.ParameterDirection.In;
							break;

						case Xml.Internal.Import.ParameterDirection.Out:
							parameterType.Direction = Interface.ParameterDirection.Out;
							break;

						case Xml.Internal.Import.ParameterDirection.InOut:
							parameterType.Direction = Interface.ParameterDirection.InOut;
							break;

						case Xml.Internal.Import.ParameterDirection.Return:
							parameterType.Direction = Interface.ParameterDirection.Return;
							break;
					}
				}
			}
		}

		/// <summary>
		/// When the child item at propertyName already exists it is retargeted in place; otherwise
		/// a new Shortcut item is created, named by the last part of the target FQN.
		/// </summary>
		private static void CreateShortcut(string targetFqn, IItem item, string propertyName)
		{
			IItem shortcutItem = Item.GetInstance(FQN.AppendNamePart(item.PhysicalFqn, propertyName), false);
			if (shortcutItem != null)
			{
				shortcutItem["TargetFqn"] = targetFqn;
			}
			else
			{
				item.Properties[propertyName].CreateItem(
					WellKnownItemTypes.Shortcut,
					FQN.GetLastName(targetFqn), null, null, new NamedValueBag { { "TargetFqn", targetFqn } });
			}
		}

		/// <summary>
		/// Hydrates the type package from the file.
		/// </summary>
		private static PackageImport HydrateImportPackage(Stream stream)
		{
			try
			{
				// The using block disposes the caller's stream once the package is read, so an
				// ItpxStream's Stream cannot be read again afterwards.
				using (stream)
				{
					// Reading starts from the beginning even if the stream was already read; a
					// stream that cannot seek throws NotSupportedException, which the last catch
					// wraps into an ImportException.
					stream.Seek(0, SeekOrigin.Begin);
					XmlTextReader reader = new XmlTextReader(stream);
					// With a null resolver the reader does not fetch external resources such as
					// DTDs referenced by the XML.
					reader.XmlResolver = null;
					XmlSerializer serializer = new XmlSerializer(typeof(PackageImport));
					return (PackageImport)serializer.Deserialize(reader);
				}
			}
			catch (ImportException)
			{
				// An ImportException is passed on unchanged so it is not wrapped a second time by
				// the catches below.
				throw;
			}
			catch (InvalidOperationException ex)
			{
				// Ensure unexpected inner exceptions thrown from PackageImport deserialization process are wrapped 
				// in an ImportException. 
				throw new ImportException(ex.Message, ex);
			}
			catch (Exception exception)
			{
				// Any other failure gets a generic message, and the original exception is kept as
				// the inner exception.
				throw new ImportException("Failed to read type package from XML stream.", exception);
			}
		}
	}
}
