/*
 * Defragments the indexes of the selected node's database on a background handler, after a
 * confirmation whose default button is No. The worker stores the DataSet returned by the
 * controller in m_data, and the completion callback reads that field to choose between a success
 * and an error message, so the two share state across threads. The failure callback logs and shows
 * exceptions thrown by the worker.
 */
using System;
using System.Data;
using System.Collections;
using Allabex.Core;
using Allabex.Core.Logging;
using Allabex.Core.Plugins;
using Allabex.Core.Views;
using Allabex.Core.Utils;
using Allabex.Core.Multithreading;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.WinViews.Forms;
using Allabex.SqlAdministrator.DomainObjects;

namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
    [PluginArguments("NAVIGATOR")]
    class IndexDefragmentation : Plugin
    {
        /// <summary>
        /// Shared between the background worker, which assigns it, and
        /// DoingDefragmentationCompleted, which reads it.
        /// </summary>
        private DataSet m_data;
	    IBackgroundHandler m_bgHandler;

	    protected override void CheckArguments(ArrayList argumentsList)
        {
            if (argumentsList == null)
                throw new ArgumentNullException("argumentsList", "Не инициализированы аргументы вызова");
            if (argumentsList.Count != 1)
                throw new Exception("Неверное число аргументов вызова");
        }

        protected override object InternalExec(ArrayList argumentsList)
        {
            // The confirmation comes before the arguments are read, so a No answer returns without
            // touching the controller.
            ChooseBoxDialogResult result = ChooseBox.Show("Вы уверены, что хотите провести дефрагментацию индексов?", "Внимание", ChooseBoxButtons.YesNo, ChooseIcons.Warning, ChooseBoxDefaultButton.SecondButton);
            if (result != ChooseBoxDialogResult.Yes) return null;
            SqlAdminNavigatorController navigatorController = (SqlAdminNavigatorController)argumentsList[0];
            object selectedNode = navigatorController.GetSelectedNode();
            string dbName = navigatorController.GetNodeDB(selectedNode);
		    m_bgHandler = MTManager.GetBGHandler(BGHandlerTypes.CircleBackgroundHandler, this, 102, new BackgroundHelper(DoingDefragmentation, dbName), DoingDefragmentationCompleted, DoingDefragmentationFailed);
		    if (m_bgHandler != null)
		    {
			    m_bgHandler.ExecuteOperation("Пожалуйста подождите, идет дефрагментация индексов...");
		    }
            return null;
        }

	    private bool DoingDefragmentation(IBackgroundHandler bghandler, out object result, params object[] arguments)
	    {
            // arguments[0] is cast with as, so a non-string argument reaches the controller as
            // null.
            m_data = DBServerOperationsController.IndexDefragmentation(arguments[0] as string);
            result = null;
		    return true;
	    }

	    private void DoingDefragmentationCompleted(object sender, CompleteState completeState)
	    {
            // Both conditions are required, so a Success state with a null DataSet is reported as
            // an error.
            if (completeState == CompleteState.Success && m_data != null)
            {
                ChooseBox.Show("Дефрагментирование индексов успешно завершено !", "Внимание", ChooseBoxButtons.OK, ChooseIcons.Warning);
            }
            else
            {
                ChooseBox.Show("Ошибка при дефрагментировании индексов.", "Ошибка", ChooseBoxButtons.OK, ChooseIcons.Error);
            }      
	    }

	    /// <summary>
	    /// Static because it uses no instance state. It logs the exception and shows its message
	    /// beneath the fixed error text.
	    /// </summary>
	    private static void DoingDefragmentationFailed(object sender, Exception exception)
	    {
            Loggers.Main.Error("Ошибка при дефрагментировании индексов.", exception);
            ChooseBox.Show(string.Format("{0}\r\n{1}", "Ошибка при дефрагментировании индексов.", exception.Message), "Ошибка", ChooseBoxButtons.OK, ChooseIcons.Error);
	    }
    }
}
