using System;
using System.ComponentModel;
using System.Reflection;
using System.Resources;

internal static class ResourceManagers
{
      public static ResourceManager ForComponent<T>(string str) where T : Component
      {
            if (!typeof(T).IsDefined(typeof(ObfuscationAttribute)))
                  throw new ArgumentException(StringTable.GetString(-305502903));
            str = str ?? Defaults.DefaultTitle();
            return new ResourceManager(typeof(T).FullName, typeof(T).Assembly);
      }

      public static ResourceManager ForClass<T>(string str, string name) where T : class
      {
            if (typeof(T).IsSubclassOf(typeof(Component)))
                  throw new ArgumentException(StringTable.GetString(-305502794));
            if (!typeof(T).IsDefined(typeof(ObfuscationAttribute)))
                  throw new ArgumentException(StringTable.GetString(-305502903));
            str = str ?? Defaults.DefaultTitle();
            string separator = StringTable.GetString(-305630031);
            return new ResourceManager(str + separator + name + separator + typeof(T).Name, typeof(T).Assembly);
      }
}
