/*
 * Loads a base-profile SQL script chosen by the user and runs it against the selected node's
 * database. The file is read as Windows-1251 text and must begin with a fixed marker line. The
 * rest of the file is sent as one query through ExecQuery. The returned InfoResult decides between
 * an error message carrying the server's text and a success message. A cancelled dialog, a wrong
 * marker or a failed query returns false; otherwise the plugin returns true.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Collections;
using Allabex.Core.Plugins;
using Allabex.Core.Utils;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.DomainObjects;
using Allabex.SqlAdministrator.DomainObjects.DataHelpers;

namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
	/// <summary>
	/// Плагин импорта  профиля
	/// </summary>
	[PluginArguments("NAVIGATOR")]
	class ProfileImportBase : Plugin
	{
		protected override void CheckArguments(ArrayList argumentsList)
		{
			if (argumentsList == null)
				throw new ArgumentNullException("argumentsList", "Не инициализированы аргументы вызова");

			if (argumentsList.Count != 1)
				throw new Exception("Неверное число аргументов вызова");
		}

		/// <summary>
		/// Основная часть плагина
		/// </summary>
		/// <param name="argumentsList">Список аргументов</param>
		/// <returns>true - удачное завершение</returns>
		protected override Object InternalExec(ArrayList argumentsList)
		{
			SqlAdminNavigatorController navigatorController = (SqlAdminNavigatorController)argumentsList[0];

			object node = navigatorController.GetSelectedNode();

			string baseName = navigatorController.GetNodeDB(node);

			var dialog = new OpenFileDialog();

			// CheckFileExists makes the dialog refuse names of files that do not exist.
			dialog.CheckFileExists = true;
			dialog.Filter = "SQL-скрипты (*.sql)|*.sql";
			dialog.Title = "Укажите имя файла для загрузки базового профиля";
			dialog.DefaultExt = "sql";

			if (dialog.ShowDialog() != DialogResult.OK)
				return false;

			string exportScript = null;

			// Code page 1251 is needed for the Cyrillic marker line to read correctly and compare
			// equal.
			using (var file = new StreamReader(dialog.FileName, Encoding.GetEncoding(1251)))
			{
				string mark = file.ReadLine();

				// The comparison is exact, so a different first line, leading spaces or an empty
				// file all cancel the import. For an empty file ReadLine gives null.
				if (mark != "-- ### ВЫГРУЗКА БАЗОВОГО ПРОФИЛЯ ### --")
				{
					ChooseBox.Show
						(
							string.Format
								(
									"Загружаемый скрипт не является файлом выгрузки базового профиля.{0}Операция отменена.",
									Environment.NewLine
								),
							"Ошибка загрузки базового профиля",
							ChooseBoxButtons.Ok,
							ChooseIcons.Error
						);
					return false;
				}

				// The marker line has already been consumed, so it is not part of the executed
				// script.
				exportScript = file.ReadToEnd();
			}

			// A file holding only the marker skips execution and all messages but still returns
			// true.
			if (!String.IsNullOrEmpty(exportScript))
			{
				InfoResult result = DBServerOperationsController.ExecQuery(baseName, exportScript);

				if (!result.Success)
				{
					ChooseBox.Show
						(
							string.Format
								(
									"Во время выполнения скрипта обнаружена ошибка:{0}{1}",
									Environment.NewLine,
									result.InfoMessage
								),
							"Ошибка загрузки базового профиля",
							ChooseBoxButtons.Ok,
							ChooseIcons.Error
						);

					return false;
				}

				ChooseBox.Show
					(
						"Базовый профиль успешно загружен.",
						"Загрузка базового профиля",
						ChooseBoxButtons.Ok,
						ChooseIcons.Info
					);
			}

			return true;
		}
	}
}
