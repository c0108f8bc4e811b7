using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Loads the message providers of NCU events from message files (see <see cref="NcuEventMessageCatalog"/>).
    /// </summary>
    internal static class MessageProviderLoader
    {
        /// <summary>
        /// Loads the message file at <paramref name="filePath"/>. A culture name before the
        /// extension (<c>messages.de-DE.txt</c>) gives the culture of the texts; otherwise they
        /// are of the invariant culture.
        /// </summary>
        /// <param name="filePath">The path of the message file.</param>
        /// <exception cref="FileNotFoundException">The file does not exist.</exception>
        public static INcuEventMessageProvider Load(string filePath)
        {
            Guard.NotNullOrEmpty(filePath, nameof(filePath));
            string path = Path.GetFullPath(filePath);
            if (!File.Exists(path))
            {
                throw new FileNotFoundException(StringTable.GetString(-305640925), path);
            }

            return NcuEventMessageCatalog.Parse(File.ReadAllLines(path, Encoding.UTF8), CultureOf(path));
        }

        /// <summary>
        /// Loads the message file of <paramref name="culture"/> beside the application
        /// (<c>NcuEventMessages.&lt;culture&gt;.txt</c>), trying the parent cultures in turn.
        /// </summary>
        /// <param name="culture">The culture wanted.</param>
        /// <returns>The provider, or <see langword="null"/> if no such file exists.</returns>
        public static INcuEventMessageProvider Load(CultureInfo culture)
        {
            CultureInfo current = culture ?? CultureInfo.CurrentUICulture;
            string baseName = Path.GetFileNameWithoutExtension(NcuEventMessageCatalog.DefaultFileName);
            while (current != null && !string.IsNullOrEmpty(current.Name))
            {
                string path = Path.Combine(AppContext.BaseDirectory, baseName + "." + current.Name + ".txt");
                if (File.Exists(path))
                {
                    return NcuEventMessageCatalog.Parse(File.ReadAllLines(path, Encoding.UTF8), culture ?? current);
                }

                current = current.Parent;
            }

            return null;
        }

        private static CultureInfo CultureOf(string path)
        {
            string name = Path.GetExtension(Path.GetFileNameWithoutExtension(path)).TrimStart('.');
            if (name.Length != 0)
            {
                try
                {
                    return CultureInfo.GetCultureInfo(name);
                }
                catch (CultureNotFoundException)
                {
                }
            }

            return CultureInfo.InvariantCulture;
        }
    }
}
