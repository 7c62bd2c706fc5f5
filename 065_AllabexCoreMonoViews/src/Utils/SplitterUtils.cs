/*
 * Saves and restores a split container's orientation in a shared profile. Entries are keyed
 * "SPLITTER_" plus a key, which defaults to the control's Name, and saving and loading must use
 * the same key. Only the orientation is stored, shifted up by one. LoadProfile records what it
 * read in LastSettings and applies it. If reading or applying throws, the entry is removed and the
 * splitter keeps its orientation.
 */
using System;
using Allabex.Core.DomainObjects.Settings;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.SplitContainer;
using Allabex.Core.Personalization;

namespace Allabex.Core.MonoViews.Utils
{
    public static class SplitterUtils
    {
        private static readonly Profile<SplitterSettings> m_profile = new Profile<SplitterSettings>();
        private static SplitterSettings m_lastSettings;

        public static SplitterSettings LastSettings
        {
            get { return m_lastSettings; }
            private set { m_lastSettings = value; }
        }

        static SplitterSettings GetSplitterSettings(this MonoSplitContainer splitter)
        {
            // The enum value is stored plus one, so enum 0 is saved as 1 and enum 1 as 2, which
            // leaves 0 to mean no stored orientation.
            return new SplitterSettings
                            {
                                Orientation = (int) splitter.Orientation + 1
                            };
        }

        static void SetSplitterSettings(this MonoSplitContainer splitter, SplitterSettings splitterSettings)
        {
            if (splitter == null)
                return;
            if (splitterSettings == null)
                    return;
            // A stored 0 or less is ignored. A stored 2 restores enum value 1.
            if (splitterSettings.Orientation > 0)
            {
                splitter.Orientation = (MonoOrientation) (splitterSettings.Orientation - 1);
            }
        }

        public static void SaveProfile(this MonoSplitContainer splitter)
        {
            SaveProfile(splitter, splitter.Name);
        }

        public static void SaveProfile(this MonoSplitContainer splitter, string key)
        {
            m_profile.Add(string.Format("SPLITTER_{0}", key), GetSplitterSettings(splitter));
        }

        public static void LoadProfile(this MonoSplitContainer splitter)
        {
            LoadProfile(splitter, splitter.Name);
        }

        public static void LoadProfile(this MonoSplitContainer splitter, string key)
        {
            string profileKey = string.Format("SPLITTER_{0}", key);
            try
            {
                // LastSettings changes only when Get succeeds, and it is set before the settings
                // are applied.
                LastSettings = m_profile.Get(profileKey);
                SetSplitterSettings(splitter, LastSettings);
            }
            catch (Exception)
            {
                // The exception is swallowed and the entry under this key is removed from the
                // profile.
                m_profile.Remove(profileKey);
            }

        }

    }
}
