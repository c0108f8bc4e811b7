using System;
using System.IO;
using System.Reflection;

/// <summary>
/// Opens the resources embedded in the library (the default NSK link file <c>Default.nsk</c>).
/// </summary>
internal static class EmbeddedResources
{
    /// <summary>
    /// Opens the embedded resource with the specified name.
    /// </summary>
    /// <param name="name">The name of the resource, either its full manifest name or its file name (<c>Default.nsk</c>).</param>
    /// <returns>A stream of the resource, or null if the library holds no such resource.</returns>
    public static Stream Open(string name)
    {
        ArgumentGuard.NotNull(name, nameof(name), false);
        Assembly assembly = typeof(EmbeddedResources).Assembly;
        Stream stream = assembly.GetManifestResourceStream(name);
        if (stream != null)
            return stream;
        foreach (string resource in assembly.GetManifestResourceNames())
        {
            if (resource.EndsWith("." + name, StringComparison.OrdinalIgnoreCase)
                || resource.EndsWith("/" + name, StringComparison.OrdinalIgnoreCase))
                return assembly.GetManifestResourceStream(resource);
        }
        return null;
    }
}
