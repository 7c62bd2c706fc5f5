/*
 * Models one update package described by key=value ini text, parses it into typed settings, script
 * entries, database file layouts and version/dependency pairs, and writes the same format back.
 * InitPackage(string) drives parsing: it reads scalar keys and fills TypeVerPairList and
 * DependencePairList. It then reuses FilesSettings as a scratch list for each multi-valued section
 * in turn, calling InitDatabaseFile and InitDescriptionFiles, and finally InitScriptsSettings,
 * which reads whatever FILE lines remain in it. Problems are reported by clearing NoError and
 * overwriting LastError, so only the last message survives. CompareDependence links loaded
 * packages into parent/child chains against a task's database version, and RewriteIni serialises a
 * package with the encodings InitPackage expects.
 */
using System.Text;
using System.Text.RegularExpressions;

namespace Allabex.SetupSrv.DbUpdate.Lib.Objects;

/// <summary>
/// Holds mutable state shared by parsing, dependency resolution and execution; ParentPacks,
/// ChildPacks, DependenceFound and Checked are rebuilt by CompareDependence and CheckParent rather
/// than read from the ini.
/// </summary>
public class UpdatePackage
{
    /// <summary>
    /// Stored in the ini as the integer under packagetype; InitPackage casts the parsed integer
    /// directly, so these numeric values must stay in step with files already written by
    /// RewriteIni.
    /// </summary>
    public enum PackageTypeEnum
    {
        Update   = 0,
        Patch    = 1,
        Addon    = 2,
        Export   = 3,
        /// <summary>
        /// Assigned when the packagetype key is missing or empty; a non-numeric value instead
        /// leaves the constructor default, which is Update.
        /// </summary>
        Unknown  = 4
    }

    /// <summary>
    ///     нужен ли бэкап при применении пакета
    /// </summary>
    public enum BackupNeedEnum
    {
        /// <summary>
        /// RewriteIni writes Disabled as -1, Normal as 0 and Forced as 1, so the ini values differ
        /// from these enum values; InitPackage maps negative to Disabled, zero to Normal, and
        /// positive or unreadable values to Forced.
        /// </summary>
        Disabled  = 0,
        Normal    = 1,
        Forced    = 2
    }

    /// <summary>
    /// Sets the defaults InitPackage relies on when keys are absent: Required, NoError and
    /// Compressed start true, the other flags false, and every list is allocated so callers can add
    /// without null checks. BackupNeed, PackageType and Interval keep their zero values (Disabled,
    /// Update, 0) until parsing sets them.
    /// </summary>
    public UpdatePackage()
    {
        DependenceFound  = false;
        FloatError       = false;
        Checked          = false;
        Reload           = false;
        BackupActive     = false;
        CheckHash        = false;
        WaitUser         = false;
        Required         = true;
        NoError          = true;
        Compressed       = true;
        // Assigned through the property because _scripts has no initializer; DatabaseFiles and
        // DescriptionFiles have getters only, so their backing fields are set directly.
        Scripts         = new List<UpdateScript>();
        _databaseFiles   = new List<DatabaseFile>();
        _descriptionFiles = new List<DescriptionFile>();
        FilesSettings    = new List<string>();
        TypeVerPairList  = new List<TypeVerPair>();
        DependencePairList = new List<TypeVerPair>();
        ParentPacks      = new List<UpdatePackage>();
        ChildPacks       = new List<UpdatePackage>();
    }
    /// <summary>
    ///     идентификатор состовной части пакета
    /// </summary>
    private string _guid;

    /// <summary>
    ///     заголовок пакета обновления
    /// </summary>
    private string _title;

    /// <summary>
    ///     имя файла setupsrv.ini пакета
    /// </summary>
    private string _fileName;

    /// <summary>
    ///     Последняя ошибка обработки пакета файла
    /// </summary>
    private string _lastError;

    /// <summary>
    ///     Билд пакета
    /// </summary>
    private string _build;

    /// <summary>
    ///     Имя базы данных которое необходимо использовать при применении пакета
    /// </summary>
    [NonSerialized]
    private string _newDbName;

    /// <summary>
    ///     Тип СУБД пакета
    /// </summary>
    private string _dbmsType;

    /// <summary>
    ///     Тип СУБД из которого переводим
    /// </summary>
    private string _dbmsTypeFrom;

    /// <summary>
    ///     Комментарий выводимый в списке БД
    /// </summary>
    private string _dbComment;

    /// <summary>
    ///     Короткое описание пакета
    /// </summary>
    private string _shortDesc;

    /// <summary>
    ///     список временных путей до файлов скриптов обновлений
    /// </summary>
    public List<UpdatePackage> ParentPacks;

    /// <summary>
    ///     список временных путей всех дочерних файлов скриптов обновлений
    /// </summary>
    public List<UpdatePackage> ChildPacks;

    /// <summary>
    ///     путь до мигрированных скриптов update
    /// </summary>
    private string _migrationPath;

    /// <summary>
    ///     является ли пакет обновлением корректировкой или расширением своего типа
    /// </summary>
    [NonSerialized]
    private PackageTypeEnum _packageType;

    /// <summary>
    ///     пакет обновления найден
    /// </summary>
    [NonSerialized]
    private bool _dependenceFound;

    /// <summary>
    ///     Был успех при загрузки пакета обновления?
    /// </summary>
    private bool _noError;

    /// <summary>
    ///     Была ошибка не являющаяся критичной?
    /// </summary>
    [NonSerialized]
    private bool _floatError;

    /// <summary>
    ///     Прошел ли пакет проверку целостности базы
    /// </summary>
    [NonSerialized]
    private bool _checked;

    /// <summary>
    ///     Необходимо ли перезагрузить пакет из ini файла
    /// </summary>
    [NonSerialized]
    private bool _reload;

    /// <summary>
    ///     Проводится ли бэкап БД
    /// </summary>
    [NonSerialized]
    private bool _backupActive;

    /// <summary>
    ///     Проверять ли контрольную сумму файлов при обновлении пакетов
    /// </summary>
    [NonSerialized]
    private bool _checkHash;

    /// <summary>
    ///     Необходимо ли делать бэкап
    /// </summary>
    private BackupNeedEnum _backupNeed;

    /// <summary>
    ///     Размер пакета обновления
    /// </summary>
    [NonSerialized]
    private long _packageSize;

    /// <summary>
    ///     Необходимо ли вмешательство пользователя?
    /// </summary>
    [NonSerialized]
    private bool _waitUser;

    /// <summary>
    ///     Сжат ли пакет
    /// </summary>
    [NonSerialized]
    private bool _compressed;

    /// <summary>
    ///     Обязателен ли пакет
    /// </summary>
    private bool _required;

    /// <summary>
    ///     Интервал между успешными запусками
    /// </summary>
    private int _interval;

    /// <summary>
    ///     список описаний скриптов обновлений
    /// </summary>
    private List<UpdateScript> _scripts;

    /// <summary>
    ///     Список DB файлов из setupsrv.ini
    /// </summary>
    private List<DatabaseFile> _databaseFiles;

    /// <summary>
    ///     Список файлов описания
    /// </summary>
    private List<DescriptionFile> _descriptionFiles;

    /// <summary>
    ///     Список нужных версий
    /// </summary>
    private List<string> _filesSettings;

    /// <summary>
    ///     Список типов и версий БД доступных для данного пакета
    /// </summary>
    private List<TypeVerPair> _typeVerPairList;

    /// <summary>
    ///     Список типов и версий БД доступных для данного пакета
    /// </summary>
    private List<TypeVerPair> _dependencePairList;

    /// <summary>
    ///     Вычесленная верся пакета
    /// </summary>
    private string _calcVersion;

