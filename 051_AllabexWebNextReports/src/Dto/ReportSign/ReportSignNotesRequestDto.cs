namespace Allabex.WebNext.Reports.Dto.ReportSign;

/// <summary> класс получения описаний записей(файлов) </summary>
public class ReportSignNotesRequestDto
{
    /// <summary> массив записей </summary>
    public List<string[]> records { get; set; }
}
