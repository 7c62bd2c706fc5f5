using System;
using System.Collections.Generic;
using Allabex.Core.Tasks.Triggers;
using Allabex.Core.Tasks;
using Allabex.Core.Utils;
using Allabex.Core.Configuration;
using Allabex.Core.DomainControllers.Tasks.Triggers;
using Allabex.Svod.Utils;
using Allabex.Svod.DomainModels.EOD;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.Abstract;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    /// <summary>
    /// Предоставляет задание проверки оповещений
    /// </summary>
    public static class MessageTasks
    {
        /// <summary>
        /// Проверка оповещений
        /// </summary>
        /// <param name="dataSources">Источники данных</param>
        [Trigger(typeof(IntervalTrigger))]
        [Task("CheckMessages", "Проверка напоминаний", "Проверка напоминаний", true)]
        [Trigger(typeof(StartTrigger))]
        public static void CheckMessages(IEnumerable<Core.Data.DataSource> dataSources)
        {
            // Each data source is checked separately, so a user with several sources can get
            // several alerts.
            foreach (var dataSource in dataSources)
            {
                CheckMessages(dataSource);
            }
        }

        private static void CheckMessages(Core.Data.DataSource dataSource)
        {
            var count = LoadDataModel.GetUserMessagesCount(dataSource);
            // No alert is shown when there are no unread reminders.
            if (count > 0)
            {
                // Russian agreement for the count: 1 takes "ое"/"е", 2–4 take "ых"/"я", and 5 or
                // more take "ых"/"й". This ignores the last digit, so 21 gets "й" instead of "е".
                var message = string.Format("{0}, у вас есть {1} непрочитанн{2} напоминани{3}", SystemSettings.Instance.UserName, count,
                                            count == 1 ? "ое" : "ых", count == 1 ? "е" : count < 5 ? "я" : "й");
                TaskProvider.Tasks["ShowDesktopAlert"].Execute(SystemSettings.Instance.ComplexName,
                                                               message,
                                                               new Action(() =>
                                                               {
                                                                   // Runs when the alert is clicked; it opens the first
                                                                   // page of new, enabled reminders the user sent to
                                                                   // self. The presenter is disposed as soon as
                                                                   // BeginOpen returns.
                                                                   using (var presenter = Core.DomainControllers.Abstract.Presenters.PresenterProvider.ResolvePresenter<Svod.DomainPresenters.Presenters.Schedule.ReminderBoxPresenter>(dataSource))
                                                                   {
                                                                       presenter.BeginOpen(new Svod.DomainObjects.ModelIdentifiers.Schedule.ReminderBoxIdentifier()
                                                                                               {
                                                                                                   ReminderType = Svod.Utils.ReminderType.SentToSelfMe,
                                                                                                   Name = Core.Configuration.SystemSettings.Instance.UserName,
                                                                                                   IsDisable = false,
                                                                                                   IsNew = true,
                                                                                                   PageNumber = 1
                                                                                               });
                                                                   }
                                                               }), false, null);
            }
        }
    }
}
