/*
 * Holds one stored entry's name, timestamps and protected string. An entry is either created fresh
 * with the current local time or rebuilt from stored text fields.
 */
using System;
using System.Globalization;

namespace Torritix.Client.Framework.Plugin.SecureStorage
{
    internal class TableStoreData : IStoreData
    {
        private string _protectedData;
        public string Name
        {
            get;
            private set;
        }

        public DateTime Created { get; private set; }

        public DateTime Updated { get; private set; }

        public string Version { get; private set; }

        public TableStoreData(string name)
        {
            if (string.IsNullOrEmpty(name)) throw new ArgumentNullException(nameof(name));

            Name = name;
            // Uses local time, and Updated starts out equal to Created.
            Created = DateTime.Now;
            Updated = Created;
        }

        public TableStoreData(string name, string created, string updated, string protectedData)
        {
            if (string.IsNullOrEmpty(name)) throw new ArgumentNullException(nameof(name));
            Name = name;

            if (string.IsNullOrEmpty(created)) throw new ArgumentNullException(nameof(created));
            // Parsed with the invariant culture to match how TableStore writes these values; text
            // that cannot be parsed throws FormatException.
            Created = Convert.ToDateTime(created, CultureInfo.InvariantCulture);
            if (string.IsNullOrEmpty(updated)) throw new ArgumentNullException(nameof(updated));
            Updated = Convert.ToDateTime(updated, CultureInfo.InvariantCulture);
            // Writing the field directly keeps loading from moving Updated.
            _protectedData = protectedData;
        }

        public string ProtectedData
        {
            get
            {
                return _protectedData;
            }
            set
            {
                // Updated changes only when a non-empty value is replaced, so the first assignment
                // after construction keeps Updated equal to Created.
                if (!string.IsNullOrEmpty(_protectedData))
                    Updated = DateTime.Now;
                _protectedData = value;
            }
        }
    }
}
