namespace Allabex.Svod.DomainPresenters.Presenters
{
    /// <summary>
    /// Специальные настройки для любого презентера хоть на простом окне (SimplePresenter), 
    /// хоть на групповом SvodGroupPresenter
    /// </summary>
    public class SvodPresenterSettings
    {
        /// <summary>
        /// Подключать делегата дочернего объекта к событию SaveButton_Click?
        /// </summary>
        public bool AddSaveButtonHandler { get; set; }
    }
}
