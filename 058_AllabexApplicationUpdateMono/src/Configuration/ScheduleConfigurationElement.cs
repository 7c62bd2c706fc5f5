/*
 * Describes when an update job runs: a schedule mode, an optional time of day, an optional set of
 * active days and an optional list of tasks, each stored as an attribute through the base
 * element's indexer. Init runs the base first and then sets the time from the default task time,
 * so a new element starts with that time and the ByDateTime mode default. CopyTo gives the target
 * its own clones of the tasks, so an element returned by Copy can have its task list edited
 * without touching the source. Equals compares mode, time, days and the task lists item by item in
 * order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using Allabex.ApplicationUpdate.Mono.Scheduler;
using Allabex.WCF.Common.Configuration;

namespace Allabex.ApplicationUpdate.Mono.Configuration
{
    /// <summary>
    /// Настройки расписания.
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public sealed class ScheduleConfigurationElement: ConfigurationElementBase
    {

        /// <summary>
        /// Конструктор.
        /// </summary>
        public ScheduleConfigurationElement()
        {
        }

        /// <summary>
        /// Вид (тип) расписания.
        /// </summary>
        [Browsable(true)]
        [PropertyOrder(10)]
        [DisplayName("Вид расписания.")]
        [Description("Вид (тип) расписания.")]
        [ConfigurationProperty("Mode", DefaultValue = ScheduleType.ByDateTime, IsRequired = false, IsKey = false)]
        public ScheduleType Mode
        {
            // When no Mode attribute is set, the declared default ByDateTime is what this returns.
            get { return (ScheduleType)this["Mode"]; }
            set { this["Mode"] = value; }
        }

        /// <summary>
        /// Начальное время задания.
        /// </summary>
        [Browsable(true)]
        [PropertyOrder(20)]
        [DisplayName("Время")]
        [Description("Время расписания.")]
        [ConfigurationProperty("Time", DefaultValue = null, IsRequired = false, IsKey = false)]
        public System.TimeSpan? Time
        {
            // The nullable cast lets a stored null come back as "no time".
            get { return (System.TimeSpan?)this["Time"]; }
            set { this["Time"] = value; }
        }

        /// <summary>
        /// Матрица активности дней недели.
        /// </summary>
        [Browsable(true)]
        [PropertyOrder(30)]
        [DisplayName("Дни расписания")]
        [Description("Матрица (активных/не активных) дней расписания.")]
        [ConfigurationProperty("Days", DefaultValue = null, IsRequired = false, IsKey = false)]
        public UpdateScheduleDays? Days
        {
            get { return (UpdateScheduleDays?)this["Days"]; }
            set { this["Days"] = value; }
        }

        /// <summary>
        /// Список задач расписания.
        /// </summary>
        [Browsable(true)]
        [PropertyOrder(40)]
        [DisplayName("Задачи расписания")]
        [Description("Задачи расписания.")]
        [TypeConverter(typeof(ScheduleTasksConverter))]
        [ConfigurationProperty("Tasks", DefaultValue = null, IsRequired = false, IsKey = false)]
        public List<ScheduleTask> Tasks
        {
            get { return (List<ScheduleTask>)this["Tasks"]; }
            set { this["Tasks"] = value; }
        }

        /// <summary>
        /// Задает значения по умолчанию для полей расписания.
        /// </summary>
        protected override void Init()
        {
            base.Init();
            // Only the time-of-day part of the default task time is kept; for example, a default
            // of 03:30 on any date gives 03:30:00.
            Time = ScheduleTask.DefaultTime.TimeOfDay;
        }

        #region Members: IConfigurationElement

        /// <summary>
        /// Копирует настройки в указанный объект. 
        /// </summary>
        /// <param name="settings">Конфигурационный элемент, в который копируются настройки.</param>
        /// <exception cref="System.ArgumentException">Указанный объект не имеет тип ScheduleConfigurationElement.</exception>
        public override void CopyTo(ConfigurationElementBase settings)
        {
            try
            {
                if ((object)settings == null)
                    settings = new ScheduleConfigurationElement();

                if (settings is ScheduleConfigurationElement)
                {
                    ScheduleConfigurationElement config = (settings as ScheduleConfigurationElement);
                    // Mode, Time and Days are assigned directly, while the tasks below are cloned
                    // one by one.
                    config.Mode = this.Mode;
                    config.Time = this.Time;
                    config.Days = this.Days;

                    // A null list stays null in the target rather than becoming empty, which
                    // matters for Equals, where null and an empty list are unequal.
                    if (this.Tasks != null)
                    {
                        // A fresh list is built so the target never shares the list object with
                        // the source; how deep each copy goes is up to ScheduleTask.Clone.
                        config.Tasks = new List<ScheduleTask>();
                        foreach (var task in this.Tasks)
                        {
                            // Clone returns object, hence the cast; the copies keep the source
                            // order, which Equals depends on because it compares by position.
                            config.Tasks.Add((ScheduleTask)task.Clone());
                        }
                    }
                    else
                    {
                        config.Tasks = null;
                    }
                }
                else
                {
                    throw new System.ArgumentException("Параметр должен иметь тип 'ScheduleConfigurationElement'.", "settings");
                }
            }
            catch (System.Exception ex)
            {
                // Any failure, including the type mismatch and a failing Clone, reaches the caller
                // as a plain System.Exception with the original as InnerException.
                throw new System.Exception("Ошибка при копировании настроек расписания.", ex);
            }
        }

        /// <summary>
        /// Создает копию настроек. 
        /// </summary>
        /// <returns>Созданнная копия настроек.</returns>
        public override ConfigurationElementBase Copy()
        {
            // The copy is only as complete as CopyTo, so a new property must be copied there as
            // well.
            ScheduleConfigurationElement settings = new ScheduleConfigurationElement();
            this.CopyTo(settings);
            return settings;
        }

        /// <summary>
        /// Определяет эквивалентность настроек.
        /// </summary>
        /// <param name="settings">Сравниваемая объект.</param>
        /// <returns>Результат операции сравнения.</returns>
        public override bool Equals(object settings)
        {
            // Null and other types are unequal; if the base comparison already reports equality,
            // the field checks are skipped.
            if (settings == null)
                return false;
            else if (!(settings is ScheduleConfigurationElement))
                return false;
            else if (base.Equals(settings))
                return true;

            ScheduleConfigurationElement config = (settings as ScheduleConfigurationElement);

            var tasksEquals = true;
            // If either list is null, the lists match only when both are null; null against an
            // empty list is unequal.
            if (this.Tasks == null || config.Tasks == null)
            {
                tasksEquals = (this.Tasks == null && config.Tasks == null);
            }
            else
            {
                // The counts must match first. Then items are compared by index with
                // ScheduleTask.Equals, so [A, B] against [B, A] is unequal, and the loop stops at
                // the first mismatch.
                tasksEquals = (this.Tasks.Count == config.Tasks.Count);
                for (int i = 0; tasksEquals && i < this.Tasks.Count; i++)
                {
                    if (!this.Tasks[i].Equals(config.Tasks[i]))
                    {
                        tasksEquals = false;
                        break;
                    }
                }
            }
            
            // Time uses nullable equality: two nulls match, a null and a value do not, and 02:00
            // against 02:00 matches.
            if (!(config.Mode == this.Mode
                && config.Time == this.Time
                && config.Days == this.Days
                && tasksEquals))
                return false;

            return true;
        }

        /// <summary>
        /// Возвращает хэш-код этого экземпляра.
        /// </summary>
        /// <returns>Хэш-код для текущего экземпляра.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Преобразует значение текущего экземпляра в описывающую его строку.
        /// </summary>
        /// <returns>Текущее значение в строковом представлении.</returns>
        public override string ToString()
        {
            // A null Time or Days formats as empty text, giving for example "Mode:ByDateTime Time:
            // Days:[]" when both are null. Tasks are not included.
            return string.Format(
                "Mode:{0} Time:{1} Days:[{2}]",
                this.Mode, this.Time, this.Days);
        }

        #endregion
        
    }

}
