using TELVEVIO.InfoPlatform.Core.Interface;
using TELVEVIO.InfoPlatform.Core.Namespace;
using TELVEVIO.InfoPlatform.Core.Properties;
using TELVEVIO.InfoPlatform.Core.Runtime.Cache;
using TELVEVIO.InfoPlatform.Core.Xml.Internal.ImportExport;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace TELVEVIO.InfoPlatform.Core.Runtime.ImportExport
{
	/// <summary>
	/// Holds the data for an item that requires binding
	/// </summary>
	internal class ItemLateBindJob
	{
		/// <summary>
		/// Only the constructor assigns these fields, so the job keeps the item and the props it
		/// was built with.
		/// </summary>
		private readonly IItem Item;
		private readonly ReferenceProp[] ReferenceProps;
		internal readonly CollectionProp[] CollectionProps;
		internal readonly AnyProp[] AnyProps;

		/// <summary>
		/// Initializes a new instance of the <see cref="ItemLateBindJob"/> class.
		/// </summary>
		internal ItemLateBindJob(IItem itemRequiringLateBinding, List<ReferenceProp> referencePropList, List<CollectionProp> collectionPropList, List<AnyProp> anyPropList)
		{
			Item = itemRequiringLateBinding;
			// The lists are copied to arrays, so later changes to the caller's lists do not reach
			// this job.
			ReferenceProps = referencePropList.ToArray();
			CollectionProps = collectionPropList.ToArray();
			AnyProps = anyPropList.ToArray();
		}
	}
}
