using System;

namespace Sinumerik.Advanced;


/// Specifies the levels of the entries that the <see cref="NckTrace"></see> writes; each level includes the ones before it.
[Flags]
public enum NckTraceLevel {
  /// Errors are written.
  Error = 1,

  /// Errors and warnings are written.
  Warning = 3,

  /// Errors, warnings and information are written.
  Information = 7,

  /// All entries are written, calls included.
  Verbose = 15
}
