/*
 * Holds a version string and, when System.Version can parse it, the parsed value and its field
 * count. Equality compares parsed versions when both sides parsed, and raw strings otherwise.
 */
using System;

namespace Allabex.UpdateService.DOM
{
    public class VersionNumber
    {
        public VersionNumber(string version)
        {
            this.String = version;

            Version v;
            if (Version.TryParse(version, out v)) {
                this.Version = v;
                // Counts the dot-separated parts as written, e.g. "1.2.3" gives 3; a failed parse
                // leaves Version null, VersionFields 0 and IsVersion false.
                this.VersionFields = version.Split('.').Length;
                this.IsVersion = true;
            }
        }


        public string String { get; private set; }
        public Version Version { get; private set; }
        public int VersionFields { get; set; }
        public bool IsVersion { get; private set; }


        public override string ToString()
        {
            return String;
        }

        public override bool Equals(object obj)
        {
            VersionNumber v = obj as VersionNumber;
            if (v == null)
                return false;

            // Parsed versions compare by components, so "1.2" and "1.2.0" are not equal.
            if (Version != null && v.Version != null) 
                return Version == v.Version;

            return String == v.String;
        }

        public override int GetHashCode()
        {
            return Version != null ? Version.GetHashCode() : String.GetHashCode();
        }

        public static bool IsVersionFormat(string version)
        {
            Version v;
            return Version.TryParse(version, out v);
        }
    }
}
