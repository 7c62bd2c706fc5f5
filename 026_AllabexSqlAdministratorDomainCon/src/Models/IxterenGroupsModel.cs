using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Xml;
using Allabex.SqlAdministrator.DomainObjects;

namespace Allabex.SqlAdministrator.DomainControllers.Models
{
    public delegate void UpdatedEventHandler();

    /// <summary>
    /// Модель со списками элементов ББК
    /// </summary>
    public class IxterenGroupsModel
    {
        #region - Поля и свойства  -

        /// <summary>
        /// Имя БД в  цепочке связанных серверов 2
        /// </summary>
        private readonly string m_dataBaseName;

        /// <summary>
        /// Список ББК
        /// </summary>
        private GroupsCollection m_groups;

        /// <summary>
        /// Имя БД в  цепочке связанных серверов 2
        /// </summary>
        public string DatabaseName
        {
            get { return m_dataBaseName; }
        }

        /// <summary>
        /// Список ББК
        /// </summary>
        public GroupsCollection Groups
        {
            get { return m_groups; }
        }

        #endregion

        #region - Конструкторы -

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="dataBaseName"> Имя БД в  цепочке связанных серверов 2</param>
        public IxterenGroupsModel(string dataBaseName)
        {
            m_dataBaseName = dataBaseName;
        }
        #endregion

        #region - Методы -

        /// <summary>
        /// Загрузка списка ББК
        /// </summary>
        public void LoadGroups()
        {
            var dataSet = DBServerOperationsController.GetGroupsData(m_dataBaseName);
            // Every load builds a new collection, so unsaved edits and earlier imports are
            // dropped.
            m_groups = new GroupsCollection(String.Empty, dataSet);
        }

        /// <summary>
        /// Добавление компонента
        /// </summary>
        /// <param name="group">ББК, которму добавляется компонент</param>
        /// <param name="uid">УИД</param>
        /// <param name="cgroup">Код группы</param>
        /// <param name="name">Код наименования</param>
        public void Attach(Group group, string uid, string cgroup, string name)
        {
            group.Attach(uid, cgroup, name);
        }

        /// <summary>
        /// Очистить список компонентов ББК
        /// </summary>
        /// <param name="group">ББК, компоненты которой требуется удалить</param>
        public void CleanGroup(Group group)
        {
            // Clearing goes through Attach with three empty values. An empty uid stands for "no
            // component".
            group.Attach(String.Empty, String.Empty, String.Empty);
        }

        /// <summary>
        /// Сохранение списка ББК
        /// </summary>
        /// <returns>Флаг, показывающий был ли список ББК сохранен</returns>
        public bool SaveGroups()
        {
            // The whole current list is sent in one dataset. The result is whatever the server
            // operation reports.
            return DBServerOperationsController.SaveGroupsData(m_dataBaseName, m_groups.GetDataset());
        }

        /// <summary>
        /// Сохранение списка ББК в XML
        /// </summary>
        /// <param name="path">Путь к файлу</param>
        public void SaveGroupsToXml(string path)
        {
            using (var streamWriter = new StreamWriter(path))
            {
                m_groups.GetDataset().WriteXml(streamWriter, XmlWriteMode.WriteSchema);
                streamWriter.Close();
            }
        }

        /// <summary>
        /// Проверка наличия ББК в списке
        /// </summary>
        /// <returns>Флаг, показывающий, есть ли в списке ББК</returns>
        public bool HasGroups()
        {
            // This needs LoadGroups or a XML load first, because m_groups is null until then. It
            // only counts rows in the first table of the dataset.
            return m_groups.GetDataset().Tables[0].Rows.Count > 0;
        }

        /// <summary>
        /// Загрузка списка ББК из файла XML 
        /// </summary>
        /// <param name="path">Путь к файлу XML</param>
        /// <param name="replaceMode">Флаг, указывающий на режим замены списка</param>
        public void LoadGroupsFromXml(string path, bool replaceMode)
        {
            // The clear happens before the file is opened. If reading or parsing fails, the list
            // stays empty in replace mode.
            if (replaceMode)
                m_groups.Clear();

            using (var streamReader = new StreamReader(path))
            {
                var groups = new DataSet();
                // DTDs are rejected and no resolver is set, so the file cannot pull in external
                // entities or other documents while it is read.
                var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                using (var xmlReader = XmlReader.Create(streamReader, settings))
                    groups.ReadXml(xmlReader);
                streamReader.Close();

                // With replaceMode the list was already cleared above, so the file contents become
                // the whole list. Otherwise the last flag asks Merge to keep the existing groups
                // alongside the imported ones.
                m_groups = GroupsCollection.Merge(m_groups, groups, !replaceMode);
            }
        }


