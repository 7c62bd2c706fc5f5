using Allabex.Core.DomainObjects;

namespace Allabex.WebNext.Reports.Dto.ReportSign;

/// <summary>
/// class обертка журнала ep, который хранит файлы в виде массива, объект report,
/// коллекцию корреспондентов и флаг, на удаление
/// </summary>
public class ReportSignSaveRequestDto
{
    /// <summary> массив файлов </summary>
    public List<Dictionary<string, string>> files { get; set; }

    /// <summary> объект отчета </summary>
    public PrimaryServiceReportArguments data { get; set; }

    /// <summary> корреспонденты добавленные пользователем </summary>
    public string[] corrs { get; set; }

    /// <summary> нужно ли сохранять записи в базу данных? </summary>
    public bool? noDel { get; set; }
}
