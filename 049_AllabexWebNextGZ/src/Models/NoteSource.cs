using System.ComponentModel;

namespace Allabex.WebNext.GZ.Models;

/// <summary>
/// Источник для имени записи
/// </summary>
public enum NoteSource
{
    /// <summary>
    /// Не указано или требудещееся значение не отриден
    /// </summary>
    Default = 0,
	
    /// <summary>
    /// Из имени типа файла
    /// </summary>
	[Description("Из имени типа файла")]
    FileTypeName = 1,

	/// <summary>
    /// Из имени файла
    /// </summary>
	[Description("Из имени файла")]
    FileName = 2
}
