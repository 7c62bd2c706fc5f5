using System.Collections.Generic;
using System.Data;

namespace Allabex.Core.DomainModels.Storage
{
    /// <summary>
    /// The data the client keeps by key (e.g. the version of the server's cache it last saw). Where in the client's
    /// database the data is kept is shown in no part, so it is kept for the session of the application.
    /// </summary>
    public static class LoadDataStorage
    {
        private static readonly Dictionary<LoadDataStorageKey, DataSet> s_data = new Dictionary<LoadDataStorageKey, DataSet>();

        /// <summary>A copy of the data kept under <paramref name="key"/>; null when none is.</summary>
        public static DataSet GetData(LoadDataStorageKey key)
        {
            lock (s_data)
                return s_data.TryGetValue(key, out var data) ? data.Copy() : null;
        }

        /// <summary>Keeps a copy of <paramref name="data"/> under <paramref name="key"/> (replacing what was kept).</summary>
        public static void PutData(LoadDataStorageKey key, DataSet data)
        {
            lock (s_data)
                s_data[key] = data.Copy();
        }

        /// <summary>Forgets the data kept under <paramref name="key"/> (null: all).</summary>
        public static void Remove(LoadDataStorageKey key)
        {
            lock (s_data)
            {
                if (key == null)
                    s_data.Clear();
                else
                    s_data.Remove(key);
            }
        }
    }
}