    public string Guid
    {
        get => _guid;
        set => _guid = value;
    }

    public string Title
    {
        get => _title;
        set => _title = value;
    }

    public string FileName
    {
        // Either the path passed to the file-based InitPackage, reduced by Utils.GetFileName, or a
        // value built from the load path and the ini name key; RewriteIni and Exists use it as a
        // file path.
        get => _fileName;
        set => _fileName = value;
    }

    public string LastError
    {
        get => _lastError;
        set => _lastError = value;
    }

    public string Build
    {
        get => _build;
        set => _build = value;
    }

    /// <summary>
    /// When non-empty, GetInfo also lists the database file layout.
    /// </summary>
    public string NewDbName
    {
        get => _newDbName;
        set => _newDbName = value;
    }

    public string DbmsType
    {
        get => _dbmsType;
        set => _dbmsType = value;
    }

    public string DbmsTypeFrom
    {
        get => _dbmsTypeFrom;
        set => _dbmsTypeFrom = value;
    }

    public string DbComment
    {
        get => _dbComment;
        set => _dbComment = value;
    }

    public string ShortDesc
    {
        get => _shortDesc;
        set => _shortDesc = value;
    }

    public string MigrationPath
    {
        get => _migrationPath;
        set => _migrationPath = value;
    }

    public PackageTypeEnum PackageType
    {
        get => _packageType;
        set => _packageType = value;
    }

    /// <summary>
    /// Reset and recomputed by CompareDependence on every call; true marks the package as reachable
    /// from the current database version.
    /// </summary>
    public bool DependenceFound
    {
        get => _dependenceFound;
        set => _dependenceFound = value;
    }

    /// <summary>
    /// Set true only by the constructor; parse and dependency failures in this class only ever set
    /// it to false.
    /// </summary>
    public bool NoError
    {
        get => _noError;
        set => _noError = value;
    }

    public bool FloatError
    {
        get => _floatError;
        set => _floatError = value;
    }

    public bool Checked
    {
        get => _checked;
        set => _checked = value;
    }

    public bool Reload
    {
        get => _reload;
        set => _reload = value;
    }

    public bool BackupActive
    {
        get => _backupActive;
        set => _backupActive = value;
    }

    public bool CheckHash
    {
        get => _checkHash;
        set => _checkHash = value;
    }

    public BackupNeedEnum BackupNeed
    {
        get => _backupNeed;
        set => _backupNeed = value;
    }

    public long PackageSize
    {
        get => _packageSize;
        set => _packageSize = value;
    }

    public bool WaitUser
    {
        get => _waitUser;
        set => _waitUser = value;
    }

    public bool Compressed
    {
        get => _compressed;
        set => _compressed = value;
    }

    public bool Required
    {
        get => _required;
        set => _required = value;
    }

    public int Interval
    {
        get => _interval;
        set => _interval = value;
    }
    public List<UpdateScript> Scripts
    {
        get => _scripts;
        set => _scripts = value;
    }

    /// <summary>
    /// Read-only reference: InitDatabaseFile and the default MSSQL layout add to this list, and
    /// nothing here replaces it.
    /// </summary>
    public List<DatabaseFile> DatabaseFiles => _databaseFiles;

    public List<DescriptionFile> DescriptionFiles => _descriptionFiles;

    /// <summary>
    /// Scratch list that InitPackage reassigns for each section; after parsing it holds the FILE
    /// lines.
    /// </summary>
    public List<string> FilesSettings
    {
        get => _filesSettings;
        set => _filesSettings = value;
    }

    public List<TypeVerPair> TypeVerPairList  {
        get => _typeVerPairList;
        set => _typeVerPairList = value;
    }

    public List<TypeVerPair> DependencePairList  {
        get => _dependencePairList;
        set => _dependencePairList = value;
    }

    public string CalcVersion  {
        get => _calcVersion;
        set => _calcVersion = value;
    }

    /// <summary>
    /// Substitutes the caller's complex name for the %COMPLEXNAME% placeholder; a title of "Update
    /// %COMPLEXNAME%" with cName "Main" becomes "Update Main". After InitPackage, Title holds
    /// either the ini text or a fallback text.
    /// </summary>
    public string GetTitle(string cName)
    {
        var result = _title;
        if (result.Contains("%COMPLEXNAME%"))
          result = result.Replace("%COMPLEXNAME%", cName);
        return result;
    }

    /// <summary>
    /// Collects versions listed for the given database type plus those stored under 111, the type
    /// InitPackage assigns to a "*" entry, so wildcard entries match every type. An empty match
    /// yields one empty string instead of an empty array, which CompareVersion skips and
    /// CompareDependence treats as no version. Lists with more than one entry are passed through
    /// Utils.SortListDesc before being returned.
    /// </summary>
    public string[] GetVerByType_TVPair(int type)
    {
        var ver = TypeVerPairList.Where(pair => pair.Type == type || pair.Type == 111).Select(pair => pair.Version).ToList();
        if (!ver.Any())
          ver.Add("");
        if (ver.Count > 1)
          Utils.SortListDesc(ver);
        return ver.ToArray();
    }

    /// <summary>
    /// Same filter as GetVerByType_TVPair, but each entry is the version joined to the build by a
    /// colon when the build is non-empty, e.g. "5.1:200" or plain "5.1"; the list keeps ini order.
    /// </summary>
    public string[] GetVerBuildByType_TVPair(int type)
    {
        var ver = TypeVerPairList.Where(pair => pair.Type == type || pair.Type == 111).Select(pair => pair.Version + (string.IsNullOrEmpty(pair.Build) ? "" : ":" + pair.Build)).ToList();
        if (!ver.Any())
          ver.Add("");
        return ver.ToArray();
    }

    /// <summary>
    ///     Метод для получения типа и версии для сохранения в ini
    /// </summary>
    /// <returns></returns>
    public string GetTvbList()
    {
        // Builds the typeversion value in the form InitPackage parses: entries separated by "|",
        // each written as type;version with ";build" only when a build exists, and type 111
        // written back as "*". Pairs (0,"5.1","200") and (111,"5.2","") give "0;5.1;200|*;5.2".
        var tvbList = "";
        for (var i = 0; i < TypeVerPairList.Count; i++)        {
            var pair = TypeVerPairList[i];
            tvbList += (pair.Type == 111 ? "*;" + pair.Version : pair.Type + ";" + pair.Version) + (string.IsNullOrEmpty(pair.Build) ? "" : ";" + pair.Build);
            if (i < TypeVerPairList.Count - 1)
              tvbList += "|";
        }
        return tvbList;
    }

    /// <summary>
    ///     Метод для получения доступных версий для заданного типа БД
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public string[] GetVerByType_DPair(int type)
    {
        // Versions of dependency entries for the type or the wildcard type; as in the TV variant,
        // an empty result becomes one empty string. Unlike GetVerByType_TVPair, the order is left
        // as parsed.
        var ver = new List<string>();
        ver.AddRange(DependencePairList.Where(pair => pair.Type == type || pair.Type == 111).Select(pair => pair.Version));
        if (!ver.Any())
          ver.Add("");
        return ver.ToArray();
    }

    public string[] GetVerBuildByType_DPair(int type)
    {
        // Dependency entries rendered as version or version:build; CompareDependence joins them
        // with " или " to list the acceptable predecessors in its error message.
        var ver = new List<string>();
        ver.AddRange(DependencePairList.Where(pair => pair.Type == type || pair.Type == 111).Select(pair => pair.Version + (string.IsNullOrEmpty(pair.Build) ? "" : ":" + pair.Build)));
        if (!ver.Any())
          ver.Add("");
        return ver.ToArray();
    }

