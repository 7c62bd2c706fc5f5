using Allabex.ServiceFias.Data;
using Allabex.ServiceFias.Options;
using NalogFiasService;

namespace Allabex.ServiceFias.Formats;

/// <summary>
/// Base of the registry formats. Each format describes its files and scripts; the database and
/// the paths come from the settings of its FormatType.
/// </summary>
public abstract class DataFormat : IDataFormat
{
    public abstract FiasType FormatType { get; }

    public abstract string FormatName { get; }

    private FormatOptions FormatOptions => ParametersConfig.Options.GetFormatOptions(FormatType);

    public string ConnectionString => FormatOptions.ConnectionString;

    public string FileArchive => FormatOptions.UpdatePaths.FileArchive;

    public string TossedFiles => FormatOptions.UpdatePaths.TossedFiles;

    public LoadMode LoadMode => (LoadMode)FormatOptions.UpdateLoadMode;

    public abstract string DeltaName { get; }

    public abstract string CompleteName { get; }

    public abstract Dictionary<string, StructureFile> GetStructure();

    public abstract string GetUrlCompleteFile(DownloadFileInfo info);

    public abstract string GetUrlDeltaFile(DownloadFileInfo info);

    public abstract string GetFunctions();

    public abstract string GetTriggers();

    public abstract string GetExtentions();

    public abstract List<string> GetQueryAfterUpdate();

    public abstract List<string> GetQueryAfterInsert();
}
