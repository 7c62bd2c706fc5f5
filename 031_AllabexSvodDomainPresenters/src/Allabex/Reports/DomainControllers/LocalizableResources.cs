namespace Allabex.Reports.DomainControllers
{
    /// <summary>
    /// The texts of the manager of the report templates and of its task (each the text its name spells).
    /// </summary>
    public static class LocalizableResources
    {
        /// <summary>The task '{0}' was started without the name of a template.</summary>
        public static string TemplateManagerTask_При_запуске_задачи___0___не_указано_имя_шаблона => "При запуске задачи '{0}' не указано имя шаблона";

        /// <summary>The title of the manager opened on the template '{0}'.</summary>
        public static string TemplateManagerPresenter_Шаблон___0__ => "Шаблон '{0}'";

        /// <summary>Editing a template takes the rights of an administrator.</summary>
        public static string TemplateManagerTask_Для_редактирования_шаблона_необходимы_права_администратора => "Для редактирования шаблона необходимы права администратора";
    }
}