    /// <summary>
    ///     Метод для получения доступных версий для заданного типа БД
    /// </summary>
    public string[] GetBuildByType_DPair(int type, string ver)
    {
        // Returns only the builds pinned for exactly this version, for this type or the wildcard;
        // entries without a build are left out, so an empty array means the dependency on that
        // version accepts any build. CompareDependence relies on this distinction.
        var build = new List<string>();
        build.AddRange(DependencePairList.Where(pair => ((pair.Type == type) || (pair.Type == 111)) && (pair.Version == ver) && !string.IsNullOrEmpty(pair.Build)).Select(pair => pair.Build));
        return build.ToArray();
    }

    /// <summary>
    ///     Метод для сохранения пакета зависимости
    /// </summary>
    /// <returns></returns>
    public string GetDList()
    {
        // Serialises DependencePairList with the same rules as GetTvbList, so the dependence value
        // written by RewriteIni round-trips through InitPackage: "|" between entries, "*" for type
        // 111, and the build only when present.
        var strDependence = "";
        for (var i = 0; i < DependencePairList.Count; i++)
        {
            strDependence += DependencePairList[i].Type != 111 ? DependencePairList[i].Type + ";" + DependencePairList[i].Version : "*;" + DependencePairList[i].Version;
            strDependence += string.IsNullOrEmpty(DependencePairList[i].Build) ? "" : ";" + DependencePairList[i].Build;
            if (i < DependencePairList.Count - 1)
              strDependence += "|";
        }
        return strDependence;
    }

    /// <summary>
    ///     Метод возвращает, что все файлы, включенные в обновление, присутствуют в текущей папке.
    /// </summary>
    public bool IsAllScriptsPrisence()
    {
        // True when every script file exists under the load path; an empty Scripts list yields
        // true because All is vacuously satisfied.
        return Scripts.All(GetScriptPrisence);
    }

    public static async Task<UpdatePackage> InitPackage(string dataOrFile, bool isFile)
    {
        // Reads up to the file's length with a single ReadAsync call and parses the bytes as ini
        // text, then replaces the parsed FileName with the name derived from the given path. A
        // zero-length file is not parsed, and the blank constructor package is returned. Read
        // failures are caught and recorded on that blank package rather than thrown. With isFile
        // false, dataOrFile is the ini text itself.
        var result = new UpdatePackage();
        if (isFile)
        {
            try
            {
                await using var fPack = new FileStream(dataOrFile, FileMode.Open, FileAccess.Read);
                var data = new byte[fPack.Length];
                if (await fPack.ReadAsync(data, 0, data.Length).ConfigureAwait(false) > 0)
                {
                    // The ini text is decoded as Windows-1251, the same encoding RewriteIni writes.
                    result = InitPackage(Encoding.GetEncoding(1251).GetString(data));
                    result.FileName = Utils.GetFileName(dataOrFile);
                }
            }
            catch (Exception ex)
            {
                result.LastError = "[InitPackage]Ошибка чтения файла " + dataOrFile + ". " + ex.Message;
                result.NoError = false;
            }
        }
        else
            result = InitPackage(dataOrFile);
        return result;
    }

    /// <summary>
    ///     Метод для инициализации составляющих пакета обновления. Файлы описаний
    /// </summary>
    public void InitDescriptionFiles()
    {
        // Turns each DESC line of FilesSettings into a DescriptionFile and appends it; an empty
        // file name or comment clears NoError and sets LastError, but the entry is still added. It
        // only sees desc lines when InitPackage has loaded them into FilesSettings just before the
        // call.
        DescriptionFile descFile = default;
        var setting = new string[0];
        foreach (var s in FilesSettings)
        {
            // Field 0 is the file name and field 1 the comment, matching the "DESC=name;comment;"
            // form RewriteIni writes; the trailing empty field and any further fields are ignored.
            setting = s.Split(';');

            if (setting.Length > 1)
            {
                var comment = setting[1].Trim();
                if (!string.IsNullOrEmpty(comment))
                  descFile.Comment = comment;
                else
                {
                    NoError = false;
                    LastError = "[InitDescriptionFiles] Заголовок(комментарий) файла описания не может быть пустым. Редактируйте setupsrv.ini раздел DESC.";
                }
            }

            if (setting.Length > 0)
            {
                var fileName = setting[0].Trim();
                if (!string.IsNullOrEmpty(fileName))
                  descFile.FileName = fileName;
                else
                {
                    NoError = false;
                    LastError = "[InitDescriptionFiles] Имя файла описания не может быть пустым. Редактируйте setupsrv.ini раздел DESC.";
                }
            }
            DescriptionFiles.Add(descFile);
        }
    }

    /// <summary>
    ///     Метод для инициализации составляющих пакета обновления. Файлы БД
    /// </summary>
    public void InitDatabaseFile(DatabaseFile.DatabaseFileTypeEnum dbType)
    {
        // Parses each line of the current FilesSettings as group;logicalName;postfix;size and
        // appends it tagged with dbType. Fields are optional from the right: size is applied only
        // when it parses as an integer, and a blank postfix or logical name is not assigned. A
        // line whose group is empty with no other field stops the whole loop with an error, so
        // later lines are not read.
        var file = new DatabaseFile();
        foreach (var s in FilesSettings)
        {
            file.DatabaseFileType = dbType;
            var setting = s.Split(';');
            if (setting.Length == 0)
              return;
            // Size is the fourth field and is skipped silently when it is not a whole number, e.g.
            // "10MB".
            if (setting.Length > 3 && int.TryParse(setting[3].Trim(), out var size))
              file.FileSize = size;
            if (setting.Length > 2)
            {
                var stringParam = setting[2].Trim();
                if (!string.IsNullOrEmpty(stringParam))
                  file.Postfix = stringParam;
            }
            if (setting.Length > 1)
            {
                var stringParam = setting[1].Trim();
                if (!string.IsNullOrEmpty(stringParam))
                  file.LogicalName = stringParam;
            }
            // An empty group is an error only when the line has no other field; with more fields a
            // data file falls back to PRIMARY, while log and control files are added without a
            // group. Example: ";data;.mdf" for DbfData gives group PRIMARY, logical name data and
            // postfix .mdf.
            if (setting.Length > 0)
            {
                var stringParam = setting[0].Trim();
                if (!string.IsNullOrEmpty(stringParam))
                  file.FileGroup = stringParam;
                else if (setting.Length == 1)
                {
                    NoError = false;
                    LastError = "[InitDatabaseFile] Есть определение файла БД, но нет описания";
                    return;
                }
                else if (dbType == DatabaseFile.DatabaseFileTypeEnum.DbfData)
                    file.FileGroup = "PRIMARY";
            }
            DatabaseFiles.Add(file);
        }
    }

    /// <summary>
    /// True when at least one parsed script has the CheckScript type.
    /// </summary>
    public bool ContainsCheckScript()    {
        return Scripts.Any(script => script.ScriptType == UpdateScript.ScriptTypes.CheckScript);
    }

