using System;
using System.Collections.Generic;

namespace Allabex.WorkScheduler.Recurrences
{
	/// <summary>
	/// Событие обработки (варианта) бизнес-объекта.
	/// </summary>
	[Serializable]
	public class WorkEvent
	{
		/// <summary>
		/// Идентификатор бизнес-объекта.
		/// </summary>
		public int Link { get; set; }

		/// <summary>
		/// Идентификатор варианта бизнес-объекта.
		/// </summary>
		public int LinkSelf { get; set; }

		/// <summary>
		/// Имя обработки варианта бизнес-объекта.
		/// </summary>
		public string Detail { get; set; }

		/// <summary>
		/// Заголовок события.
		/// </summary>
		public string Subject { get; set; }

		/// <summary>
		/// Описание задачи.
		/// </summary>
		public string Description { get; set; }

		/// <summary>
		/// Starts empty, set by the parameterless constructor that the other constructor chains to.
		/// </summary>
		public List<int> Users { get; private set; }

		/// <summary>
		///     Изменяемое расписание.
		/// </summary>
		public bool IsChanged { get; set; }
		
		/// <summary>
		///     Метка удаления.
		/// </summary>
		public bool IsRemoved { get; set; }

		public WorkEvent()
		{
			this.Users = new List<int>();
		}

		/// <summary>
		/// Users stays empty; only the descriptive fields are set.
		/// </summary>
		public WorkEvent(int link, int linkSelf, string detail, string subject, string description) : this()
		{
			this.Link = link;
			this.LinkSelf = linkSelf;
			this.Detail = detail;
			this.Subject = subject;
			this.Description = description;
		}
	}
}
