using System.Globalization;
using System.Text;

namespace Allabex.Utilities
{
	// Синтаксический анализатор строки вызова задачи вида "Задача(ИМЯ=значение, ...)@Сборка"
	public static class TaskCallParser
	{
		public const string PARAMETER_PREFIX = "param"; // Префикс автоматически создаваемого имени параметра

		public static TaskCallAttributes Parse(string sequence, bool getNamedArguments = true, bool getTypedArguments =  false) // Анализ строки задачи
		{
			TaskCallAttributes result = new TaskCallAttributes();
			int paramIndex = 1; // Счётчик параметров
			using(StringSequenceReader reader = new StringSequenceReader(sequence))
			{
				reader.SkipBlanks(false);
				result.TypeName = reader.ReadTaskName(true);
				int ch = reader.Read();
				if(ch < 0)
					return result; // Пустая задача
				char sym = (char)ch;
				switch(sym)
				{
					case '(': // Есть параметры
					case '@': // Параметров нет
						if(sym == '(')
						{
							do
							{
								reader.SkipBlanks(false);
								sym = reader.PeekEofNotAllowed();
								if(sym == ')')
								{
									reader.Read(); // Пустые параметры
									break;
								} // Parameters are empty
								string? name;
								if(getNamedArguments)
								{
									name = reader.ReadKeyword(false);
									if(string.IsNullOrEmpty(name))
										throw new(string.Format(LocalizableResources.TaskHandler_ParseCallSequence_Ошибка_синтаксиса__Ожидается_имя_аргумента__Позиция__0__,
											reader.Position)); // Вместо имени параметра обнаружен недопустимый символ
									// Names are upper-cased with the current culture, so "a" and
									// "A" land on the same key and the later value wins.
									name = name.ToUpper(CultureInfo.CurrentCulture);
									reader.SkipBlanks(false);
									sym = reader.ReadEofNotAllowed();
									if(sym != '=')
										throw new(string.Format(LocalizableResources.TaskHandler_ParseCallSequence_,
											reader.Position)); // After parameter name an unexpected char is got
									reader.SkipBlanks(false);
								} // Handling parameter name
								else
									name = PARAMETER_PREFIX + paramIndex;
								sym = reader.PeekEofNotAllowed();
								if(!StringSequenceReader.IsSmartQuotedStringOpen(sym))
								{ // Простое значение аргумента
									StringBuilder sb = new StringBuilder(string.Empty);
									// A plain value runs up to the next comma or closing bracket,
									// trailing blanks included, so it cannot hold either character
									// unless quoted.
									while((sym = reader.PeekEofNotAllowed()) != ',' && sym != ')')
										sb.Append(reader.ReadEofNotAllowed());
									string value = sb.ToString();
									if(getTypedArguments)
									{ // Необходимо привести типы
										// Int is tried before decimal, so "5" becomes int and
										// "5.5" becomes decimal under the current culture's
										// separators; anything else stays a string.
										if(int.TryParse(value, NumberStyles.Integer, NumberFormatInfo.CurrentInfo, out int intRes))
											result.Arguments[name] = intRes;
										else if(decimal.TryParse(value, NumberStyles.Number, NumberFormatInfo.CurrentInfo, out decimal decRes))
											result.Arguments[name] = decRes;
										else
											result.Arguments[name] = value;
									} // Has to try to convert type
									else
										result.Arguments[name] = value;
								} // Plain argument value
								else
									result.Arguments[name] = reader.ReadSmartQuotedString(false);
								reader.SkipBlanks(false);
								sym = reader.ReadEofNotAllowed();
								// Only a comma continues the loop; a closing bracket ends it and
								// any other character is a syntax error.
								if(sym != ',' && sym != ')')
									throw new(string.Format(LocalizableResources.TaskHandler_ParseCallSequence_Ошибка_синтаксиса__Ожидается_запятая__либо_закрывающая_скобка__Позиция__0__,
										reader.Position)); // После значения обнаружен недопустимый символ
								paramIndex++;
							}
							while(sym == ',');
							// After ")" the "@" part is optional, so end of input here returns
							// without an assembly name.
							reader.SkipBlanks(true);
							ch = reader.Read();
							if(ch < 0)
								return result; // No data requested
							sym = (char)ch;
							if(sym != '@')
								throw new(string.Format(LocalizableResources.TaskHandler_ParseCallSequence_Ошибка_синтаксиса__Ожидается_символ______Позиция__0__,
									reader.Position)); // После закрывающей скобки каких-то параметров ожидается символ "@"
						} // Parameters are present
						// После символа "@"
						reader.SkipBlanks(false);
						string? assemblyName = reader.ReadToEnd();
						result.AssemblyName = assemblyName?.Trim();
						return result;
					default:
						throw new(string.Format(LocalizableResources.TaskHandler_ParseCallSequence_Ошибка_синтаксиса__Ожидаются_только_символы_____или______Позиция__0__,
							reader.Position)); // После имени задачи ожидаются только символы "(" либо "@"
				} // switch
			} // using
		}
	}
}