    /// <summary>
    ///     Метод для инициализации пакета обновления из строки
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static UpdatePackage InitPackage(string data)
    {
        // Splits the text on "\n" only and hands the line array to Utils.GetSetting and
        // Utils.GetSettings for each key. A missing guid, unreadable dbmsType, empty typeversion
        // and several other problems clear NoError, but parsing continues, so later errors
        // overwrite LastError.
        var result = new UpdatePackage();
        var settings = data.Split('\n');
        result.Guid = Utils.GetSetting("guid", settings);
        if (string.IsNullOrEmpty(result.Guid))
        {
            result.NoError = false;
            result.LastError = "[InitPackage] Невозможно определить уникальный идентификатор пакета";
        }
        var parsingIsSuccessful       = false;
        // An empty packagetype gives Unknown; a numeric value is cast without a range check; a
        // non-numeric one leaves the constructor default of Update.
        var packageTypeStr            = Utils.GetSetting("packagetype", settings);
        if (string.IsNullOrEmpty(packageTypeStr))
          result.PackageType = PackageTypeEnum.Unknown;
        else
        {
            parsingIsSuccessful = int.TryParse(packageTypeStr, out var packageType);
            if (parsingIsSuccessful)
              result.PackageType = (PackageTypeEnum) packageType;
        }
        var packageSizeStr            = Utils.GetSetting("size", settings);
        // A missing size value, or text that is not a number, is read as 0.
        result.PackageSize           = long.TryParse(packageSizeStr, out var packageSize) ? packageSize : 0;
        // Only codes 0, 1 and 2 map to MSSQL, ORACLE and POSTGRE; any other number, or a missing
        // or non-numeric value, is reported as an unknown DBMS. RewriteIni writes the reverse
        // mapping, with -1 for any other name, which reads back as this error.
        parsingIsSuccessful        = int.TryParse(Utils.GetSetting("dbmsType", settings), out var parseIntValue);
        if (parsingIsSuccessful)
        {
            switch (parseIntValue)
            {
                case 0:
                    result.DbmsType = "MSSQL";
                    break;
                case 1:
                    result.DbmsType = "ORACLE";
                    break;
                case 2:
                    result.DbmsType = "POSTGRE";
                    break;
                default:
                    parsingIsSuccessful = false;
                    break;
            }
        }
        if (!parsingIsSuccessful)
        {
            result.NoError = false;
            result.LastError = "[InitPackage] Невозможно определить тип СУБД";
        }
        // The source DBMS uses the same codes but is optional: an unknown or missing value leaves
        // DbmsTypeFrom unset without an error.
        parsingIsSuccessful = int.TryParse(Utils.GetSetting("dbmsTypeFrom", settings), out parseIntValue);
        if (parsingIsSuccessful)
        {
            switch (parseIntValue)
            {
                case 0:
                    result.DbmsTypeFrom = "MSSQL";
                    break;
                case 1:
                    result.DbmsTypeFrom = "ORACLE";
                    break;
                case 2:
                    result.DbmsTypeFrom = "POSTGRE";
                    break;
            }
        }
        // The dependence value is split on "|" into type;version[;build] entries. A "*" type
        // becomes 111 except in Update packages, where it is rejected; other types must parse as
        // integers. Blank entries, entries with fewer than two fields and failed checks are
        // dropped from the local array, and i steps back so the element shifted into slot i is not
        // skipped. Example: "0;5.1;200|*;5.0" in a Patch package yields (0,5.1,200) and
        // (111,5.0,"").
        var dependence        = Regex.Split(Utils.GetSetting("dependence", settings), @"\|");
        for (var i = 0; i < dependence.Length; i++)
        {
            parsingIsSuccessful = false;
            if (!string.IsNullOrEmpty(dependence[i].Trim()))
            {
                var dpVar         = dependence[i].Split(';');
                var type        = -1;
                if (dpVar.Length > 1)
                {
                    if (string.CompareOrdinal(dpVar[0].Trim(), "*") == 0)
            {
              if (result.PackageType != PackageTypeEnum.Update)
              {
                type = 111;
                parsingIsSuccessful = true;
              }
            }
                    else
                      parsingIsSuccessful = int.TryParse(dpVar[0], out type);
                    if (parsingIsSuccessful)
                    {
                        var version   = dpVar[1].Trim();
                        // A missing build is stored as an empty string, not null, so a pair built
                        // with the two-argument TypeVerPair constructor compares equal to it.
                        var build     = "";
                        if (dpVar.Length > 2)
                          build = dpVar[2].Trim();
                        var tvp     = new TypeVerPair
                        {
                            Type    = type,
                            Version = version,
                            Build   = build
                        };
                        result.DependencePairList.Add(tvp);
                    }
                }
            }
            if (!parsingIsSuccessful)
            {
              dependence = dependence.Where((val, idx) => idx != i).ToArray();
              i--;
            }
        }
        // typeversion uses the same entry format and rules as dependence and fills
        // TypeVerPairList, the versions this package provides; unlike dependence, an empty result
        // is an error.
        dependence = Regex.Split(Utils.GetSetting("typeversion", settings), @"\|");
        for (var i = 0; i < dependence.Length; i++)
        {
            parsingIsSuccessful = false;
            if (!string.IsNullOrEmpty(dependence[i].Trim()))
            {
                var dpVar = dependence[i].Split(';');
                var type = -1;
                if (dpVar.Length > 1)
                {
                    if (string.CompareOrdinal(dpVar[0].Trim(), "*") == 0)
                    {
                        if (result.PackageType != PackageTypeEnum.Update)
                        {
                            type = 111;
                            parsingIsSuccessful = true;
                        }
                    }
                    else
                        parsingIsSuccessful = int.TryParse(dpVar[0], out type);
                    if (parsingIsSuccessful)
                    {
                        var version = dpVar[1].Trim();
                        var build = "";
                        if (dpVar.Length > 2)
                            build = dpVar[2].Trim();
                        var tvp = new TypeVerPair
                        {
                            Type = type,
                            Version = version,
                            Build = build
                        };
                        result.TypeVerPairList.Add(tvp);
                    }
                }
            }
            if (!parsingIsSuccessful)
            {
                dependence = dependence.Where((val, idx) => idx != i).ToArray();
                i--;
            }
        }
        if (!result.TypeVerPairList.Any())
        {
            result.NoError = false;
            result.LastError = "[InitPackage] Невозможно определить версию пакета";
        }
        result.Title = Utils.GetSetting("title", settings);
        if (string.IsNullOrEmpty(result.Title))
          result.Title = "Описание заголовка не найдено";
        result.NewDbName   = Utils.GetSetting("dbname", settings);
        result.MigrationPath = Utils.GetSetting("migrationpath", settings);
        // backupneed: a missing or non-numeric value, or any positive number, gives Forced; zero
        // gives Normal; a negative number gives Disabled.
        var backupNeedStr  = Utils.GetSetting("backupneed", settings);
        if (string.IsNullOrEmpty(backupNeedStr))
          result.BackupNeed = BackupNeedEnum.Forced;
        parsingIsSuccessful        = int.TryParse(backupNeedStr, out var backupNeed);
        if ((backupNeed > 0 & parsingIsSuccessful) || !parsingIsSuccessful)
          result.BackupNeed = BackupNeedEnum.Forced;
        else
          result.BackupNeed = backupNeed < 0 ? BackupNeedEnum.Disabled : BackupNeedEnum.Normal;
        // Only an explicit waituser=0 turns WaitUser off; a missing, non-numeric or other value
        // leaves it on.
        var waitUserStr            = Utils.GetSetting("waituser", settings);
        if (string.IsNullOrEmpty(waitUserStr))
          result.WaitUser = true;
        parsingIsSuccessful = int.TryParse(waitUserStr, out var waitUser);
        if ((waitUser == 0) & parsingIsSuccessful)
          result.WaitUser = false;
        else
          result.WaitUser = true;
        // Only checkhash=1 enables hash checking; anything else, including a missing key, disables
        // it.
        var checkHashStr = Utils.GetSetting("checkhash", settings);
        if (string.IsNullOrEmpty(checkHashStr))
          result.CheckHash = false;
        parsingIsSuccessful = int.TryParse(checkHashStr, out var checkHash);
        if ((checkHash == 1) & parsingIsSuccessful)
          result.CheckHash = true;
        else
          result.CheckHash = false;
        // Non-positive or unreadable intervals are stored as 0, which RewriteIni then omits.
        parsingIsSuccessful = int.TryParse(Utils.GetSetting("interval", settings), out var interval);
        if (parsingIsSuccessful && interval > 0)
          result.Interval = interval;
        else
          result.Interval = 0;
        // FileName is still empty on a freshly constructed package, so it is built as the load
        // path plus the ini name key, e.g. packages/<guid>/pack.ini; the file-based overload
        // replaces it afterwards.
        if (string.IsNullOrEmpty(result.FileName))
          result.FileName =
            result.GetLoadPath() + "/" +
            Utils.GetSetting("name", settings);
        if (string.IsNullOrEmpty(result.FileName))
        {
            result.NoError = false;
            result.LastError = "[InitPackage] Невозможно определить имя файла пакета";
        }
        result.Build = Utils.GetSetting("build", settings);
        // FilesSettings is a shared scratch list: each assignment replaces the previous section
        // before the matching Init call reads it, so these pairs must stay in this order, and the
        // FILE lines must be assigned last because InitScriptsSettings reads whatever the list
        // holds.
        result.FilesSettings = Utils.GetSettings("datafile", settings);
        result.InitDatabaseFile(DatabaseFile.DatabaseFileTypeEnum.DbfData);
        result.FilesSettings = Utils.GetSettings("logfile", settings);
        result.InitDatabaseFile(DatabaseFile.DatabaseFileTypeEnum.DbfLog);
        result.FilesSettings = Utils.GetSettings("controlfile", settings);
        result.InitDatabaseFile(DatabaseFile.DatabaseFileTypeEnum.DbfControl);
        // Если файлы не инициализированы то создаем стандартные для MSSQL версии
        if (!result.DependencePairList.Any() && !result.DatabaseFiles.Any() && result.PackageType == PackageTypeEnum.Update)
        {
          // The fallback applies only to Update packages with no dependencies and no DATAFILE,
          // LOGFILE or CONTROLFILE lines; it adds a PRIMARY .mdf data file and a LOG .ldf log file
          // without setting FileSize.
          var databaseFile = new DatabaseFile
          {
            DatabaseFileType = DatabaseFile.DatabaseFileTypeEnum.DbfData,
            FileGroup        = "PRIMARY",
            LogicalName      = "data",
            Postfix          = ".mdf"
          };
          result.DatabaseFiles.Add(databaseFile);
          databaseFile = new DatabaseFile
          {
            DatabaseFileType = DatabaseFile.DatabaseFileTypeEnum.DbfLog,
            FileGroup        = "LOG",
            LogicalName      = "log",
            Postfix          = ".ldf"
          };
          result.DatabaseFiles.Add(databaseFile);
        }
        // Description lines are parsed before FilesSettings is switched to the FILE lines.
        result.FilesSettings = Utils.GetSettings("desc", settings);
        result.InitDescriptionFiles();
        result.FilesSettings = Utils.GetSettings("file", settings);
        result.ShortDesc     = Utils.GetSetting("shortdesc", settings);
        result.DbComment     = Utils.GetSetting("dbcomment", settings);
        // required: only an explicit 0 makes the package optional; missing or non-numeric values
        // keep it required, and RewriteIni writes the key only in the optional case.
        parsingIsSuccessful = int.TryParse(Utils.GetSetting("required", settings), out var requiredStr);
        if (parsingIsSuccessful)
        {
          if (requiredStr != 0)
            result.Required = true;
          else
            result.Required = false;
        }
        else
          result.Required = true;
        result.InitScriptsSettings();

        return result;
    }

