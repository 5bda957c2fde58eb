using System;
using System.IO;

namespace TELVEVIO.InfoPlatform.Core.Runtime.ImportExport
{
	/// <summary>
	/// Wraps a type package stream and notifies about the outcome of its import.
	/// </summary>
	internal class ItpxStream : IDisposable
	{
		/// <summary>
		/// Either callback may be left null; the On methods below then do nothing.
		/// </summary>
		public Action ImportSucceeded;
		public Action ImportFailed;

		public Stream Stream { get; }

		internal ItpxStream(Stream stream)
		{
			Stream = stream;
		}

		public void OnImportSucceeded()
		{
			ImportSucceeded?.Invoke();
		}

		public void OnImportFailed()
		{
			ImportFailed?.Invoke();
		}

		/// <summary>
		/// Disposing here closes the wrapped stream, which the importer has already closed after
		/// reading it.
		/// </summary>
		public void Dispose()
		{
			Stream?.Dispose();
		}
	}
}
