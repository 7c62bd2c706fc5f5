/*
 * Toolbar plugin that opens the user generation wizard for the selected navigator node's database
 * and then shows the wizard's HTML report. It takes the navigator controller and an array of user
 * rows. When the selected node is the security-users list, the UID of each row is passed to the
 * wizard; for any other node type the wizard gets an empty list. After the wizard closes with OK,
 * the node is refreshed and a password reminder appears. The report form is then shown in a loop
 * until the user answers anything but Yes to seeing it again.
 */
using System.Diagnostics.CodeAnalysis;
using Allabex.Core.DomainObjects;
using Allabex.Core.Plugins;
using Allabex.Core.Utils;
using Allabex.Core.WinViews;
using Allabex.Core.WinViews.Forms;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.DomainObjects;
using Allabex.SqlAdministrator.WinViews;
using Allabex.SqlAdministrator.WinViews.Forms;
using Allabex.Core.Logging;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Allabex.SqlAdministrator.Plugins.Toolbar
{
    /// <summary>
    /// The two declared arguments match CheckArguments, which accepts a list of exactly two items
    /// and throws ArgumentNullException for a null list.
    /// </summary>
    [PluginArguments("NAVIGATOR", "VALUES")]
    public class ShowUserGenerateWizard : Plugin
    {
        /// <summary>
        /// Проверка количества и типов аргументов вызова.
        /// </summary>
        /// <param name="argumentsList">Аргументы внойка действия.</param>
        /// <exception cref="ArgumentNullException">Исключение порождается,
        /// если аргументы вызова не инициализорованы.</exception>
        /// <exception cref="Exception">Исключение порождается,
        /// если неверное число аргументов вызова.</exception>
        [ExcludeFromCodeCoverage]
        protected override void CheckArguments(ArrayList argumentsList)
        {
            if (argumentsList == null)
                throw new ArgumentNullException("argumentsList", "Не инициализированы аргументы вызова");
            if (argumentsList.Count != 2)
                throw new Exception("Неверное число аргументов вызова");
        }

        /// <summary>
        /// Метод реализует поведение плагина. Генерация пользователей.
        /// </summary>
        /// <param name="argumentsList">Аргументы вызова плагина.</param>
        /// <returns></returns>
        protected override object InternalExec(ArrayList argumentsList)
        {
            var controller = (SqlAdminNavigatorController)argumentsList[0];
            // A null second argument ends the plugin with null before the selected node is read,
            // so no wizard opens.
            if (argumentsList[1] == null)
                return null;
            var user = argumentsList[1] != null ? (Hashtable[])argumentsList[1] : null;
            object node = controller.GetSelectedNode();
            NavigatorLeaf nodeInfo = controller.GetNodeLeaf(node);
            string nodeDB = controller.GetNodeDB(node);

            // Each row must hold a UID key; a missing key gives a null from the Hashtable indexer,
            // and ToString on it throws NullReferenceException.
            var copyUsr = new List<string>();
            // UIDs are copied only when the selection is the SecurityUsers node, so from other
            // nodes the wizard starts with no users.
            if (nodeInfo.SqlAdminNodeType == SqlAdminNodeType.SecurityUsers && user != null)
            {
                foreach (Hashtable u in user)
                {
                    copyUsr.Add(u["UID"].ToString());
                }
            }

            // The database name comes from the node that was selected before the wizard opened,
            // and the same node and name are used for the refresh below.
            var newFrm = new FormUserGenerateWizard(nodeDB, copyUsr);

            // Если в мастере все ок - обновить список
            if (newFrm.ShowDialog() != DialogResult.OK)
                return null;

            // This refresh runs only on the OK path; on any other dialog result the plugin has
            // already returned null.
            controller.RefreshNode(node, nodeDB);
            // Показать протокол мастера
            HtmlResult hr = newFrm.CreateReport;
            // The report form is built once and shown again on each loop pass, so every repeat
            // displays the same report.
            var frmRez = new HtmlForm("Протокол мастера создания пользователей", hr.HtmlCode, false);
            bool goOn = true;
            // goOn forces the first pass and is cleared inside it; RepeatToShowRezult carries the
            // user's answer. For example, with answers Yes then No, the report is shown twice and
            // the loop ends.
            bool RepeatToShowRezult = false;

            // The reminder is shown once, before the first display of the report, and is not
            // repeated inside the loop.
            ChooseBox.Show(String.Format(
                    "Важно помнить: пароли ко всем созданным пользователям будут доступны для просмотра только сразу после их создания.{0}" +
                    "Не забудьте сохранить пароли или распечатать их для пользователей!", Environment.NewLine),
                            "Напоминание", ChooseBoxButtons.Ok, ChooseIcons.Exclamation);

            //Цикл показа. Сработает минимум один раз.
            while (goOn || RepeatToShowRezult)
            {
                // Запрет повторного показа. Это первый показ.
                goOn = false;

                // The report opens modally, owned by the application's main form.
                frmRez.ShowDialog(Allabex.Core.WinViews.WinViews.MainForm);

                // Показать еще раз, если надо
                RepeatToShowRezult = ChooseBox.Show(
                    string.Format("Повторить просмотр протокола создания пользователей ещё раз?{0}" +
                    "Рекомендуем вернуться к протоколу, если вы забыли распечатать список паролей.", Environment.NewLine),
                    "Контрольный вопрос", ChooseBoxButtons.YesNo, ChooseIcons.Question,
                    ChooseBoxDefaultButton.Button1) == ChooseBoxDialogResult.Yes;
            }
            // True is returned only after a completed wizard run; the cancelled and null-argument
            // paths return null.
            return true;
        }
    }
}