    /// <summary>
    ///     Метод для инициализации составляющих пакета обновления. Список файлов скриптов
    /// </summary>
    public void InitScriptsSettings()
    {
        // Builds an UpdateScript from each FILE line in the form type;fileName;title, followed by
        // optional flags, and appends it to Scripts, so a second call adds the entries again. A
        // package with no FILE lines is an error unless its guid is one of three names compared
        // case-insensitively.
        if (FilesSettings.Count > 0)
        {
            foreach (var s in FilesSettings)
            {
                var script  = new UpdateScript();
                // Fields are trimmed and then empty ones removed, so the trailing ";" RewriteIni
                // writes and doubled separators do not count. Example: "1;a.sql;Create
                // tables;skiperrors;" becomes four fields, with skiperrors read as a flag.
                var setting = s.Split(';').Select(email => email.Trim()).ToArray();

                for (var i = 0; i < setting.Length; i++)
                {
                    if (string.IsNullOrEmpty(setting[i]))
                    {
                        setting    = setting.Where((val, idx) => idx != i).ToArray();
                        i--;
                    }
                }
                // Fewer than three fields records an error, yet the empty script is still added
                // below.
                if (setting.Length < 3)
                {
                  LastError = "[InitScriptsSettings] Неверное количество параметров описания файла скрипта.";
                  NoError = false;
                }
                else
                {
                  // Fields after the title are read from last to first and lowercased; one field
                  // can set several things, since the "@" test, the "#" test and the keyword
                  // switch are independent. Condition and SlaveCode therefore end up lowercase,
                  // and when two fields contain "@" the one nearer the title wins because it is
                  // read last.
                  for (var i = setting.Length; i > 3; i--)
                  {
                      var value = setting[i - 1].Trim().ToLower();
                      if (value.Contains("@"))
                        script.Condition = value;
                      if (value.StartsWith("#"))
                        script.SlaveCode = value.Substring(1, value.Length - 1);
                      switch (value.ToLower())
                      {
                          case "fullexec":
                              script.FullExec = true;
                              break;
                          case "skiperrors":
                              script.SkipErrors = true;
                              break;
                          case "utf8":
                              script.Utf8 = true;
                              break;
                      }
                  }
                  // A non-numeric type ends the whole method: this script is not added, and any
                  // FILE lines after it are left unparsed. A numeric type is cast without a range
                  // check.
                  if (int.TryParse(setting[0], out var scriptType))
                    script.ScriptType = (UpdateScript.ScriptTypes) scriptType;
                  else
                  {
                      script.ScriptType = UpdateScript.ScriptTypes.UnknownScript;
                      LastError = "[InitScriptsSettings] Скрипт неизвестного типа " + FileName;
                      NoError = false;
                      return;
                  }
                  script.FileName = setting[1];
                  script.Title = setting[2];
                }
                Scripts.Add(script);
                // For Patch packages, GetScriptHash is called at parse time when the script file
                // is already present in the load path.
                if (PackageType == PackageTypeEnum.Patch)
                    if (File.Exists(GetLoadPath() + "/" + script.FileName))
                        GetScriptHash(script);
            }
        }
        else if (!(Guid.ToLower() == "xpksmssql" || Guid.ToLower() == "xpksoracle" || Guid.ToLower() == "xpkspostgre"))
        {
            LastError = $"[InitScriptsSettings] Нет описания файлов скриптов в пакете {FileName}";
            NoError = false;
        }
    }

    /// <summary>
    ///     Метод для сравнения версий
    /// </summary>
    /// <param name="dbType"></param>
    /// <param name="inVersion"></param>
    /// <param name="inBuild"></param>
    /// <returns>Возвращает 1 если пакет новее, 0 если текущий п, -1 если пакет старее</returns>
    public int CompareVersion(int dbType, string inVersion, string inBuild)
    {
        // Checks the package's versions for dbType, wildcard entries included, against the given
        // version and build. A "*" version, or any version that Utils.CompareVersions ranks
        // positive against inVersion, returns 1 at once. For an equal version the build
        // comparison, computed once up front, decides: positive returns 1, zero records a tie. The
        // result is 0 only if a tie was seen and nothing ranked higher; otherwise it is -1,
        // including when the package has no versions for the type.
        var sameAsMask       = false;
        var verList          = GetVerByType_TVPair(dbType);
        var res              = Utils.CompareNumericStrings(Build, inBuild);
        foreach (var ver in verList)
            if (!string.IsNullOrEmpty(ver))
            {
                if (ver == "*") return 1;
                var res2 = Utils.CompareVersions(ver, inVersion);
                if (res2 > 0)
                    return 1;
                if (res2 == 0) // Если старше то не проверяем
                {
                    if (res > 0) return 1;
                    if (res == 0) sameAsMask = true;
                }
            }
        if (sameAsMask) return 0;
        return -1;
    }

