/*
 * Holds the link definitions read from NSK text, one NskLink for each line that parses. Load and
 * Parse open a reader and pass it to Read, which keeps the lines that match and skips the rest.
 * The file-path overload also sets Name from the file name. Default lazily loads one such file
 * from an embedded resource and caches it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace Sinumerik.Advanced {
	/// <summary>
	/// NSK 文件
	/// </summary>
	/// <remarks>Link definition file 链接定义文件</remarks>
	public class NskFile {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly List<NskLink> _entries;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static NskFile? _default;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string? _name;
		/// <summary>
		/// A read-only view over _entries, so Links reflects the entries that Read added.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly NskLinkReadOnlyCollection _original;

		private NskFile() {
			_entries = new List<NskLink>();
			_original = new NskLinkReadOnlyCollection(_entries);
		}

		#region Properties

		public static NskFile? Default {
			get {
				// Loaded on first access and cached; if the resource stream is missing, null is
				// returned and the load is tried again on the next access.
				if (_default == null) {
					using var stream = EmbeddedResources.Open(StringTable.GetString(-305560055));
					if (stream != null) {
						_default = NskFile.Load(stream);
						_default._name = StringTable.GetString(-305560036);
					}
				}
				return _default;
			}
		}

		public NskLinkReadOnlyCollection Links {
			get {
				return _original;
			}
		}

		public string? Name {
			get {
				return _name;
			}
		}

		#endregion

		#region Static Methods

		/// <summary>
		/// Load a Nsk file.
		/// </summary>
		/// <param name="filePath">Located file path.</param>
		/// <returns>Loaded result.</returns>
		public static NskFile Load(string filePath) {
			Guard.NotNull(filePath, StringTable.GetString(-305639982));
			// Relative paths are resolved against the current directory before the existence
			// check.
			filePath = Path.GetFullPath(filePath);
			if (!File.Exists(filePath)) {
				throw new FileNotFoundException(StringTable.GetString(-305640925), filePath);
			}
			using FileStream fileStream = File.OpenRead(filePath);
			var nskfile = Load(fileStream);
			// Name is set after reading, for example "links/axis.nsk" gives "axis".
			nskfile._name = Path.GetFileNameWithoutExtension(filePath);
			return nskfile;
		}

		/// <summary>
		/// Load a Nsk file.
		/// </summary>
		/// <param name="stream">Stream of data.</param>
		/// <returns>Loaded result.</returns>
		public static NskFile Load(Stream stream) {
			Guard.NotNull(stream, StringTable.GetString(-305640907), false);
			// Disposing the StreamReader also closes the caller's stream.
			using var streamReader = new StreamReader(stream);
			return Read(streamReader);
		}
		#endregion

		#region Methods
		/// <summary>
		/// Parse a Nsk file content.
		/// </summary>
		/// <param name="data">File content.</param>
		/// <returns>Parsed result.</returns>
		public static NskFile Parse(string data) {
			Guard.NotNull(data, StringTable.GetString(-305634438));
			using StringReader reader = new StringReader(data);
			return Read(reader);
		}

		/// <summary>
		/// Parse a Nsk file content.
		/// </summary>
		/// <param name="data">File content.</param>
		/// <param name="file">Parsed result.</param>
		/// <returns>true if parse successfully.</returns>
		public static bool TryParse(string data, out NskFile? file) {
			file = null;
			// Null or empty input returns false without calling Parse, and any exception from
			// Parse also gives false.
			if (!string.IsNullOrEmpty(data)) {
				try {
					file = Parse(data);
				} catch (Exception) {
					return false;
				}
			}
			return file != null;
		}

		private static NskFile Read(TextReader reader) {
			NskFile nskfile = new();
			// Leading whitespace is removed before matching; lines that NskLink.TryParse rejects
			// are dropped without error.
			string? line = reader.ReadLine()?.TrimStart();
			while (line != null) {
				if (NskLink.TryParse(line, out var entry) && entry != null) {
					nskfile._entries.Add(entry);
				}
				line = reader.ReadLine()?.TrimStart();
			}
			return nskfile;
		}

		public override string ToString() {
			// Falls back to the type name when no Name was set, as happens for Parse results.
			return _name ?? base.ToString();
		}
		#endregion
	}
}
