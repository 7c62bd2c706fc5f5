using System;
using System.Collections.Generic;

namespace Allabex.WorkScheduler
{
	/// <summary>
	/// Представляет класс Событие
	/// </summary>
	[Serializable]
	public class WorkEvent
	{
		#region Конструкторы

		public WorkEvent()
		{
			// Users is only set here, so it is never null for objects built through this
			// constructor.
			Users = new List<int>();
		}


		/// <summary>
		/// Fills the text and link fields and, through the default constructor, an empty user list.
		/// </summary>
		public WorkEvent(int link, int linkSelf, string detail, string subject, string description)
			: this()
		{
			Link = link;
			LinkSelf = linkSelf;
			Detail = detail;
			Subject = subject;
			Description = description;
		}

		#endregion

		#region Свойства

		/// <summary>
		/// Идентификатор общего Link
		/// </summary>
		public int Link { get; set; }

		/// <summary>
		/// Собственный идентификатор
		/// </summary>
		public int LinkSelf { get; set; }

		/// <summary>
		/// Информация
		/// </summary>
		public string Detail { get; set; }

		/// <summary>
		/// Тема
		/// </summary>
		public string Subject { get; set; }

		/// <summary>
		/// Комментарий
		/// </summary>
		public string Description { get; set; }

		/// <summary>
		/// Пользователи, с которыми связано событие
		/// </summary>
		public List<int> Users { get; private set; }

		/// <summary>
		/// Признак изменения
		/// </summary>
		public bool IsChanged { get; set; }

		/// <summary>
		/// Признак удаленности
		/// </summary>
		public bool IsRemoved { get; set; }

		#endregion
	}
}