    /// <summary>
    ///     Метод перезаписывает ini файл обновления
    /// </summary>
    /// <returns></returns>
    public bool RewriteIni()
    {
        // Writes the package back as CRLF-separated key=value lines in Windows-1251, overwriting
        // the file at FileName. checkhash, interval, required and waituser are written only when
        // they differ from InitPackage's defaults, and empty shortdesc, dbcomment and
        // migrationpath are skipped. Any exception is caught and turned into LastError with a
        // false result.
        var result = true;
        try
        {
          var fOut = new FileStream(FileName, FileMode.Create);
          var str  = "guid=" + Guid;
          str += "\r\ntitle=" + Title;
          switch (BackupNeed)
          {
            case BackupNeedEnum.Disabled:
              str += "\r\nbackupneed=-1";
              break;
            case BackupNeedEnum.Forced:
              str += "\r\nbackupneed=1";
              break;
            case BackupNeedEnum.Normal:
              str += "\r\nbackupneed=0";
              break;
          }
          str += "\r\ndbname=" + NewDbName;
          str += "\r\nbuild=" + Build;
          // packagetype is written as the enum's integer value, which is what InitPackage accepts.
          str += "\r\npackagetype=" + ((int) PackageType).ToString();
          if (CheckHash)
            str += "\r\ncheckhash=1";
          if (Interval > 0)
            str += "\r\ninterval=" + Interval.ToString();
          str += "\r\ndbmstype=";
          // Maps the DBMS names back to the codes InitPackage understands; any other name,
          // including null, is written as -1, which InitPackage reports as an unknown DBMS on
          // reload.
          str += DbmsType == "MSSQL" ? "0" : DbmsType == "ORACLE" ? "1" : DbmsType == "POSTGRE" ? "2" : "-1";
          str += "\r\ndbmstypefrom=";
          str += DbmsTypeFrom == "MSSQL" ? "0" : DbmsTypeFrom == "ORACLE" ? "1" : DbmsTypeFrom == "POSTGRE" ? "2" : "-1";
          str += "\r\ntypeversion=" + GetTvbList();
          str += "\r\ndependence=" + GetDList();
          if (!string.IsNullOrEmpty(ShortDesc))
            str += "\r\nshortdesc=" + ShortDesc;
          if (!string.IsNullOrEmpty(DbComment))
            str += "\r\ndbcomment=" + DbComment;
          if (!string.IsNullOrEmpty(MigrationPath))
            str += "\r\nmigrationpath=" + MigrationPath;
          if (!Required) //по умолчанию обязательный
            str += "\r\nrequired=0";
          if (!WaitUser)
            str += "\r\nwaituser=0";
          foreach (var script  in Scripts)
          {
            // Each script line ends with ";" after the title and after every flag;
            // InitScriptsSettings discards the resulting empty fields. Condition is written as
            // stored, and SlaveCode gets its "#" prefix back.
            str += "\r\nFILE=" + ((int) script.ScriptType) + ";" + script.FileName + ";" + script.Title + ";";
            if (script.SkipErrors)
              str += "skiperrors;";
            if (script.FullExec)
              str += "fullexec;";
            if (!string.IsNullOrEmpty(script.Condition))
              str += script.Condition + ";";
            if (script.Utf8)
              str += "utf8;";
            if (!string.IsNullOrEmpty(script.SlaveCode))
              str += "#" + script.SlaveCode + ";";
          }
          foreach (var db in DatabaseFiles)
          {
            switch (db.DatabaseFileType)
            {
              case DatabaseFile.DatabaseFileTypeEnum.DbfData:
                str += "\r\nDATAFILE=";
                break;
              case DatabaseFile.DatabaseFileTypeEnum.DbfLog:
                str += "\r\nLOGFILE=";
                break;
              case DatabaseFile.DatabaseFileTypeEnum.DbfControl:
                str += "\r\nCONTROLFILE=";
                break;
              default:
                str += "\r\nUNKNOWNFILE=";
                break;
            }
            // Database files are written in the group;logical;postfix;size order that
            // InitDatabaseFile reads, with size always present.
            str += db.FileGroup + ";" + db.LogicalName + ";" + db.Postfix + ";" + db.FileSize.ToString();
          }
          // Description lines also end with ";"; InitDescriptionFiles reads only the first two
          // fields.
          str = DescriptionFiles.Aggregate(str, (current, descFile) => current + "\r\nDESC=" + descFile.FileName + ";" + descFile.Comment + ";");
          var sContent = Encoding.GetEncoding(1251).GetBytes(str);
          fOut.Write(sContent, 0, sContent.Length);
          fOut.Close();
        }
        catch (Exception ex)
        {
          LastError = string.Format("[RewriteIni] Ошибка перезаписи файла {0}. {1}", FileName, ex.Message);
          result    = false;
        }
        return result;
    }

    public string GetScriptHash(UpdateScript script)
    {
        string hash;
        // Hashes the script file under the load path with Utils.GetHashSha1 and stores the hash on
        // the script. On failure the out value goes into LastError and the script keeps whatever
        // hash it had, so the returned value is the script's stored hash in both cases.
        if (Utils.GetHashSha1(GetLoadPath() + "/" + script.FileName, out hash))
            script.ScriptHash = hash;
        else
            LastError         = "[getScriptHash] " + string.Format(hash);
        return script.ScriptHash;
    }

    /// <summary>
    ///     Метод выводит всю информацию по пакету
    /// </summary>
    /// <returns></returns>
    public string[] GetInfo(string complexName)
    {
        // Builds a human-readable dump: header lines, the package type, and version and dependency
        // strings in ini format. The database file layout is added only when a new database name
        // is set, followed by description files and each script's own GetInfo lines. Export and
        // Unknown both fall to the default label.
        var cTitle = GetTitle(complexName);
        var infoP = new List<string>
        {
            "Идентификатор:\t" + Guid,
            "Заголовок:\t" + cTitle,
            "Имя файла:\t" + FileName,
            "Сборка:\t" + Build,
            "Тип СУБД:\t" + DbmsType
        };
        var packTypeStr = "Тип пакета:\t";
        switch (PackageType)
        {
            case PackageTypeEnum.Update:
                packTypeStr += "обновление";
                break;
            case PackageTypeEnum.Addon:
                packTypeStr += "дополнение";
                break;
            case PackageTypeEnum.Patch:
                packTypeStr += "патч";
                break;
            default:
                packTypeStr += "неизвестно";
                break;
        }
        infoP.Add(packTypeStr);
        infoP.Add("Версия (тип;версия;билд):\t" + GetTvbList());
        infoP.Add("Зависимости (тип;версия):\t" + GetDList());
        if (!string.IsNullOrEmpty(NewDbName))
        {
          infoP.Add("Имя новой базы:\t" + NewDbName);
          foreach (var dbfType in DatabaseFiles)
          {
            var typeName = "";
            switch (dbfType.DatabaseFileType)
            {
              case DatabaseFile.DatabaseFileTypeEnum.DbfControl:
                typeName = "контрольный файл";
                break;
              case DatabaseFile.DatabaseFileTypeEnum.DbfData:
                typeName = "файл данных";
                break;
              case DatabaseFile.DatabaseFileTypeEnum.DbfLog:
                typeName = "лог файл";
                break;
              default:
                typeName = "неизвестный тип";
                break;
            }
            infoP.Add($"Файл БД: Тип файла - {typeName}; Логическое имя - {dbfType.LogicalName}; Группа - {dbfType.FileGroup}; Постфикс - {dbfType.Postfix}; Размер - {dbfType.FileSize}; Полный путь - {dbfType.FullFileName}");
          }
        }
        infoP.Add("Файлы описаний:\t");
        infoP.AddRange(DescriptionFiles.Select(descFile => "\tИмя файла: " + descFile.FileName + "; Комментарий: " + descFile.Comment));
        infoP.Add("Скрипты: ");
        foreach (var script in Scripts)
          infoP.AddRange(script.GetInfo());
        return infoP.ToArray();
    }

