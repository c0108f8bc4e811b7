// NameComparer is the name the NC area and name classes use for StringExtensions (TrimOrEmpty, TrimOrNull, EqualsIgnoreCase).
global using NameComparer = StringExtensions;
