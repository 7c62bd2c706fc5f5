using Allabex.Core.DomainControllers.Macro;
using Allabex.Core.Tasks;
using Allabex.Meta.MonoViews.Tasks.Macros.MacrosWrapperClasses;

namespace Allabex.Meta.MonoViews.Tasks.Macros
{
	/// <summary>
	/// Thin entry points that forward each macro to its wrapper class. The extra names in the
	/// attributes let macros call them by their short or older names.
	/// </summary>
	public static class MacrosTasks
	{
		/// <summary>
		/// Макрос заблокирует/разблокирует действие 
		/// </summary>
		/// <param name="macro">Объект макроса</param>
		[Task("Budget.Document.DisableIfDSEmpty", new[] { "DisableIfDSEmpty" })]
		public static void DisableIfDSEmpty(MacroSequence macro)
		{
			MacrosWrapperClasses.DisableIfDSEmpty.Execute(macro);
		}
		
		/// <summary>
		/// Макрос заблокирует/разблокирует действие
		/// </summary>
		/// <param name="macro">Объект макроса</param>
		[Task("Budget.Document.DisableControlsByValues", new[] { "DisableControlsByValues" })]
		public static void DisableControlsByValues(MacroSequence macro)
		{
			MacrosWrapperClasses.DisableControlsByValues.Execute(macro);
		}

		/// <summary>
		/// Макрос SetColStateCond
		/// </summary>
		/// <param name="macro">Объект макроса</param>
		[Task("Budget.Document.SetColStateCond", new[] { "SetColStateCond", "Allabex.Budget.Plugins.DocumentPlugins.SetColStateCond" })]
		public static void SetColStateCond(MacroSequence macro)
		{
			// Registered under two aliases, so both the short macro name and the plugin name
			// resolve here.
			MacrosWrapperClasses.SetColStateCond.Execute(macro);
		}
		
		/// <summary>
		/// Метод проверки пароля в справочнике
		/// </summary>
		/// <param name="macro">Объект макроса</param>
		[Task("Budget.Dictionary.CheckPassword", new[] { "CheckPassword" })]
		public static void CheckPassword(MacroSequence macro)
		{
			// Checks the password entered in a dictionary.
			MacrosWrapperClasses.CheckPassword.Execute(macro);
		}

		/// <summary>
		/// Метод шифрования пароля
		/// </summary>
		/// <param name="macro">Объект макроса</param>
		[Task("EncryptPassword")]
		public static void EncryptPassword(MacroSequence macro)
		{
			// Encrypts the password value of the macro.
			MacrosWrapperClasses.EncryptPassword.Execute(macro);
		}

		/// <summary>
		/// Метод расшифровки пароля
		/// </summary>
		/// <param name="macro">Объект макроса</param>
		[Task("DecryptPassword")]
		public static void DecryptPassword(MacroSequence macro)
		{
			MacrosWrapperClasses.DecryptPassword.Execute(macro);
		}

		/// <summary>
		/// Устанавливает значение поля логина из текущего Email
		/// </summary>
		/// <param name="macro">Объект макроса</param>
		[Task("SetEmailLogin")]
		public static void SetEmailLogin(MacroSequence macro)
		{
			MacrosWrapperClasses.SetEmailLogin.Execute(macro);
		}

	}
}
