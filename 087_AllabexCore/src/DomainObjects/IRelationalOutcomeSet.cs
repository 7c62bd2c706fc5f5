using System.Collections.Generic;
using System.Data;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// An outcome object of the document exchange: its data set, the protocol run over it, the
    /// dictionaries it needs and the objects it holds.
    /// </summary>
    public interface IRelationalOutcomeSet
    {
        /// <summary>Список выходных объектов</summary>
        List<IRelationalOutcomeSet> List { get; set; }

        /// <summary>Код выходного объекта</summary>
        string ID { get; set; }

        /// <summary>Код протокола, который следует выполнить над данным объектом</summary>
        string ProtocolID { get; set; }

        /// <summary>Содержимое объекта</summary>
        DataSet Data { get; set; }

        bool IsIncomplete { get; set; }

        /// <summary>Числовой идентификатор объекта</summary>
        int IntId { get; set; }

        /// <summary>Параметры</summary>
        Dictionary<string, object> Property { get; set; }

        /// <summary>Имя таблицы с данными для создания структуры справочника</summary>
        string DictInitTableName { get; set; }

        /// <summary>Протокол выполнения протокола события над данным объектом</summary>
        DataSet Protocol { get; set; }

        /// <summary>Справочники, необходимые для этого документа</summary>
        List<DataTable> Dictionaries { get; set; }

        bool IsArchive { get; set; }

        /// <summary>Тип выгрузки</summary>
        string ExportType { get; set; }

        /// <summary>Информация для отчета</summary>
        DataTable ExportInfo { get; set; }

        IRelationalOutcomeSet Copy();

        IRelationalOutcomeSet Clone();
    }
}
