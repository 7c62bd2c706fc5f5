using Allabex.ServiceFias.Data;
using NalogFiasService;
using System.Collections.Generic;

namespace Allabex.ServiceFias
{
    /// <summary>
    /// Интерфейс который обязан реализовать каждый формат данных
    /// </summary>
    public interface IDataFormat
    {
        /// <summary>
        /// Selects the data source and the data provider used for this format.
        /// </summary>
        FiasType FormatType { get; }
   
        /// <summary>
        /// Наименование данных
        /// </summary>
        string FormatName { get; }

        /// <summary>
        /// Строка соединения с БД
        /// </summary>
        string ConnectionString { get; }

        /// <summary>
        /// База данных поддерживает размещение файлов на сервере
        /// </summary>
        string FileArchive { get; }

        /// <summary>
        /// Declared alongside FileArchive; the shown code gives no more about this value.
        /// </summary>
        string TossedFiles { get; }

        LoadMode LoadMode { get; }

        #region Выбор типа обновления через наличие строки в метаданных

        /// <summary>
        /// Наименование дельта
        /// </summary>
        string DeltaName { get; }
        /// <summary>
        /// Наименование полной выгрузки
        /// </summary>
        string CompleteName { get; }
        #endregion

        #region Выбор типа обновления через наличие файла в БД

        /// <summary>
        /// Получение структуры файлов из ФИАС
        /// </summary>
        Dictionary<string, StructureFile> GetStructure();
        
        /// <summary>
        /// Builds the download address of a full archive from the file info.
        /// </summary>
        string GetUrlCompleteFile(DownloadFileInfo info);

        /// <summary>
        /// Builds the download address of a delta archive from the file info.
        /// </summary>
        string GetUrlDeltaFile(DownloadFileInfo info);

        string GetFunctions();

        string GetTriggers();

        string GetExtentions();

        List<string> GetQueryAfterUpdate();

        /// <summary>
        /// Returns several queries, as GetQueryAfterUpdate does, while the other hooks each return a single script.
        /// </summary>
        List<string> GetQueryAfterInsert();

        #endregion
    }
}
