using System;

namespace Allabex.Core.MonoViews.Utils
{
    /// <summary>Описывает параметры диалога с сообщением об исключении.</summary>
    public class ExceptionMsgBoxParams : ICloneable
    {
        #region Поля

        private string m_formCaption;

        private string m_productName;
        private string m_productVersion;
        private string m_emailAddress;
        private string m_emailSubject;
        private string m_additionalInfo;
        private string m_editorPath;
        /// <summary>
        /// Public delegate fields that take over the matching ExceptionMsgBox action when they are
        /// set.
        /// </summary>
        public Action SendByEmailAction;
        public Action CopyToClipboardAction;
        public Action SaveToFileAction;
        public Action OpenToNotepadAction;
        public Action SendICQAction;

        #endregion

        #region Свойства

        /// <summary>Получает и задает заголовок диалогового окна.</summary>
        public string FormCaption
        {
            get { return m_formCaption; }
            set { m_formCaption = value; }
        }

        /// <summary>Получает и задает имя продукта.</summary>
        public string ProductName
        {
            get { return m_productName; }
            set { m_productName = value; }
        }
        
        /// <summary>Получает или задает версию продукта.</summary>
        public string ProductVersion
        {
            get { return m_productVersion; }
            set { m_productVersion = value; }
        }

        /// <summary>Получает или задает адрес электронной почты.</summary>
        public string EmailAddress
        {
            get { return m_emailAddress; }
            set { m_emailAddress = value; }
        }

        /// <summary>Получает или задает тему письма электронной почты.</summary>
        public string EmailSubject
        {
            get { return m_emailSubject; }
            set { m_emailSubject = value; }
        }

        /// <summary>Получает или задает дополнительную информацию, которую можно поместить в диалог.</summary>
        public string AdditionalInfo
        {
            get { return m_additionalInfo; }
            set { m_additionalInfo = value; }
        }

        /// <summary>Получает или задает путь к редактору документов.</summary>
        public string EditorPath
        {
            get { return m_editorPath; }
            set { m_editorPath = value; }
        }

        #endregion

        #region Конструкторы

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="ExceptionMsgBoxParams"/>.
        /// </summary>
        public ExceptionMsgBoxParams()
        {
        }

        #endregion

        #region Члены интерфейса ICloneable

        /// <summary>
        /// The copy holds every value: the caption, product name and version, email fields,
        /// additional info, editor path and all action delegates.
        /// </summary>
        public object Clone()
        {
            var result = new ExceptionMsgBoxParams
            {
                FormCaption = FormCaption,
                ProductName = ProductName,
                ProductVersion = ProductVersion,
                EmailAddress = EmailAddress,
                EmailSubject = EmailSubject,
                AdditionalInfo = AdditionalInfo,
                EditorPath = EditorPath,
                SendByEmailAction = SendByEmailAction,
                CopyToClipboardAction = CopyToClipboardAction,
                SaveToFileAction = SaveToFileAction,
                OpenToNotepadAction = OpenToNotepadAction,
                SendICQAction = SendICQAction
            };

            return result;
        }

        #endregion
    }
}