        /// <summary>
        /// Добавляет ББК в список
        /// </summary>
        /// <param name="parent">ББК к которому добавиляется новый элемент</param>
        /// <param name="corrs">Список приемов</param>
        /// <returns>ББК, которые были добавлены в список</returns>
        public Group[] AddGroups(Group parent, string[][] corrs)
        {
            var added = new List<Group>();
            // Each entry must hold at least two strings, code then name. A shorter entry throws
            // partway through, and groups added before it stay in the list.
            foreach (var corr in corrs)
            {
                Group item;
                if (parent == null)
                {
                    item = m_groups.Add(corr[0], corr[1]);
                }
                else
                {
                    item = parent.ChildGroups.Add(corr[0], corr[1]);
                    // Only children get LinkSelf, copied from the parent's Link. Top-level groups
                    // added above keep whatever Add gives them.
                    item.LinkSelf = parent.Link;
                }

                added.Add(item);
            }

            return added.ToArray();
        }

        /// <summary>
        /// Параметр: Репликация: выборка из справочника приёмов
        /// </summary>
        public ExtraParams GetCorrExtra()
        {
            return new ExtraParams(
                "DICTIONARY_CORR",
                ""
                );
        }

        /// <summary>
        /// Параметр: Репликация: выборка из справочника территорий ОКАТО
        /// </summary>
        public ExtraParams GetOKATOExtra()
        {
            return new ExtraParams(
                "DICTIONARY_ATE",
                ""
                );
        }
                
        /// <summary>
        /// Параметр: Репликация: выборка из справочника приёмов отраслевой (главный распорядитель)
        /// </summary>
        public ExtraParams GetMainGrbsExtra()
        {
            return new ExtraParams(
                "DICTIONARY_CORR_MAIN_GRBS",
                ""
                );
        }

        /// <summary>
        /// Параметр: Репликация: выборка из справочника приёмов отраслевой (распорядитель бюджетных ср-в)
        /// </summary>
        public ExtraParams GetGrbsExtra()
        {
            return new ExtraParams(
                "DICTIONARY_CORR_GRBS",
                ""
                );
        }
        
        /// <summary>
        /// Параметр: Репликация: выборка из справочника приёмов отраслевой (ПБС)
        /// </summary>
        public ExtraParams GetPbsExtra()
        {
            // Unlike the other parameters, the dictionary name is empty here and the second
            // argument carries a full script.
            return new ExtraParams(
                "",
                "declare @cParam varchar(8000) " +
                "select @cParam = dbo.obj_id('REFERENCE_CORR_HEADER') " +
                "select @cParam = '[OFK_SNAME] = (SELECT top 1 SC.SNAME FROM S_CORR SC, T_CORR_DICT TCD WHERE TCD.CORR = C.LINK AND TCD.CORR_DICT = SC.LINK AND TCD.OBJECT = 894), " +
                "[CORR_TOP] = (SELECT top 1 SC.SNAME FROM S_CORR SC, T_CORR_DICT TCD WHERE TCD.CORR = C.LINK AND TCD.CORR_DICT = SC.LINK AND TCD.OBJECT = '+@cParam+')' " +
                "exec SELECT_DICT_CORR 0, 0, NULL, '', @cParam, '', '', '', '''RBS'''"
                );
        }
                
        /// <summary>
        /// Параметр: Фильтр по выбранному ГРБС
        /// </summary>
        public ExtraParams GetGrbsPbsExtra(Group currentGroup)
        {
            // Corr is inserted into the text as is, without quotes, so it must be a numeric link.
            string anFilter = String.Format(" exists(select * from T_Corr_Dict cd " +
                                          "where c.link = cd.corr AND cd.corr_dict = {0} AND cd.object = dbo.obj_id(''REFERENCE_CORR_HEADER''))", currentGroup.Corr);

            return new ExtraParams("DICTIONARY_CORR", anFilter);
        }


        /// <summary>
        /// Удаляет элемент 
        /// </summary>
        /// <param name="group">Элемент для удаления</param>
        public void RemoveGroup(Group group)
        {
            m_groups.RemoveGroup(group);
        }

        #endregion
    }
}
