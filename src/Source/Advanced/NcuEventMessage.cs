/*
 * Resolves localized event messages through a per-culture registry of message providers.
 * Registration and lookup share the providers dictionary under syncRoot. LocalizeMessage first
 * walks the current culture's parent chain, asking each culture's registered providers in
 * registration order. If none answers, it falls back to the provider loaded for the current
 * culture by MessageProviderLoader, and then to the catalog instance. The loaded provider is
 * cached until Culture changes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Defines the entry point for acquiring localized event messages.
    /// </summary>
    public static class NcuEventMessage
    {
        /// <summary>
        /// Maps each culture to its registered providers in registration order. Reads and writes
        /// happen only under syncRoot.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly Dictionary<CultureInfo, List<INcuEventMessageProvider>>
                providers = new Dictionary<CultureInfo, List<INcuEventMessageProvider>>();

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly Object
                syncRoot = new Object();

        /// <summary>
        /// Null means no explicit culture, so the getter follows the thread's current UI culture at
        /// each read.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static volatile CultureInfo
                culture;

        /// <summary>
        /// Last provider loaded by Provider; it is reused only while its Culture is the same object
        /// as the current one.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static volatile INcuEventMessageProvider cachedProvider;

        /// <summary>
        /// Gets or sets the culture for which to retrieve the localized event message.
        /// </summary>
        public static CultureInfo Culture
        {
            get => culture ?? CultureInfo.CurrentUICulture;
            set => culture = value;
        }

        /// <summary>
        /// Gets the event message provider associated with the current culture.
        /// </summary>
        public static INcuEventMessageProvider Provider
        {
            get
            {
                CultureInfo current = Culture;
                INcuEventMessageProvider provider = cachedProvider;

                // Comparison is by reference, so an equal but distinct CultureInfo object causes a
                // reload. A null load result is cached as null, so the next read loads again.
                if ((provider == null) || !ReferenceEquals(provider.Culture, current))
                {
                    provider = MessageProviderLoader.Load(current);
                    cachedProvider = provider;
                }

                // Null from the loader falls through to the catalog instance, so this getter never
                // returns null.
                return provider ?? NcuEventMessageCatalog.GetInstance();
            }
        }

        /// <summary>
        /// Registers the specified event message provider for future uses.
        /// </summary>
        /// <param name="provider">The <see cref="INcuEventMessageProvider"/> providing localized event messages.</param>
        public static void RegisterProvider(INcuEventMessageProvider provider)
        {
            Guard.NotNull(provider, StringTable.GetString(-305558779));
            CultureInfo providerCulture = provider.Culture;
            Guard.NotNull(providerCulture, StringTable.GetString(-305558762));

            // The catalog instance cannot be registered or unregistered here; it is reached only
            // as the last fallback.
            if (ReferenceEquals(provider, NcuEventMessageCatalog.GetInstance()))
            {
                throw new InvalidOperationException();
            }

            lock (syncRoot)
            {
                List<INcuEventMessageProvider> list;

                if (!providers.TryGetValue(providerCulture, out list))
                {
                    list = new List<INcuEventMessageProvider>();
                    providers.Add(providerCulture, list);
                }

                // The same provider can be added more than once and is then asked once per entry;
                // unregistering removes one entry per call.
                list.Add(provider);
            }
        }

        /// <summary>
        /// Unregisters the specified event message provider and prevents its use.
        /// </summary>
        /// <param name="provider">The <see cref="INcuEventMessageProvider"/> providing localized event messages.</param>
        public static void UnregisterProvider(INcuEventMessageProvider provider)
        {
            Guard.NotNull(provider, StringTable.GetString(-305558779));
            CultureInfo providerCulture = provider.Culture;
            Guard.NotNull(providerCulture, StringTable.GetString(-305558762));

            if (ReferenceEquals(provider, NcuEventMessageCatalog.GetInstance()))
            {
                throw new InvalidOperationException();
            }

            lock (syncRoot)
            {
                List<INcuEventMessageProvider> list;

                if (providers.TryGetValue(providerCulture, out list))
                {
                    list.Remove(provider);

                    if (list.Count == 0)
                    {
                        // Dropping the empty list keeps lookups from finding a key with no
                        // providers.
                        providers.Remove(providerCulture);
                    }
                }
            }
        }

        internal static String LocalizeMessage(Int64 eventId, Object[] arguments)
        {
            // Registered providers win over the loaded provider; null from every registered
            // provider selects the default path.
            return FindRegisteredMessage(eventId, arguments) ?? GetDefaultMessage(eventId, arguments);
        }

        private static String FindRegisteredMessage(Int64 eventId, Object[] arguments)
        {
            String message = null;
            CultureInfo current = Culture;

            // Runs at least once, so the starting culture is always queried. For de-DE it asks
            // de-DE, then de, and stops when the parent is the invariant culture, which is itself
            // never queried.
            do
            {
                message = FindMessage(current, eventId, arguments);

                if (message != null)
                {
                    break;
                }

                current = current.Parent;
            }
            while (!ReferenceEquals(current, CultureInfo.InvariantCulture));

            return message;
        }

        private static String FindMessage(CultureInfo culture, Int64 eventId, Object[] arguments)
        {
            String r = null;
            INcuEventMessageProvider[] candidates = null;

            lock (syncRoot)
            {
                List<INcuEventMessageProvider> list;

                if (providers.TryGetValue(culture, out list))
                {
                    // Copying under the lock lets the provider calls below run unlocked while
                    // other threads register or unregister.
                    candidates = list.ToArray();
                }
            }

            if (candidates != null)
            {
                // The first non-null message wins; later providers for the culture are not asked.
                foreach (INcuEventMessageProvider provider in candidates)
                {
                    r = provider.GetMessage(eventId, arguments);

                    if (r != null)
                    {
                        break;
                    }
                }
            }

            return r;
        }

        private static String GetDefaultMessage(Int64 eventId, Object[] arguments)
        {
            // If the loaded provider has no message, the catalog instance is asked directly.
            return Provider.GetMessage(eventId, arguments) ?? NcuEventMessageCatalog.GetInstance().GetMessage(eventId, arguments);
        }
    }
}
