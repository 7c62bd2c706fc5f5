using System;
using Allabex.WCF.Common;
using Allabex.Core.Exceptions;
using Allabex.Core.Views.Abstract.HostContainer;
using Allabex.Core.Utils;

namespace Allabex.Core.MonoViews.Utils
{
	/// <summary>
	/// Описывает методы отображения диалогового окна для пользовательского сообщения об ошибке.
	/// </summary>
	public static class ExceptionMsgBox
	{
		/// <summary>
		/// Shared default used by the Show overloads that take no parameters object; null means
		/// each call falls back to a fresh ExceptionMsgBoxParams.
		/// </summary>
		private static ExceptionMsgBoxParams m_globalParams;

		/// <summary>Получает или задает глобальные параметры диалогового окна.</summary>
		public static ExceptionMsgBoxParams GlobalParams
		{
			get { return m_globalParams; }
			set { m_globalParams = value; }
		}

		#region Методы

		/// <summary>Отправляет сообщение об ошибке по электронной почте.</summary>
		/// <param name="message">Сообщение.</param>
		/// <param name="exception">Исключение</param>
		/// <param name="parameters">Параметры отображения диалога с сообщением об исключении.</param>
		public static void SendByEmail(string message, Exception exception, ExceptionMsgBoxParams parameters)
		{
            try
            {
                // Every action method does nothing when exception or parameters is null, so
                // callers may pass null without checking.
                if (exception != null)
                {
                    if (parameters != null)
                    {
                        if (parameters.SendByEmailAction != null)
                        {
                            // A supplied delegate replaces any built-in handling; when it is
                            // absent nothing happens.
                            parameters.SendByEmailAction();
                        }
                        else
                        {
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The failure is shown, not rethrown, so a failing delegate never reaches the
                // caller.
                string errMsg = ("Произошла ошибка при отправке по почте." + Environment.NewLine + ex.GetExceptionMessage());                    
                Show(ex, errMsg);
            }
        }

        /// <summary>Копирует сообщение об ошибке в буфер обмена.</summary>
        /// <param name="message">Сообщение.</param>
        /// <param name="exception">Исключение</param>
        /// <param name="parameters">Параметры отображения диалога с сообщением об исключении.</param>
        public static void CopyToClipboard(string message, Exception exception, ExceptionMsgBoxParams parameters)
        {
			try
			{
				if (exception != null)
				{
					if (parameters != null)
					{
						if (parameters.CopyToClipboardAction != null)
						{
							parameters.CopyToClipboardAction();
						}
						else
						{
						}
					}
				}
			}
			catch (Exception ex)
			{
                string errMsg = ("Произошла ошибка при копировании в буфер." + Environment.NewLine + ex.GetExceptionMessage());                    
                Show(ex, errMsg);
			}
        }

        /// <summary>Сохраняет сообщение об ошибке в файл.</summary>
        /// <param name="message">Сообщение.</param>
        /// <param name="exception">Исключение</param>
        /// <param name="parameters">Параметры отображения диалога с сообщением об исключении.</param>
        public static void SaveToFile(string message, Exception exception, ExceptionMsgBoxParams parameters)
		{            
            try
            {
                if (exception != null)
                {
                    if (parameters != null)
                    {
                        if (parameters.SaveToFileAction != null)
                        {
                            parameters.SaveToFileAction();
                        }
                        else
                        {
                        }
                    }
                }
            }
            catch (Exception ex)
			{
                Show(ex, "Произошла ошибка при сохранении в файл.");
			}
		}

        /// <summary>Отправляет сообщение об ошибке в блокнот.</summary>
        /// <param name="message">Сообщение.</param>
        /// <param name="exception">Исключение</param>
        /// <param name="parameters">Параметры отображения диалога с сообщением об исключении.</param>
        public static void OpenToNotepad(string message, Exception exception, ExceptionMsgBoxParams parameters)
		{
			try
			{
				if (exception != null)
				{
					if (parameters != null)
					{
						// Only this action has a built-in fallback when no delegate is set.
						if (parameters.OpenToNotepadAction != null)
						{
							parameters.OpenToNotepadAction();
						}
						else
						{
							// An empty EditorPath opens the report in the system notepad;
							// otherwise the given editor path is used.
							if (String.IsNullOrEmpty(parameters.EditorPath))
								GetMessage(message, exception, parameters).OpenTextToNotepad();
							else
                                GetMessage(message, exception, parameters).OpenTextToEditor(parameters.EditorPath);
						}
					}
				}
			}
			catch (Exception ex)
			{	
                string errMsg = "Произошла ошибка при открытии текста в редакторе." + Environment.NewLine + ex.GetExceptionMessage();                
                Show(ex, errMsg);
			}
		}

        /// <summary>Отправляет сообщение об ошибке по ICQ.</summary>
        /// <param name="message">Сообщение.</param>
        /// <param name="exception">Исключение</param>
        /// <param name="parameters">Параметры отображения диалога с сообщением об исключении.</param>
        public static void SendICQ(string message, Exception exception, ExceptionMsgBoxParams parameters)
		{
			try
			{
				if (exception != null)
				{
					if (parameters != null)
					{
						if (parameters.SendICQAction != null)
						{
							parameters.SendICQAction();
						}
						else
						{
						}
					}
				}
			}
			catch (Exception ex)
			{
                string errMsg = "Произошла ошибка при отправке ICQ сообщения." + Environment.NewLine + ex.GetExceptionMessage();                
                Show(ex, errMsg);
			}
		}

		/// <summary>Получает текст об ошибке при.</summary>
		/// <param name="message">Сообщение.</param>
		/// <param name="exception">Исключение</param>
		/// <param name="parameters">Параметры отображения диалога с сообщением об исключении.</param>
        /// <returns>Текст сообщения об ошибке.</returns>
        public static string GetMessage(string message, Exception exception, ExceptionMsgBoxParams parameters)
        {
            // parameters must not be null here: ProductName and AdditionalInfo are read from it
            // without a check.
            var sw = new System.Text.StringBuilder();

            // The product name falls back in order: ProductName, then AppTitle, then the
            // executable file name without its extension, e.g. "Shop.exe" gives "Shop".
            sw.AppendFormat("[{0:dd.MM.yyyy HH:mm}] - {1} {2}", DateTime.Now,
                            parameters.ProductName.IsNullOrEmpty()
                                ? (AppHostInfo.AppTitle.IsNullOrEmpty()
                                       ? System.IO.Path.GetFileNameWithoutExtension(AppHostInfo.ExecutableFile)
                                       : AppHostInfo.AppTitle)
                                : parameters.ProductName, parameters.ProductVersion);
            sw.AppendLine().AppendLine();

            if (!string.IsNullOrEmpty(parameters.AdditionalInfo))
            {
                sw.AppendLine(parameters.AdditionalInfo);
            }
            // The environment description always appears, even when there is no message or
            // additional info.
            sw.AppendLine( Allabex.Core.ApplicationContext.Current.DescribeEnvironment());

		    // The blank separator line is written only together with a non-empty message.
		    if (!message.IsNullOrEmpty())
		    {
                sw.AppendLine();
		        sw.AppendLine(message);
		    }
            sw.AppendLine();
            sw.AppendLine(ExceptionUtils.GetExtendedExceptionDetails(exception));

		    return sw.ToString();
		}

		/// <summary>
		/// Отображает диалоговое окно для пользовательского сообщения об ошибке с заданным текстом исключения.
		/// </summary>
		/// <param name="error">Ошибка, по которой отображается сообщение.</param>
		/// <param name="message">Сообщение.</param>
		public static void Show(Exception error, string message)
		{
            // When GlobalParams is set, this instance itself is passed on, not a copy.
            var parameters = GlobalParams ?? new ExceptionMsgBoxParams();
            Show(error, message, parameters);
        }

		/// <summary>
		/// Отображает диалоговое окно для пользовательского сообщения об ошибке с заданным текстом исключения.
		/// </summary>
		/// <param name="error">Ошибка, по которой отображается сообщение.</param>
		/// <param name="message">Сообщение.</param>
		/// <param name="caption">Заголовок формы.</param>
		public static void Show(Exception error, string message, string caption)
		{
            // GlobalParams is not cloned, so the shared caption is set only for this call and
            // restored afterwards.
            var parameters = GlobalParams ?? new ExceptionMsgBoxParams();
            var previousCaption = parameters.FormCaption;
            parameters.FormCaption = caption;
            try
            {
                Show(error, message, parameters);
            }
            finally
            {
                parameters.FormCaption = previousCaption;
            }
		}

        /// <summary>
        /// Отображает диалоговое окно для пользовательского сообщения об ошибке с заданным текстом исключения.
        /// </summary>
        /// <param name="error">Ошибка, по которой отображается сообщение.</param>
        /// <param name="message">Сообщение.</param>
        /// <param name="parameters">Параметры отображения диалога с сообщением об исключении.</param>
        public static void Show(Exception error, string message, ExceptionMsgBoxParams parameters)
        {
			// A null error shows nothing.
			if (error != null)
			{
				new ExceptionMessageBoxInternal().Show(error, message, parameters);
				return;
			}
        }

		/// <summary>
		/// Используется в случаях, когда невозможно показать пользовательское сообщение на экран.
		/// </summary>
		/// <param name="error">Ошибка, по которой отображается сообщение.</param>
		/// <param name="hostContainer">Контейнер представления</param>
		/// <param name="parameters">Параметры отображения диалога с сообщением об исключении.</param>
		public static void ShowInContainer(Exception error, IHostContainer hostContainer, ExceptionMsgBoxParams parameters)
		{
			// Returns without any action for both a null and a non-null error.
			if (error != null)
			{
			}
		}

	    #endregion

        #region class ExceptionMessageBoxInternal

        public class ExceptionMessageBoxInternal
        {
            public ExceptionMessageBoxInternal()
            {
            }

            public void Show(Exception error, string message, ExceptionMsgBoxParams parameters)
            {
                // With no active form the dialog is never shown and the error is dropped.
                var form = CommonUI.ActiveForm;
                if (form != null)
                {
					// Invoke runs ShowInvoke on the form's UI thread, so Show may be called from
					// worker threads.
					form.Invoke(new Action<Exception, string, ExceptionMsgBoxParams>(ShowInvoke), new object[] { error, message, parameters });
                }
            }

            public void ShowInvoke(Exception error, string message, ExceptionMsgBoxParams parameters)
            {
				// The active form is read again on the UI thread and becomes the modal owner.
				var form = CommonUI.ActiveForm;
				using (var dialogForm = new ExceptionMessageBoxForm2())
				{
					dialogForm.Error = error;
					dialogForm.Message = message;
					dialogForm.Parameters = parameters;
					dialogForm.StartPosition = Allabex.Core.MonoControls.MonoFormStartPosition.CenterScreen;

					// A null caption keeps the dialog's own title; an empty string still replaces
					// it.
					if (parameters.FormCaption != null)
						dialogForm.Text = parameters.FormCaption;

					// The using block disposes the dialog after the modal loop ends.
					dialogForm.ShowDialog(form);
				}
            }
        }

        #endregion
    }
}
