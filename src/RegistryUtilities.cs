using Microsoft.Win32;
using System;

namespace TaltaRen
{
    /// <summary>
    /// Reads and searches the registry.
    /// </summary>
    public static class RegistryUtilities
    {
        /// <summary>
        /// Reads a value under a hive and registry view, read-only.
        /// </summary>
        /// <returns>
        ///     <c>SUCCESS</c> with the value's data, or <c>NOT_FOUND</c> with a null value when the
        ///     key or the value is missing.
        /// </returns>
        public static CommonReturnCode GetRegistryValue(RegistryHive hive, string keyPath, string valueName, RegistryView view, out object value)
        {
            using (RegistryKey baseKey = RegistryKey.OpenBaseKey(hive, view))
            using (RegistryKey key = baseKey.OpenSubKey(keyPath))
            {
                value = key?.GetValue(valueName);
            }

            return (value != null) ? CommonReturnCode.SUCCESS : CommonReturnCode.NOT_FOUND;
        }

        /// <summary>
        /// Looks in a key and in all of its sub keys for values whose name and kind match the search,
        /// and adds each match to the search's results.
        /// </summary>
        /// <returns><c>REGSRCH_FOUND</c> when a result was added, <c>REGSRCH_NOT_FOUND</c> otherwise.</returns>
        public static RegSearchConstants FindRegistryKeyAndOrValueName(string keyName, SearchRegistryEntry search)
        {
            using (RegistryKey baseKey = RegistryKey.OpenBaseKey(search.BaseRegistryKey, RegistryView.Default))
            using (RegistryKey key = baseKey.OpenSubKey(keyName))
            {
                return (key != null && SearchKey(key, search)) ? RegSearchConstants.REGSRCH_FOUND : RegSearchConstants.REGSRCH_NOT_FOUND;
            }
        }

        /// <summary>
        /// Searches one key and its sub keys; true when a result was added.
        /// </summary>
        private static bool SearchKey(RegistryKey key, SearchRegistryEntry search)
        {
            bool found = false;

            // Mono's GetValue is case-sensitive, so the value is read by the name the key gives
            foreach (string valueName in key.GetValueNames())
            {
                if (string.Equals(valueName, search.SearchValueName, StringComparison.OrdinalIgnoreCase) && key.GetValueKind(valueName) == search.SearchValueType)
                {
                    object data = search.Flags.HasFlag(RegSearchFlags.GetData) ? key.GetValue(valueName) : null;
                    search.Results.Add(new RegSearchResult { ValueData = data });
                    found = true;
                    if (search.FirstOnly)
                        return true;
                }
            }

            foreach (string subKeyName in key.GetSubKeyNames())
            {
                using (RegistryKey subKey = key.OpenSubKey(subKeyName))
                {
                    if (subKey != null && SearchKey(subKey, search))
                    {
                        found = true;
                        if (search.FirstOnly)
                            return true;
                    }
                }
            }

            return found;
        }
    }
}
