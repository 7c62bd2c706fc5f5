namespace Allabex.Svod.Utils
{
    /// <summary>
    /// The names the application gives its screens in the titles and messages (<see cref="SvodApplication.Localization"/>).
    /// </summary>
    public class SvodLocalization
    {
        /// <summary>The name of the window of the tree of organisations and budgets.</summary>
        public string BudgetTreeWindowTitle { get; set; } = "Дерево организаций и бюджетов";
    }
}
