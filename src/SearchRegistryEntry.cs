using Microsoft.Win32;
using System;
using System.Collections.Generic;

namespace TaltaRen
{
    /// <summary>
    /// The conditions of a registry search by <see cref="RegistryUtilities.FindRegistryKeyAndOrValueName"/>,
    /// and the results it found.
    /// </summary>
    public class SearchRegistryEntry
    {
        /// <summary>
        /// What the search returns beside the match itself.
        /// </summary>
        public RegSearchFlags Flags { get; set; }

        /// <summary>
        /// The hive that the searched key lies under.
        /// </summary>
        public RegistryHive BaseRegistryKey { get; set; }

        /// <summary>
        /// The value name to find, matched ignoring case.
        /// </summary>
        public string SearchValueName { get; set; }

        /// <summary>
        /// The kind that a matching value must have.
        /// </summary>
        public RegistryValueKind SearchValueType { get; set; }

        /// <summary>
        /// Stop at the first match.
        /// </summary>
        public bool FirstOnly { get; set; }

        /// <summary>
        /// The matches found.
        /// </summary>
        public List<RegSearchResult> Results { get; } = new List<RegSearchResult>();

        /// <summary>
        /// Empties the results.
        /// </summary>
        public void ClearResults()
        {
            Results.Clear();
        }
    }

    /// <summary>
    /// A match of a registry search.
    /// </summary>
    public class RegSearchResult
    {
        /// <summary>
        /// The value's data when the search asked for it with <see cref="RegSearchFlags.GetData"/>, else null.
        /// </summary>
        public object ValueData { get; set; }
    }

    /// <summary>
    /// What a registry search returns beside the match itself.
    /// </summary>
    [Flags]
    public enum RegSearchFlags
    {
        GetData = 1
    }

    /// <summary>
    /// The outcome of a registry search.
    /// </summary>
    public enum RegSearchConstants
    {
        REGSRCH_FOUND,
        REGSRCH_NOT_FOUND
    }
}