    public string GetDatabaseFilesInfo()
    {
        // Returns an empty string when there are no database files or the first one has no full
        // path; the first file's FullFileName is taken as the sign that paths were set. Otherwise
        // each distinct directory is listed once, followed by ";", so two files in the same folder
        // produce one entry.
        var result = "";
        var paths    = new List<string>();
        if (!DatabaseFiles.Any())
          return result;
        if (string.IsNullOrEmpty(DatabaseFiles.First().FullFileName))
          return result;
        result = "Изменены пользователем: ";
        foreach (var dbf in DatabaseFiles)
        {
            var path = Utils.GetFilePath(dbf.FullFileName);
            if (!paths.Contains(path))
            {
                paths.Add(path);
                result += path + ";";
            }
        }
        return result;
    }
    /// <summary>
    ///     Метод проверяет наличие файла обновления
    /// </summary>
    /// <returns></returns>
    public bool Exists()
    {
        // Checks FileName as given, resolved against the process working directory when it is
        // relative.
        return File.Exists(FileName);
    }
    /// <summary>
    ///     Метод для сверки наличия байтов с файлом фалом и его хэша если установлена проверка
    /// </summary>
    /// <param name="script"></param>
    /// <returns></returns>
    public bool GetScriptPrisence(UpdateScript script)
    {
        // Only checks that the file exists; no size or hash comparison is made here.
        return File.Exists(GetLoadPath() + "/" + script.FileName);
    }
    /// <summary>
    ///     Метод получения пути для загрузки пакета
    /// </summary>
    /// <returns></returns>
    public string GetLoadPath()
    {
        // Relative path packages/<guid>; every script, hash and size lookup builds its path from
        // this, so results depend on Guid and on the current working directory.
        return "packages" + '/' + Guid;
    }
    /// <summary>
    ///     Метод вычисляет текущий процент пакета обновления
    /// </summary>
    /// <param name="script"></param>
    /// <returns></returns>
    public int GetCurPercent(UpdateScript script)
    {
        // Counts only MetaScript and DataScript entries; the result is the share of counted
        // scripts that come before the given one, found with ==. Example: Meta, Check, Data, Meta,
        // with the Data entry passed in, gives 1 counted before it out of 3, so 1*100/3 = 33. A
        // script not in the list, or the first counted one, gives 0.
        var overal      = 0;
        var cScript = 0;
        for (var i = 0; i < Scripts.Count; i++)
        {
            if (Scripts[i].ScriptType == UpdateScript.ScriptTypes.MetaScript ||
                Scripts[i].ScriptType == UpdateScript.ScriptTypes.DataScript)
            {
                if (script == Scripts[i])
                  cScript = overal;
                overal++;
            }
        }
        if (overal > 0)
          return (int) (cScript * 100 / overal);
        return 0;
    }
    /// <summary>
    ///     Метод создания пути для загрузки пакета обновления
    /// </summary>
    public bool CreatePackPath()
    {
        // Creates packages/<guid> together with any missing parent directories; an existing
        // directory is not an error. Failures are turned into LastError and a false result.
        var pPath = GetLoadPath();
        try{ Directory.CreateDirectory(pPath); }
        catch (Exception ex)
        {
            LastError = string.Format("[createPackPath] Невозможно создать путь {0}. {1}", pPath, ex.Message);
            return false;
        }
        return true;
    }
    /// <summary>
    ///     Создание автоматического набора скриптов при переходе с mssql на postgresql
    /// </summary>
    public void CreateMigrationScriptsForPostgre()
    {
        // Replaces Scripts with a fixed list of nine entries for moving to PostgreSQL: schema and
        // roles, functions, tables, the single DataScript load, then sequences, primary keys,
        // indexes, foreign keys and bytea correction. All nine are MetaScript or DataScript, so
        // GetCurPercent counts every one, and the files are looked up under the load path like any
        // other scripts.
        var scriptsList = new List<UpdateScript>();
        var script = new UpdateScript
        {
          ScriptType = UpdateScript.ScriptTypes.MetaScript,
          FileName   = "_CreateScheme.fc",
          Title      = "Создание необходимых ролей и схем"
        };
        scriptsList.Add(script);
        script = new UpdateScript{
          ScriptType = UpdateScript.ScriptTypes.MetaScript,
          FileName   = "_CreateProc.fc",
          Title      = "Создание необходимого набора функций"
        };
        scriptsList.Add(script);
    script = new UpdateScript
        {
          ScriptType = UpdateScript.ScriptTypes.MetaScript,
          FileName   = "_CreateTable.fc",
          Title      = "Создание прикладных таблиц"
        };
        scriptsList.Add(script);
        script = new UpdateScript
        {
          ScriptType = UpdateScript.ScriptTypes.DataScript,
          FileName   = "data.fc",
          Title      = "Загрузка данных в таблицы"
        };
        scriptsList.Add(script);
        script = new UpdateScript
        {
          ScriptType = UpdateScript.ScriptTypes.MetaScript,
          FileName   = "_CreateSEQ_TR.fc",
          Title      = "Корректировка последовательностей полей"
        };
        scriptsList.Add(script);
        script = new UpdateScript
        {
          ScriptType = UpdateScript.ScriptTypes.MetaScript,
          FileName   = "_CreatePK.fc",
          Title      = "Создание Primary Key"
        };
        scriptsList.Add(script);
        script = new UpdateScript
        {
          ScriptType = UpdateScript.ScriptTypes.MetaScript,
          FileName   = "_CreateINDEX.fc",
          Title      = "Создание индексов"
        };
        scriptsList.Add(script);
        script = new UpdateScript
        {
          ScriptType = UpdateScript.ScriptTypes.MetaScript,
          FileName   = "_CreateFK.fc",
          Title      = "Создание Foregn Key"
        };
        scriptsList.Add(script);
        script = new UpdateScript
        {
          ScriptType = UpdateScript.ScriptTypes.MetaScript,
          FileName   = "_CorrectBytea.fc",
          Title      = "Корректировка таблиц с полями bytea"
        };
        scriptsList.Add(script);
        Scripts = scriptsList;
    }

    /// <summary>
    /// Метод рассчитывает объем для пакета
    /// </summary>
    /// <returns></returns>
    public long GetSize()
    {
        // Sums the sizes of the script files present under the load path; as soon as one is
        // missing, the partial sum is discarded and the PackageSize read from the ini size key is
        // returned instead. An empty Scripts list gives 0.
        var result = 0L;
        foreach (var script in Scripts)
        {
          if (GetScriptPrisence(script))
          {
            var fInfo = new FileInfo(GetLoadPath() + '/' + script.FileName);
            result += fInfo.Length;
          }
          else
          {
            result = PackageSize;
            break;
          }
        }
        return result;
    }

    public void CheckParent()
    {
        // Marks every ancestor reachable through ParentPacks as Checked, recursing depth-first;
        // the package itself is not marked.
        foreach (var parentPack in ParentPacks)
        {
            parentPack.Checked = true;
            parentPack.CheckParent();
        }
    }

