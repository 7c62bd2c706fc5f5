/*
 * Runs the desktop-notification and email SQL procedures against a SmuDb. Each test loads the
 * procedure scripts with Load, seeds rows with plain SQL, and then calls the adapter singletons
 * through CommandArguments built by Arguments. Notifications are read as the session user, then
 * marked read and unread again; email links are requested with different batch limits.
 */
using System;
using System.IO;
using Allabex.Core.Data;
using Allabex.SMU.DomainObjects.Adapters;
using Xunit;

namespace Allabex.SMU.Tests
{
    // 017's jobs on PostgreSQL whose procedures ship in 017/sql/desktop_notification.sql and email.sql.
    public class DesktopNotificationAndEmailSqlTests
    {
        /// <summary>
        /// Wraps positional values for an adapter call with this SmuDb's settings, so each call
        /// runs against the same database the test seeded.
        /// </summary>
        private static CommandArguments Arguments(SmuDb db, params object[] values) =>
            new CommandArguments(db.Settings) { Arguments = values };

        /// <summary>
        /// Runs each script in the order given, reading it from the test run's base directory. The
        /// .sql files must therefore be copied to the output folder; a missing file makes
        /// File.ReadAllText throw.
        /// </summary>
        private static void Load(SmuDb db, params string[] files)
        {
            foreach (var file in files)
                db.Run(db.Settings.DataBase, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file)));
        }

        [Fact]
        public void DesktopNotifications_GiveTheUsersUnreadMessagesUntilTheyAreRead()
        {
            using (var db = new SmuDb())
            {
                Load(db, "login.sql", "desktop_notification.sql");
                // One notification is made for each user, the session user and one other, so
                // Assert.Single below shows the unread list is limited to the caller.
                // link_event_type 1 has to be the event type inserted just before it.
                db.Run(db.Settings.DataBase, @"insert into dbo.sys_users (login) values (session_user), ('someone_else');
insert into dbo.smu_desktop_notification_event_type (code, name) values ('SMEV_3_IN_RESPONSE', 'Ответ СМЭВ 3');
insert into dbo.smu_desktop_notification (uid, caption, message, obj_code, link_record, link_event_type)
select u.id, 'Ответ', 'Пришёл ответ на запрос ' || u.login, 'COME', 7, 1 from dbo.sys_users as u;");
                var adapter = NotificationAdapter.Instanse;

                var message = Assert.Single(adapter.DesktopNotificationGetUnreadMessges(Arguments(db)));
                // The login in the text shows the test expects the session user to be postgres.
                Assert.Equal("Пришёл ответ на запрос postgres", message.Message);
                Assert.Equal(7, message.LinkRecord);
                Assert.Equal(NotificationEventType.SMEV_3_IN_RESPONSE, message.EventType);
                Assert.Null(message.DateRead);

                // Passing true marks the message read, which drops it from the unread list; false
                // below puts the same link back.
                adapter.DesktopNotificationSetRead(Arguments(db, message.Link, true));
                Assert.Empty(adapter.DesktopNotificationGetUnreadMessges(Arguments(db)));

                adapter.DesktopNotificationSetRead(Arguments(db, message.Link, false));
                Assert.Equal(message.Link, Assert.Single(adapter.DesktopNotificationGetUnreadMessges(Arguments(db))).Link);
            }
        }

        [Fact]
        public void EmailsToSend_AreTheReadyMessagesWithoutAResultInBatches()
        {
            using (var db = new SmuDb())
            {
                Load(db, "email.sql");
                // Of the five rows, with links counted from 1, row 2 has the sent object and row 3
                // has an error text. Rows 1, 4 and 5 are ready, with a null or '' result.
                db.Run(db.Settings.DataBase, @"insert into dbo.sys_obj (code) values ('DOCUMENT_EMAIL_READY_TO_SEND'), ('DOCUMENT_EMAIL_SENT');
insert into dbo.email_messages (object_link, execution_result) values
    (dbo.obj_id('DOCUMENT_EMAIL_READY_TO_SEND'), null), (dbo.obj_id('DOCUMENT_EMAIL_SENT'), null),
    (dbo.obj_id('DOCUMENT_EMAIL_READY_TO_SEND'), 'Ошибка отправки'), (dbo.obj_id('DOCUMENT_EMAIL_READY_TO_SEND'), ''),
    (dbo.obj_id('DOCUMENT_EMAIL_READY_TO_SEND'), null);");
                var adapter = EmailAdapter.Instanse;

                // With a limit of 10, all three ready rows without a result come back in link
                // order.
                Assert.Equal(new[] { "1", "4", "5" }, adapter.GetLinksToSend(Arguments(db, 10)).StrList);
                // A limit of 2 keeps the first two by link, 1 and 4; a limit of 0 returns none.
                Assert.Equal(new[] { "1", "4" }, adapter.GetLinksToSend(Arguments(db, 2)).StrList);
                Assert.Empty(adapter.GetLinksToSend(Arguments(db, 0)).StrList);
            }
        }
    }
}
