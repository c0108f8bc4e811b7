using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Sinumerik.Advanced.Tests")]