    /// <summary>
    ///     Метод выявляет зависимости между пакетами обновления
    /// </summary>
    public static void CompareDependence(UpdatePackage[] packs, UpdateTask updateTask, bool presenceIgnore = true)
    {
        // Resolves which packages can be applied to the task's database and links them into a
        // tree. In install mode the database is treated as having no version and build 0000, so
        // only packages without dependencies become roots. Otherwise a package is a root when it
        // has no dependencies or lists the current version, for the task's type or the wildcard,
        // either without a build or with exactly the current build; List.Contains uses the
        // struct's Equals, so the build must match exactly.
        var cDbVer   = updateTask.DbVersion;
        var cDbBuild = updateTask.DbBuild;
        if (updateTask.Operation == UpdateTask.TaskOperationEnum.InstallMode)
        {
          cDbVer = "";
          cDbBuild = "0000";
        }
        //Иерархия установки по зависимости
        foreach (var pack in packs)
        {
          // Link state is cleared for every package first, so results from an earlier call do not
          // carry into this one.
          pack.DependenceFound = false;
          pack.ChildPacks.Clear();
          pack.ParentPacks.Clear();
          // если список зависимпстей пустой считаем что пакет первый
          if (pack.DependencePairList.Count == 0 || (!string.IsNullOrEmpty(cDbVer) && (pack.DependencePairList.Contains(new TypeVerPair(111, cDbVer)) || pack.DependencePairList.Contains(new TypeVerPair(111, cDbVer, cDbBuild)) ||
                pack.DependencePairList.Contains(new TypeVerPair(updateTask.DbType, cDbVer)) || pack.DependencePairList.Contains(new TypeVerPair(updateTask.DbType, cDbVer, cDbBuild)))))
              pack.DependenceFound = true;
        }
        // Repeating the scan once per package lets resolution walk chains: each pass can attach
        // packages whose parent was found only in an earlier pass, and a chain of n packages needs
        // at most n passes.
        for (var i = 0; i < packs.Length; i++)
        {
          foreach (var pack1 in packs)
          {
            if (pack1.DependenceFound || !pack1.NoError)
              continue;
            // With presenceIgnore false, a package missing any script file can be neither child
            // nor parent.
            if (!presenceIgnore)
              if (!pack1.IsAllScriptsPrisence())
                continue;
            foreach (var pack2 in packs)
            {
              if (pack2.DependenceFound && pack2.NoError)
              {
                if (presenceIgnore || pack2.IsAllScriptsPrisence())
                {
                  var v2S = pack2.GetVerByType_TVPair(updateTask.DbType);
                  foreach (var version2 in v2S)
                  {
                    // pack1 depends on pack2 when pack1 names one of pack2's versions and pins no
                    // build for it, or when the builds pinned for that version include pack2's
                    // build. Example: pack2 provides 5.1 build 200; the dependency 0;5.1 matches
                    // any build, while 0;5.1;199 does not match.
                    var bValues = pack1.GetBuildByType_DPair(updateTask.DbType, version2);
                    if ((!string.IsNullOrEmpty(version2) && pack1.GetVerByType_DPair(updateTask.DbType).Contains(version2) && !bValues.Any()) ||
                        (bValues.Any() && bValues.Contains(pack2.Build)))
                    {
                      // обновить версию пакета
                      pack1.DependenceFound = true;
                      // A parent without dependencies of its own replaces all parents collected so
                      // far and stops the scan of its versions; other parents are added alongside
                      // existing ones, so a package can end up with several.
                      if (!pack2.DependencePairList.Any())
                      {
                        foreach (var parentPack in pack1.ParentPacks)
                              parentPack.ChildPacks.Remove(pack1);
                        pack1.ParentPacks.Clear();
                      }
                      pack1.ParentPacks.Add(pack2);
                      pack2.ChildPacks.Add(pack1);
                      if (!pack2.DependencePairList.Any())
                        break;
                    }
                  }
                }
              }
            }
          }
        }

        // Final pass: packages that failed to load get their file name prefixed to the message.
        // Outside download mode, an unresolved Update package is marked failed with its own
        // version and the acceptable predecessors; Patch, Addon and other types may stay
        // unresolved without an error.
        foreach (var pack in packs)
        {
            if (!pack.NoError|| pack.FloatError)
                pack.LastError = "Файл " + pack.FileName + " загружен с ошибками: " + pack.LastError;
            else
            {
                if (updateTask.Operation != UpdateTask.TaskOperationEnum.DownloadMode)
                {
                    if (pack.PackageType == PackageTypeEnum.Update)
                    {
                        if (!pack.DependenceFound)
                        {
                            pack.NoError = false;
                            // First() always has an element to return because GetVerByType_TVPair
                            // never returns an empty array.
                            pack.LastError = $"Пакет предыдущей версии не найден или загружен с ошибками. Текущая версия {pack.GetVerByType_TVPair(updateTask.DbType).First()}:{pack.Build}, необходима {string.Join(" или ", pack.GetVerBuildByType_DPair(updateTask.DbType))}";
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Отключить скрипты из разных пакетов с одинаковым именем
    /// </summary>
    /// <param name="name"></param>
    /// <param name="executePackList"></param>
    public static void DisableScripts(string name, IEnumerable<UpdatePackage> executePackList)
    {
    // Disables every script in every given package whose FileName equals name under an ordinal,
    // case-sensitive comparison, so a script file shared by several packages is turned off
    // everywhere.
    foreach (var pack in executePackList)
        {
            foreach (var script in pack.Scripts)
            {
                if (script.FileName == name)
                {
                    script.Enabled = false;
                }
            }
        }
    }

    /// <summary>
    ///     Пара тип - версия
    /// </summary>
    public struct TypeVerPair
    {
      /// <summary>
      /// Type holds the numeric DBMS code, or 111 for a "*" entry; Build is an empty string when
      /// the ini gave none.
      /// </summary>
      public int Type;
      public string Version;
      public string Build;

      /// <summary>
      /// build defaults to an empty string, so a two-argument pair equals a parsed entry that had
      /// no build.
      /// </summary>
      public TypeVerPair(int type, string version, string build = "")
      {
          Type = type;
          Version = version;
          Build = build;
      }

      private bool Equals(TypeVerPair other)
      {
          // Exact equality on all three fields; List.Contains and other default-comparer lookups
          // reach it through Equals(object), because the struct does not implement
          // IEquatable<TypeVerPair>.
          return Type == other.Type && Version == other.Version && Build == other.Build;
      }

      public override bool Equals(object? obj)
      {
          return obj is TypeVerPair pair && Equals(pair);
      }

      public override int GetHashCode()
      {
          // Combines the fields with the multiply-by-397 and XOR pattern over the same three
          // fields Equals compares, so equal pairs hash alike.
          return ((Type * 397 ^ (Version != null ? Version.GetHashCode() : 0)) * 397) ^ (Build != null ? Build.GetHashCode() : 0);
      }

      public static bool operator ==(TypeVerPair td1, TypeVerPair td2)
      {
          // Unlike Equals, the == operator matches type and version exactly but accepts any two
          // builds for which Utils.CompareNumericStrings(td1.Build, td2.Build) is not positive, so
          // == and Equals can give different answers for the same two values.
          return td2.Type == td1.Type && td2.Version == td1.Version && Utils.CompareNumericStrings(td1.Build, td2.Build) <= 0;
      }

      public static bool operator !=(TypeVerPair td1, TypeVerPair td2)
      {
          // Defined as the negation of ==, so it inherits the build comparison rather than the
          // exact match of Equals.
          return (td1 == td2) == false;
      }
  }
}
