using Allabex.Core.DomainObjects;

namespace Allabex.WebNext.Reports.Dto.ReportSign;

/// <summary> Класс, описываящий Dto запроса информации о файле </summary>
public class ReportSignGetFileRequestDto
{
    /// <summary> Информация о файле </summary>
    public ResportSignParam fileInfo { get; set; }
    
    /// <summary> Извлечённый файл? </summary>
    public string fileExtracted { get; set; }
}
