/*
 * Collects SQL scripts from one source chosen by ContainerType and located by Path: embedded
 * resources of an assembly, a directory tree of .sql files, a directory of zip archives, or a
 * single zip file. GetScripts reads each script's text with ScriptTextEncoding, derives FullName,
 * Name and Date from the resource, file or entry name, and PrepareDbVersion attaches an optional
 * database version range. LoadAllScripts keeps every script found, while LoadScripts keeps only
 * those whose range covers a given database version; both leave Scripts sorted by FullName. Delete
 * removes the source from disk.
 */
namespace Allabex.ApplicationUpdate.Mono.DbUpdate
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using ICSharpCode.SharpZipLib.Zip;

    [Serializable]
    public class SqlScriptsContainer : ICloneable
    {
        /// <summary>
        /// Decides both how GetScripts reads Path and what Delete removes.
        /// </summary>
        SqlScriptsContainerType _containerType;
        /// <summary>
        /// Used only by the Assembly type, as the middle part of the resource-name prefix.
        /// </summary>
        string _containerName;
        /// <summary>
        /// Applied to zip archives only when non-empty; Clone does not copy it.
        /// </summary>
        string _password;
        /// <summary>
        /// A file for Assembly and ZipFile, a root directory for Directory and PartialZip; relative
        /// names are cut from full paths by its length, and TrimStart('\\') then drops a leading
        /// separator whether or not Path ends with one.
        /// </summary>
        string _path;
        List<SqlScript> _scripts;
        /// <summary>
        /// Must be non-null before loading, because GetScripts checks it first.
        /// </summary>
        Encoding _scriptTextEncoding;

        public SqlScriptsContainer()
        {
            Scripts = new List<SqlScript>();
            // Every container starts with an empty list and code page 1251, so GetScripts passes
            // its encoding check unless a caller sets the encoding to null.
            ScriptTextEncoding = Encoding.GetEncoding(1251);
        }

        public SqlScriptsContainer(string containerName, SqlScriptsContainerType containerType, string path)
            : this()
        {
            ContainerType = containerType;
            ContainerName = containerName;
            Path = path;
        }

        public SqlScriptsContainerType ContainerType
        {
            get { return _containerType; }
            set { _containerType = value; }
        }

        public string ContainerName
        {
            get { return _containerName; }
            set { _containerName = value; }
        }

        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }

        public string Path
        {
            get { return _path; }
            set { _path = value; }
        }

        public List<SqlScript> Scripts
        {
            get { return _scripts; }
            set { _scripts = value; }
        }

        public Encoding ScriptTextEncoding
        {
            get { return _scriptTextEncoding; }
            set { _scriptTextEncoding = value; }
        }

        /// <summary>
        /// Replaces Scripts with every script found, sorted by FullName; any failure, including a
        /// missing encoding, is rethrown as an Exception with the original as InnerException.
        /// </summary>
        public void LoadAllScripts()
        {
            try
            {
                List<SqlScript> scripts = this.GetScripts();
                // OrderBy uses the default, culture-sensitive string comparison on FullName, so
                // the date-like prefix that starts every FullName decides the order.
                this.Scripts = scripts.OrderBy(script => script.FullName).ToList<SqlScript>();
            }
            catch (Exception exc)
            {
                throw new Exception("Ошибка в контейнере при загрузке скриптов.", exc);
            }
        }

        /// <summary>
        /// Adds to the current Scripts without clearing it each script whose version range admits
        /// dbVersion, then re-sorts the whole list; versionComparer alone defines which version is
        /// lower or higher.
        /// </summary>
        public void LoadScripts(string dbVersion, IComparer<string> versionComparer)
        {
            try
            {
                List<SqlScript> scripts = this.GetScripts();

                foreach (SqlScript script in scripts)
                {
                    // Null and empty bounds both count as absent; a tag of empty braces gives
                    // empty bounds, so such a script applies to every version.
                    string minVer = script.MinDbVersion;
                    string maxVer = script.MaxDbVersion;

                    // загружаем скрипт, если это любая версия БД или версия совпадает 
                    // или если БД между min и max (минимальной и максимальной) версий
                    if (string.IsNullOrEmpty(minVer) && string.IsNullOrEmpty(maxVer))
                    {
                        this.Scripts.Add(script);
                    }
                    else if (!string.IsNullOrEmpty(minVer) && !string.IsNullOrEmpty(maxVer))
                    {
                        // Both bounds are inclusive: with a numeric comparer, dbVersion 1.10 and
                        // range 1.03 to 1.28 passes, as do 1.03 and 1.28 themselves. A
                        // single-number tag such as {1.28} sets min and max equal, so only 1.28
                        // itself matches.
                        if (versionComparer.Compare(dbVersion, minVer) >= 0 &&
                            versionComparer.Compare(dbVersion, maxVer) <= 0)
                            this.Scripts.Add(script);
                    }
                    else if (!string.IsNullOrEmpty(minVer) && string.IsNullOrEmpty(maxVer))
                    {
                        // Reached when the tag has nothing after the underscore, such as {1.03_};
                        // dbVersion must then be at or above the lower bound.
                        if (versionComparer.Compare(dbVersion, minVer) >= 0)
                            this.Scripts.Add(script);
                    }
                    else if (string.IsNullOrEmpty(minVer) && !string.IsNullOrEmpty(maxVer))
                    {
                        // Reached for a tag such as {_1.28}; dbVersion must then be at or below
                        // the upper bound.
                        if (versionComparer.Compare(dbVersion, maxVer) <= 0)
                            this.Scripts.Add(script);
                    }

                }

                this.Scripts = 
                    this.Scripts.OrderBy(script => script.FullName).ToList<SqlScript>();
            }
            catch (Exception exc)
            {
                // The wrapping message includes dbVersion, and the inner exception keeps the
                // original cause.
                throw new Exception(string.Format("Ошибка в контейнере при загрузке скриптов для БД версии {0}.", dbVersion), 
                    exc);
            }
        }

        /// <summary>
        /// Removes the script source: a single file for Assembly and ZipFile, the whole directory
        /// tree for Directory and PartialZip; any other ContainerType value does nothing, and
        /// filesystem errors are wrapped.
        /// </summary>
        public void Delete()
        {
            try
            {
                switch (this.ContainerType)
                {
                    case SqlScriptsContainerType.Assembly:
                    case SqlScriptsContainerType.ZipFile:
                        File.Delete(this.Path);
                        break;
                    case SqlScriptsContainerType.Directory:
                    case SqlScriptsContainerType.PartialZip:
                        // The recursive flag deletes everything under Path, not just the script
                        // files.
                        Directory.Delete(this.Path, true);
                        break;
                }
            }
            catch (Exception exc)
            {
                throw new Exception("Ошибка при удалении исходных текстов скриптов.", exc);
            }
        }

        #region ICloneable Members

        /// <summary>
        /// The copy gets the same name, type, path and the same SqlScript objects in a new list, so
        /// changing a script through either container shows in both; Password is not set and
        /// ScriptTextEncoding returns to the constructor default.
        /// </summary>
        public object Clone()
        {
            SqlScriptsContainer container = 
                new SqlScriptsContainer(this.ContainerName, this.ContainerType, this.Path);

            foreach (SqlScript script in this.Scripts)
            {
                container.Scripts.Add(script);
            }

            return container;
        }

        #endregion

        public override string ToString()
        {
            // Produces text such as ZipFile: "Scripts", Count=3.
            return string.Format(
                "{0}: \"{1}\", Count={2}",
                ContainerType, ContainerName, Scripts.Count);
        }

        /// <summary>
        /// Builds a fresh, unsorted list from the source. A Path that does not exist yields an
        /// empty list, not an error, while unreadable or too-short names throw and are wrapped with
        /// Path in the message.
        /// </summary>
        List<SqlScript> GetScripts()
        {
            // Thrown before the try below, so it reaches the caller without the Path message; the
            // Load methods still wrap it.
            if (ScriptTextEncoding == null)
                throw new Exception("Не указана кодировка текста скриптов.");

            try
            {
                List<SqlScript> scripts = new List<SqlScript>();

                switch (ContainerType)
                {
                    case SqlScriptsContainerType.Assembly:

                        if (File.Exists(Path))
                        {
                            // Reflection-only loading reads the metadata and manifest resources
                            // without running the assembly's code.
                            Assembly assembly =
                                Assembly.ReflectionOnlyLoadFrom(Path);
                            // The prefix is the assembly file name without extension, a dot,
                            // ContainerName and a dot, matched ignoring case; Path "C:\x\Upd.dll"
                            // and ContainerName "Scripts" give "Upd.Scripts.".
                            string scriptsResPref = string.Format("{0}.{1}.",
                                System.IO.Path.GetFileNameWithoutExtension(Path),
                                ContainerName);
                            string[] resNames = assembly.GetManifestResourceNames();
                            List<string> scriptResNames = resNames.
                                Where(name => name.StartsWith(
                                    scriptsResPref,
                                    StringComparison.InvariantCultureIgnoreCase)).ToList();

                            foreach (string scriptResName in scriptResNames)
                            {
                                SqlScript script = new SqlScript();
                                script.Encoding = ScriptTextEncoding;

                                using (StreamReader sr =
                                    new StreamReader(assembly.GetManifestResourceStream(scriptResName), script.Encoding))
                                {
                                    script.Text = sr.ReadToEnd();
                                }

                                // After the prefix, the first 13 characters form the date part,
                                // one separator character is skipped, and the rest becomes Name; a
                                // 25-character remainder gives an 11-character Name. A remainder
                                // shorter than 14 characters makes Substring throw.
                                string clrName =
                                    scriptResName.Substring(scriptsResPref.Length);
                                string clrName2 = clrName.Substring(0, 13);
                                clrName = clrName.Substring(clrName2.Length + 1);
                                // Underscores are removed from the date part before parsing, and
                                // the stripped form also starts FullName; Date stays unset when
                                // parsing fails.
                                clrName2 = clrName2.Replace("_", "");
                                script.Name = clrName;

                                DateTime date;
                                if (DateTime.TryParse(clrName2, out date))
                                    script.Date = date;

                                // Joins date part and Name with a backslash, the same shape the
                                // other sources produce.
                                script.FullName = string.Format("{0}\\{1}", clrName2, clrName);
                                PrepareDbVersion(script);

                                scripts.Add(script);
                            }
                        }

                        break;

                    case SqlScriptsContainerType.Directory:
                        if (Directory.Exists(Path))
                        {
                            // The search is recursive, so .sql files in subfolders are included.
                            string[] fileNames = Directory.GetFiles(
                                Path, "*.sql",
                                SearchOption.AllDirectories);

                            foreach (string fileName in fileNames)
                            {
                                SqlScript script = new SqlScript();
                                script.Encoding = ScriptTextEncoding;

                                using (StreamReader sr = new StreamReader(fileName, script.Encoding))
                                {
                                    script.Text = sr.ReadToEnd();
                                }

                                // FullName is the path relative to Path; its first 10 characters
                                // are read as the date and the rest, minus leading backslashes, as
                                // Name. For Path "D:\s" and file "D:\s\2011.05.17\add.sql",
                                // FullName is "2011.05.17\add.sql", date text "2011.05.17" and
                                // Name "add.sql"; a relative path under 10 characters makes
                                // Substring throw.
                                script.FullName = fileName.Substring(Path.Length).TrimStart('\\');
                                script.Name = script.FullName.Substring(10).TrimStart('\\');
                                string date10 = script.FullName.Substring(0, 10);

                                DateTime date;
                                if (DateTime.TryParse(date10, out date))
                                    script.Date = date;

                                PrepareDbVersion(script);

                                scripts.Add(script);
                            }
                        }
                        break;

                    case SqlScriptsContainerType.PartialZip:

                        if (Directory.Exists(Path))
                        {
                            // Every .zip file under Path, at any depth, is opened, and each file
                            // entry inside becomes a script.
                            string[] fileNames = Directory.GetFiles(
                                Path, "*.zip",
                                SearchOption.AllDirectories);

                            foreach (string fileName in fileNames)
                            {
                                using (ZipInputStream zip = new ZipInputStream(File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.Read)))
                                {
                                    if(!string.IsNullOrEmpty(Password))
                                        zip.Password = this.Password;

                                    ZipEntry entry = zip.GetNextEntry();

                                    while (entry != null)
                                    {
                                        if (entry.IsFile)
                                        {
                                            SqlScript script = new SqlScript();
                                            script.Encoding = ScriptTextEncoding;

                                            // The buffer is sized from zip.Length for the current
                                            // entry; the loop keeps calling Read because one call
                                            // may return fewer bytes than asked, stopping when the
                                            // buffer is full or Read returns 0, and then the whole
                                            // buffer is decoded.
                                            byte[] stream = new byte[zip.Length];
                                            int offset = 0, read;
                                            while (offset < stream.Length && (read = zip.Read(stream, offset, stream.Length - offset)) > 0)
                                                offset += read;
                                            script.Text = script.Encoding.GetString(stream);

                                            // For an archive "20110517_2.zip" directly under Path,
                                            // FullName becomes "2011.05.17", then "_2" because an
                                            // underscore follows the first character, then a
                                            // backslash and the entry name, e.g.
                                            // "2011.05.17_2\add.sql". The suffix is always read
                                            // from character 9 up to the next dot, wherever the
                                            // underscore is; names shorter than 8 characters make
                                            // Substring throw.
                                            string fileName2 = fileName.Substring(Path.Length).TrimStart('\\');
                                            
                                            script.FullName = string.Format("{0}.{1}.{2}",
                                                fileName2.Substring(0, 4),
                                                fileName2.Substring(4, 2),
                                                fileName2.Substring(6, 2));
                                            
                                            if (fileName2.IndexOf('_') > 0)
                                                script.FullName += "_" + fileName2.Substring(9).Split('.')[0];

                                            script.FullName += "\\" + entry.Name;
                                            // Name is the entry name as stored in the archive,
                                            // including any folder part.
                                            script.Name = entry.Name;
                                            // The date text is the dotted date built from the
                                            // archive name above.
                                            string date10 = script.FullName.Substring(0, 10);

                                            DateTime date;
                                            if (DateTime.TryParse(date10, out date))
                                                script.Date = date;

                                            PrepareDbVersion(script);

                                            scripts.Add(script);
                                        }

                                        entry = zip.GetNextEntry();
                                    }

                                }

                            }
                        }
                        break;

                    case SqlScriptsContainerType.ZipFile:

                        if (File.Exists(Path))
                        {
                            // A single archive at Path is read entry by entry, with the same
                            // buffer loop as the PartialZip case.
                            using (ZipInputStream zip = new ZipInputStream(File.Open(Path, FileMode.Open, FileAccess.Read, FileShare.Read)))
                            {
                                if(!string.IsNullOrEmpty(Password))
                                    zip.Password = this.Password;
                                
                                ZipEntry entry = zip.GetNextEntry();

                                while (entry != null)
                                {
                                    if (entry.IsFile)
                                    {
                                        SqlScript script = new SqlScript();
                                        script.Encoding = ScriptTextEncoding;

                                        byte[] stream = new byte[zip.Length];
                                        int offset = 0, read;
                                        while (offset < stream.Length && (read = zip.Read(stream, offset, stream.Length - offset)) > 0)
                                            offset += read;
                                        script.Text = script.Encoding.GetString(stream);

                                        // Zip entry names use forward slashes; converting them
                                        // gives the same shape as the Directory case, so entry
                                        // "2011.05.17/add.sql" yields FullName
                                        // "2011.05.17\add.sql", date text "2011.05.17" and Name
                                        // "add.sql".
                                        script.FullName = entry.Name.Replace("/", "\\");
                                        script.Name = script.FullName.Substring(10).TrimStart('\\');
                                        string date10 = script.FullName.Substring(0, 10);

                                        DateTime date;
                                        if (DateTime.TryParse(date10, out date))
                                            script.Date = date;

                                        PrepareDbVersion(script);

                                        scripts.Add(script);
                                    }

                                    entry = zip.GetNextEntry();
                                }

                            }
                        }
                        break;

                }

                // Returned in the order the source enumerates them; sorting is left to the Load
                // methods.
                return scripts;
            }
            catch (Exception exc)
            {
                throw new Exception(
                    string.Format("Ошибка при чтении скриптов из источника: \"{0}\".", this.Path),
                    exc);
            }
        }

        /// <summary>
        /// A version tag in FullName wins; only when FullName has none is the first line of the
        /// text checked, and only if it starts with one of SqlScript's comment markers. With no tag
        /// in either place, both version properties are left untouched.
        /// </summary>
        void PrepareDbVersion(SqlScript script)
        {
            string minVer;
            string maxVer;

            if (ParseDbVersion(script.FullName, out minVer, out maxVer))
            {
                // кладем версию в скрипт
                script.MinDbVersion = minVer;
                script.MaxDbVersion = maxVer;
            }
            else
            {
                // попробуем найти версию в первой строке скрипта
                using (var reader = new StringReader(script.Text))
                {
                    // ReadLine returns null for empty text, which the null check below handles.
                    string firstLine = reader.ReadLine();

                    if (firstLine != null &&
                        (firstLine.StartsWith(SqlScript.CommentLine) ||
                        firstLine.StartsWith(SqlScript.CommentBlockBegin)))
                    {
                        if (ParseDbVersion(firstLine, out minVer, out maxVer))
                        {
                            // кладем версию в скрипт
                            script.MinDbVersion = minVer;
                            script.MaxDbVersion = maxVer;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ишет номера версий в строке <code>{1.28}</code> или  
        /// <code>{1.03_1.28}</code>
        /// </summary>
        /// <param name="str">Строка, в которой следует искать</param>
        /// <param name="minVer">Номер минимальной версии (может быть null)</param>
        /// <param name="maxVer">Номер максимальной версии (может быть null)</param>
        /// <returns>true, версия найдена; false, версия не найдена</returns>
        bool ParseDbVersion(string str, out string minVer, out string maxVer)
        {
            try
            {
                minVer = maxVer = null;

                // ищем в скрипте номер версии, он должен быть вида
                // {1.28} или {1.03_1.28}
                int startPos = str.IndexOf("{");
                int endPos = str.IndexOf("}");

                // Only the first '{' and the first '}' are used, and the '{' must not be the first
                // character, so "{1.28}" at the very start is rejected while "--{1.28}" is
                // accepted.
                if (startPos > 0 && endPos > 0 && endPos > startPos)
                {
                    // The substring keeps the '{' and stops before '}', and the trims remove the
                    // brace, so "a{1.03_1.28}" gives "1.03_1.28".
                    string version =
                        str.Substring(startPos, endPos - startPos).TrimStart('{').TrimEnd('}');

                    // Two parts become lower and upper bound, one part serves as both, and more
                    // than one underscore makes the parse fail; empty braces yield one empty part,
                    // so both bounds become empty.
                    string[] nums = version.Split('_');

                    if (nums.Length == 2)
                    {
                        minVer = nums[0];
                        maxVer = nums[1];

                        return true;
                    }
                    else if (nums.Length == 1)
                    {
                        minVer = maxVer = nums[0];

                        return true;
                    }
                }

                return false;
            }
            catch (Exception exc)
            {
                // The message carries the string being parsed, and the inner exception keeps the
                // cause.
                throw new Exception(
                    string.Format("Ошибка при разборе строки с версией БД: {0}", str),
                    exc);
            }
        }

    }
}
