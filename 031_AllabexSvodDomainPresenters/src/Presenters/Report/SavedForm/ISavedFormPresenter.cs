namespace Allabex.Svod.DomainPresenters.Presenters.Report.SavedForm
{
    /// <summary>
    /// Presenters of saved report forms that react to the stages of autofill.
    /// </summary>
    public interface ISavedFormPresenter
    {
        /// <summary>
        /// Происходит после окончания автозаполнения
        /// </summary>
        void OnAutofillCompleted();

        /// <summary>
        /// Завершающий этап автозаполенения формы
        /// </summary>
        void OnSvodCompleted();
    }
}
