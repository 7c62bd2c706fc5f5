using Allabex.Core.WebNext.Models.Core;
using Allabex.Reports.DomainObjects;
using MKS.Spreadsheet;
using System;
using System.ComponentModel;

namespace Allabex.WebNext.Reports.Services
{
    /// <summary>
    /// Параметры рендеринга
    /// </summary>
    public class RazorViewRendererParams
    {
        /// <summary>
        /// Рабочая панель
        /// </summary>
        [DefaultValue(ReportEditMode.Developer)]
        public ReportEditMode Mode { get; set; } = ReportEditMode.Developer;

        /// <summary>
        /// Основа пути в URL
        /// </summary>
        public string PathBase { get; set; } = "";

        /// <summary>
        /// Только отчеты пользователя
        /// </summary>
        [DefaultValue(false)]
        public bool UseSaveReports { get; set; }

        /// <summary>
        /// Только печатные формы пользователя
        /// </summary>
        [DefaultValue(false)]
        public bool UseSavePrim { get; set; }

        /// <summary>
        /// Перейти в менеджер шаблонов
        /// </summary>
        [DefaultValue(false)]
        public bool IsTemplateManager { get; set; }

        /// <summary>
        /// Навание документа при сохранении
        /// </summary>
        public string DocumentName { get; set; } = "document1";

        /// <summary>
        /// Созданный документ
        /// </summary>
        [DefaultValue(null)]
        public Workbook WorkBook { get; set; }

        /// <summary>
        /// Написать текст из переменной
        /// </summary>
        [DefaultValue(null)]
        public string Text { get; set; }

        /// <summary>
        /// Загрузить файл по указаненному пути
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// Идентифкатор документа для открытия ReportController
        /// </summary>
        [DefaultValue(false)]
        public bool New { get; set; }

        /// <summary>
        /// Переход из стандалон репорт контроллера
        /// </summary>
        [DefaultValue(false)]
        public bool IsStandalone { get; set; }
        /// <summary>
        /// ClientId is set only by the session constructor; the parameterless constructor leaves it
        /// and DocumentId null.
        /// </summary>
        public string ClientId { get; private set; }
        public string DocumentId { get; private set; }

        /// <summary>
        /// Параметры для рендеринга документов
        /// </summary>
        /// <param name="user">Пользователь</param>
        public RazorViewRendererParams(UserSession user)
        {
            // Every instance built from a session gets a fresh random document id, so two renders
            // never share one.
            this.DocumentId = Guid.NewGuid()
                                  .ToString();
            this.ClientId = user.ClientId;

            // These assignments repeat the property initializers and defaults; only the
            // parameterless constructor relies on the initializers alone.
            this.New = false;
            this.IsStandalone = false;
            this.Text = null;
            this.IsTemplateManager = false;
            this.UseSaveReports = false;
            // Mode falls back to the developer panel whichever constructor is used.
            this.Mode = ReportEditMode.Developer;
        }

        /// <summary>
        /// Параметры для рендеринга документов
        /// </summary>
        public RazorViewRendererParams()
        {
        }
    }
}
