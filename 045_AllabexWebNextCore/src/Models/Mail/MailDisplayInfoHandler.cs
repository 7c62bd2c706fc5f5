using System.Collections.Generic;
using System.Text.RegularExpressions;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.MailManager;

namespace Allabex.WebNext.Core.Models.Mail
{
	/// <summary>
	/// Класс, отвечающий за обработку скрытых полей в тексте шаблона письма
	/// </summary>
	public class MailDisplayInfoHandler
	{
		/// <summary>
		/// Instance field: each handler keeps the mapper it was created with.
		/// </summary>
		private readonly System.Func<string, IMailDisplayInfo> m_resultDataMapper;
		

		/// <summary>
		/// .c-tor
		/// </summary>
		public MailDisplayInfoHandler(System.Func<string, IMailDisplayInfo> resultDataMapper) => m_resultDataMapper = resultDataMapper;



		/// <summary>
		/// Разрешает формат данных для переменной составного типа
		/// </summary>
		/// <param name="text">Текст</param>
		/// <returns>Данные для отображения и текст без скрытых полей</returns>
		public (IMailDisplayInfo, string) Handle(string text)
		{
			// For null or empty text, no display info is returned and the text comes back
			// unchanged.
			if (string.IsNullOrEmpty(text))
			{
				return (null, text);
			}

			// Attributes must appear in exactly this order and spacing; any other layout of hidden
			// inputs is not matched.
			const string REGEX_TEXT = @"input type=""hidden"" name=""(.*?)"" value=""(.*?)""";
			var dic = new Dictionary<string, string>();

			var reg = new Regex(REGEX_TEXT);

			foreach (Match m in reg.Matches(text))
			{
				// A repeated field name throws ArgumentException from Dictionary.Add.
				dic.Add(m.Groups[1].ToString(), m.Groups[2].ToString());
			}




			// Everything from the first "<input" onward is cut off, including any text after the
			// hidden fields.
			var inputIndex = text.IndexOf("<input", System.StringComparison.Ordinal);
			if (inputIndex >= 0)
			{
				text = text.Substring(0, inputIndex);
			}

			// Without a "source" field there is nothing to map, and no display info is produced.
			if (dic.TryGetValue("source", out string source))
			{
				return (m_resultDataMapper(source).Create(dic), text);
			}




			return (null, text);
		}
	}
}
