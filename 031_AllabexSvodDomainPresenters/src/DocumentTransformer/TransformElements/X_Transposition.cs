/*
 * Converts a document's data set between two shapes, driven by a transform template. On import,
 * every ТБ_ block table is folded into one ROWS table of row headers linked to GROUP, plus a CELLS
 * table with one row per filled data column. Afterwards the block tables lose their constraints
 * and child relations and are removed. On export, ROWS and its child cells are split back into
 * ТБ_NN tables. Process is the entry point: it acts only when the direction passed in equals the
 * one read from the template's direction attribute, then casts the document to SvodEODDocument and
 * dispatches. Columns the XSD marks IsData="false" stay on ROWS instead of becoming cells.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.EOD;
using Allabex.Core.EOD.DomainObjects;
using Allabex.Core.EOD.Models;
using Allabex.Core.EOD.Models.DocumentTransformer.TransformTemplate;
using Allabex.Core.EOD.Models.DocumentTransformer.TransformTemplate.Elements;
using Allabex.Core.Utils;
using Allabex.Svod.DomainObjects.EOD;

namespace Allabex.Svod.DomainPresenters.DocumentTransformer.TransformElements
{
    /// <summary>
    /// Элемент соединения таблицы и групп в одну таблицу ROWS для импорта и разделения для экспорта
    /// </summary>
    [NameSpace("mf-transposition", "urn:allabex:svod:eod:transform")]
    public class X_Transposition : TransformXContainer, ITransformActionDocListLayer, ITransformActionDocLayer
    {
        /// <summary>
        /// Имя узла
        /// </summary>
        private const string NAME = "mf-transposition";

        /// <summary>
        /// Имя атрибута направление трансформации
        /// </summary>
        private const string DIRECTION = "direction";

        /// <summary>
        /// Направление трансформации
        /// </summary>
        private readonly TransformDirection m_direction;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="element">Элемент</param>
        public X_Transposition(XElement element) : base(element)
        {
            XAttribute direction = Attribute(DIRECTION);
            // A missing attribute stops construction; the message quotes the element's text value.
            if (direction == null) throw new Exception("Не указано направление (атрибут '" + DIRECTION + "' в шаблоне трансформации) для элемента " + element.Value);
            // Only the exact string "import" selects Import; any other value, even "Import" with a
            // capital letter, selects Export.
            m_direction = direction.Value == "import" ?
                TransformDirection.Import :
                TransformDirection.Export;
        }

        #region Операции трансформации
        /// <summary>
        /// Метод обработки документа
        /// </summary>
        /// <param name="docSets">Выходные документы</param>
        /// <param name="direction">Направление трансформации</param>
        /// <param name="status">Статус трансформации</param>
        public void Process(List<IRelationalOutcomeSet> docSets, TransformDirection direction, TransformStatus status)
        {
            // A mismatched direction makes the whole call a no-op; otherwise each document goes to
            // the single-document overload, which repeats the same check.
            if (m_direction != direction) return;
            docSets.ForEach(d => Process(d, direction, status));
        }

        /// <summary>
        /// Метод обработки документа
        /// </summary>
        /// <param name="docSet">Выходной документ</param>
        /// <param name="direction">Направление трансформации</param>
        /// <param name="status">Статус трансформации</param>
        public void Process(IRelationalOutcomeSet docSet, TransformDirection direction, TransformStatus status)
        {
            if (m_direction != direction) return;

            // The casts to SvodEODDocument throw InvalidCastException for any other
            // IRelationalOutcomeSet; since m_direction equals direction here, only the branch
            // matching the template attribute runs.
            switch (direction)
            {
                case TransformDirection.Import:
                    TranspositImport((SvodEODDocument)docSet);
                    break;
                case TransformDirection.Export:
                    TranspositExport((SvodEODDocument)docSet);
                    break;
            }
        }

        #endregion

        #region Реализация
        /// <summary>
        /// Соединение таблиц в одну для импорта
        /// </summary>
        /// <param name="docSet">Выходной документ</param>
        private static void TranspositImport(SvodEODDocument docSet)
        {
            // The XSD of the document's format template decides which columns are system columns;
            // the data tables themselves are read later by ProcessTable.
            XDocument tmplXsd = docSet.Format.Template.Xsd;
            //Получить все таблицы в XSD-схеме
            IEnumerable<XElement> tbList = tmplXsd.XsdElements().Where(e => e.XsdIsElementTable());

            // Pairs of table name and column name for columns marked as non-data; ProcessTable
            // matches against both names case-insensitively.
            List<DocItem> system = new List<DocItem>();

            //Проверяем для всех таблиц
            foreach (XElement tb in tbList)
            {
                string TB = tb.XsdName();
                //Записываем системные поля
                foreach (XElement cn in tb.XsdElements().Where(e => e.XsdIsElementColumn()))
                {
                    // Only a column whose IsData attribute in that namespace is exactly "false"
                    // counts as a system column; a missing attribute or any other value means a
                    // data column, which becomes cells.
                    XAttribute isNotData = cn.Attribute(XName.Get("IsData", "urn:allabex:eod:svod:data"));
                    if (isNotData == null || isNotData.Value != "false")
                        continue;
                    system.Add(new DocItem(TB, cn.XsdName()));
                }
            }

            //Создаем новую таблицу строк с ключами
            DataTable rowTable = docSet.Data.Tables.Add("ROWS");
            // LINK is an auto-increment key counting -1, -2, -3 and so on, so rows get negative
            // ids in the order they are created; CELLS uses it as its parent key.
            DataColumn linkColumn = rowTable.Columns.Add("LINK", typeof(int));
            linkColumn.AutoIncrement = true;
            linkColumn.AutoIncrementSeed = -1;
            linkColumn.AutoIncrementStep = -1;
            // LINK_UP is bound to GROUP.LINK just below, so the data set must already hold a GROUP
            // table with a LINK column, otherwise a NullReferenceException is thrown.
            rowTable.Columns.Add("LINK_UP", typeof(int));
            // TB_ORDER keeps the block number taken from the source table name, which export turns
            // back into a ТБ_NN table name.
            rowTable.Columns.Add("TB_ORDER", typeof(int));

            //Выполняем отложенное связывание таблиц
            docSet.Data.Relations.Add(
                docSet.Data.Tables["GROUP"].Columns["LINK"],
                rowTable.Columns["LINK_UP"]);

            //Добавляем колонки с информацией
            foreach (DocItem col in system.Where(col => !rowTable.Columns.Contains(col.ColumnName)))
            {
                // System columns are typed as string and added once per name, even when several
                // block tables declare the same column name.
                rowTable.Columns.Add(col.ColumnName, typeof(string));
            }

            //Создаем новую таблицу ячеек с ключами
            DataTable cellTable = docSet.Data.Tables.Add("CELLS");
            // Same negative auto-increment as ROWS.LINK; the relation added next makes each cell a
            // child of one ROWS row through LINK_UP.
            DataColumn cl1 = cellTable.Columns.Add("LINK", typeof(int));
            cl1.AutoIncrement = true;
            cl1.AutoIncrementSeed = -1;
            cl1.AutoIncrementStep = -1;
            //Выполняем связывание таблиц
            DataColumn cl2 = cellTable.Columns.Add("LINK_UP", typeof(int));
            // Adding the relation also creates a foreign-key constraint from CELLS.LINK_UP to
            // ROWS.LINK, so a cell's parent must already be in ROWS when the cell is linked.
            cellTable.ParentRelations.Add(linkColumn, cl2);
            //Добавляем колонки
            cellTable.Columns.Add("ORDER", typeof(int));
            // ORDER holds the number after the C in the source column name; VALUE or STRING holds
            // the value, chosen by the source column's type.
            cellTable.Columns.Add("VALUE", typeof(decimal));
            cellTable.Columns.Add("STRING", typeof(string));

            //формируем список таблиц
            List<DataTable> tables = docSet.Data.Tables.Cast<DataTable>().Where(t => t.TableName.StartsWith("ТБ_", StringComparison.InvariantCultureIgnoreCase)).ToList();

            //Заполняем
            tables.ForEach(t => ProcessTable(t, rowTable, cellTable, system));
            //чистим ограничения
            tables.ForEach(t => t.Constraints.Clear());

            //Удвляем старые связи
            docSet.Data.Relations.Cast<DataRelation>().Where(r => tables.Contains(r.ChildTable)).ToList().ForEach(r => docSet.Data.Relations.Remove(r));
            //Удаляем старые таблицы
            tables.ForEach(t => docSet.Data.Tables.Remove(t));
        }

        /// <summary>
        /// Обработка Таблицы Блока при импорте
        /// </summary>
        /// <param name="sourceTable">Таблица блока</param>
        /// <param name="rowTable">Списковая таблица</param>
        /// <param name="cellTable">Таблица ячеек</param>
        /// <param name="system">Системные колонки</param>
        private static void ProcessTable(DataTable sourceTable, DataTable rowTable, DataTable cellTable, List<DocItem> system)
        {
            //Порядковый номер таблицы блока
            int tblOrder = Convert.ToInt32(sourceTable.TableName.Substring(3));

            // tblOrder comes from the text after the three-character "ТБ_" prefix, for example
            // "ТБ_07" gives 7; name is kept for matching against the system list.
            string name = sourceTable.TableName;
            // Candidate value columns are those whose names start with C in any case, CODE
            // excluded; a system column is copied only if its name also passes this filter.
            DataColumn[] columns = sourceTable.Columns.Cast<DataColumn>().Where(c => c.ColumnName.StartsWith("C", StringComparison.InvariantCultureIgnoreCase)).Where(c => !string.Equals(c.ColumnName, "CODE", StringComparison.InvariantCultureIgnoreCase)).ToArray();
            bool isCode = false;
            // CODE, SW_COL1..SW_COL15 and GROUP are copied straight to ROWS as strings; each is
            // created on ROWS the first time any block table has it, and the flags spare a
            // Contains check per row.
            if (sourceTable.Columns.Contains("CODE"))
            {
                if (!rowTable.Columns.Contains("CODE"))
                    rowTable.Columns.Add("CODE", typeof(string));
                isCode = true;
            }

            //Поставщик использует 15 колонок
            bool[] isSw = new bool[15];
            // Flags are indexed from 0 while the column names count from 1, so isSw[0] stands for
            // SW_COL1.
            for (int i = 0; i < 15; i++)
            {
                string key = "SW_COL" + (i + 1);
                if (sourceTable.Columns.Contains(key))
                {
                    if (!rowTable.Columns.Contains(key))
                        rowTable.Columns.Add(key, typeof(string));
                    isSw[i] = true;
                }
            }

            bool isGroup = false;
            if (sourceTable.Columns.Contains("GROUP"))
            {
               if (!rowTable.Columns.Contains("GROUP"))
                    rowTable.Columns.Add("GROUP", typeof(string));
               isGroup = true;
            }

            // Each source row becomes exactly one ROWS row carrying its LINK_UP to GROUP and the
            // block number.
            foreach (DataRow row in sourceTable.Rows.Cast<DataRow>())
            {
                DataRow newRow = rowTable.NewRow();
                // The row is added to ROWS before any cell is linked to it, which the CELLS
                // foreign key needs; its LINK comes from the auto-increment column.
                rowTable.Rows.Add(newRow);
                newRow["LINK_UP"] = row["LINK_UP"];
                newRow["TB_ORDER"] = tblOrder;

                if (isCode)
                    newRow["CODE"] = row["CODE"];

                for (int i = 0; i < 15; i++)
                    if (isSw[i])
                    {
                        string key = "SW_COL" + (i + 1);
                        newRow[key] = row[key];
                    }
                if (isGroup)
                    newRow["GROUP"] = row["GROUP"];

                foreach (DataColumn column in columns)
                {
                    string columnName = column.ColumnName;
                    // Null values are skipped entirely, with no cell row and no ROWS value, so
                    // export finds nothing for that column either.
                    if (row[columnName] == DBNull.Value)
                        continue;
                    //Проверка, является ли колонка системной для таблицы заполнения 
                    if (system.Any(d => d.TableName.Equals(name, StringComparison.CurrentCultureIgnoreCase) && d.ColumnName.Equals(columnName, StringComparison.CurrentCultureIgnoreCase)))
                    {
                        //Добавляем в таблицу строк
                        newRow[columnName] = row[columnName];
                    }
                    else
                    {
                        //Добавляем в таблицу ячеек
                        DataRow cellRow = cellTable.NewRow();
                        // One cell row per non-null data column: a block row with data columns
                        // C1=5.0 and C3="abc" yields two CELLS rows with ORDER 1 and 3.
                        cellTable.Rows.Add(cellRow);
                        // The first character is dropped and the rest parsed as an integer, so
                        // "C12" is stored as 12.
                        cellRow["ORDER"] = Convert.ToInt32(columnName.Substring(1));
                        // SetParentRow fills LINK_UP with the new ROWS row's LINK through the
                        // CELLS–ROWS relation.
                        cellRow.SetParentRow(newRow);
                        // Only decimal and string columns land in VALUE or STRING; a column of any
                        // other type leaves both null, and export then reads GUID_DICTION_ROW for
                        // that cell.
                        if (column.DataType == typeof(decimal))
                        {
                            cellRow["VALUE"] = (decimal)row[columnName];
                        }
                        if (column.DataType == typeof(string))
                        {
                            cellRow["STRING"] = (string)row[columnName];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Разделение таблиц
        /// </summary>
        /// <param name="docSet">Выходной документ</param>
        private static void TranspositExport(SvodEODDocument docSet)
        {
            // Reverses the import: every ROWS row and its cell children are expanded into the
            // block table for its number, with columns created lazily as values appear.
            DataSet ds = docSet.Data;
            // ds must contain ROWS, and GROUP with a LINK column whenever a block table has to be
            // created.
            DataTable srcTable = ds.Tables["ROWS"];

            bool isCode = srcTable.Columns.Contains("CODE");
            bool[] isSw = new bool[15];
            for (int i = 0; i < 15; i++)
            {
                // Export looks for the same SW_COL1..SW_COL15 range that import copies.
                isSw[i] = srcTable.Columns.Contains("SW_COL" + (i + 1));
            }
            bool isGroup = srcTable.Columns.Contains("GROUP");

            foreach (DataRow srcRow in srcTable.Rows.Cast<DataRow>())
            {
                // TB_ORDER picks the target table through the two-digit format: 3 becomes "ТБ_03",
                // 12 stays "ТБ_12".
                int tblOrder = Convert.ToInt32(srcRow["TB_ORDER"]);
                string name = "ТБ_" + tblOrder.ToString("D2");
                if (!ds.Tables.Contains(name))
                {
                    // A new block table starts with only LINK_UP, bound to GROUP.LINK; every other
                    // column is added below when the first row needs it.
                    DataTable gg = ds.Tables.Add(name);
                    gg.Columns.Add("LINK_UP", typeof(int));
                    ds.Relations.Add(ds.Tables["GROUP"].Columns["LINK"], gg.Columns["LINK_UP"]);
                }
                DataTable addTable = ds.Tables[name];

                DataRow newRow = addTable.NewRow();
                addTable.Rows.Add(newRow);

                newRow["LINK_UP"] = srcRow["LINK_UP"];

                // CODE, SW_COL and GROUP columns are created on the block table only when ROWS has
                // them, then copied for every row, nulls included.
                if (isCode)
                {
                    if (!addTable.Columns.Contains("CODE"))
                        addTable.Columns.Add("CODE", typeof(string));
                    newRow["CODE"] = srcRow["CODE"];
                }

                for (int i = 0; i < 15; i++)
                {
                    if (!isSw[i]) continue;
                    string key = "SW_COL" + (i + 1);
                    if (!addTable.Columns.Contains(key))
                        addTable.Columns.Add(key, typeof(string));
                    newRow[key] = srcRow[key];
                }

                if (isGroup)
                {
                    if (!addTable.Columns.Contains("GROUP"))
                        addTable.Columns.Add("GROUP", typeof(string));
                    newRow["GROUP"] = srcRow["GROUP"];
                }

                // These are the C-prefixed columns left on ROWS by import, CODE excluded, such as
                // system columns; they are copied back under the same name.
                foreach (DataColumn column in from DataColumn column in srcTable.Columns.Cast<DataColumn>().Where(c => c.ColumnName.StartsWith("C", StringComparison.InvariantCultureIgnoreCase))
                                              where !string.Equals(column.ColumnName, "CODE", StringComparison.InvariantCultureIgnoreCase)
                                              select column)
                {
                    object doSomething = srcRow[column];
                    // Null and empty string values are dropped; the target column is created with
                    // the runtime type of the first non-empty value written to it.
                    if (doSomething == null || doSomething == DBNull.Value)
                        continue;
                    //Можно не добавлять строковое значение если оно пустое
                    if (doSomething is string)
                        if (string.IsNullOrEmpty((string)doSomething))
                            continue;
                    //проверяем наличие колонки, создаем если не существует
                    if (!addTable.Columns.Contains(column.ColumnName))
                        addTable.Columns.Add(column.ColumnName, doSomething.GetType());
                    //добавляем значение 
                    newRow[column.ColumnName] = doSomething;
                }

                // Each child row of the ROWS row is read as a cell; its ORDER n becomes column Cn
                // again, so ORDER 7 fills C7.
                foreach (DataRow cellRow in srcRow.ChildRows())
                {
                    int col = Convert.ToInt32(cellRow["ORDER"]);
                    string colName = "C" + col;
                    object val;
                    // VALUE wins over STRING and STRING over GUID_DICTION_ROW; if none is set an
                    // exception stops the export. Reaching the third test requires a
                    // GUID_DICTION_ROW column on the cell table.
                    if (cellRow["VALUE"] != DBNull.Value)
                        val = cellRow["VALUE"];
                    else if (cellRow["STRING"] != DBNull.Value)
                        val = cellRow["STRING"];
                    else if (cellRow["GUID_DICTION_ROW"] != DBNull.Value)
                    {
                        Guid g = (Guid)cellRow["GUID_DICTION_ROW"];
                        // First throws InvalidOperationException when no dictionary table is named
                        // DICTION.
                        DataTable di = docSet.Dictionaries.First(d => d.TableName == "DICTION");
                        List<DataRow> rr = di.Rows.Cast<DataRow>().Where(r => g.Equals(r["GUID_DICTION_ROW"])).ToList();
                        // Exactly one matching dictionary row yields its CODE; zero or several
                        // matches yield an empty string instead of failing.
                        val = rr.Count == 1 ? rr[0]["CODE"] : string.Empty;
                    }
                    else
                        throw new Exception("Нет значения");
                    // The first value written to Cn fixes that column's type, for example decimal
                    // when it came from VALUE.
                    if (!addTable.Columns.Contains(colName))
                        addTable.Columns.Add(colName, val.GetType());
                    newRow[colName] = val;
                }
            }
        }
        #endregion

        #region Публичные методы
        /// <summary>
        /// Создать экземпляр транс-элемента.
        /// </summary>
        /// <param name="element">Узел.</param>
        /// <returns>Вернёт экземпляр X_Transposition.</returns>        
        public static TransformXContainer Create(XElement element)
        {
            // Builds the element from a template node; construction throws when the direction
            // attribute is missing.
            return new X_Transposition(element);
        }

        /// <summary>
        /// Возвращает название узла, учитывая переданное пространство имён.
        /// </summary>
        /// <param name="baseNs">Пространство имён, по которому нужно найти узел.</param>
        /// <returns>Вренёт название узла.</returns>
        public static XName GetXName(string baseNs)
        {
            // The local name is always mf-transposition; only the namespace varies.
            return XName.Get(NAME, baseNs);
        }
        #endregion
    }
}
