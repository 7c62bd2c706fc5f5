using System;


namespace Allabex.ApplicationUpdate.Mono
{
	/// <summary>
	/// Аккаунт пользователя
	/// </summary>
	public class UserAccount
	{
		/// <summary>
		/// Имя пользователя
		/// </summary>
		private String m_username;

		/// <summary>
		/// Пароль пользователя
		/// </summary>
		private String m_password;

		/// <summary>
		/// Имя домена
		/// </summary>
		private String m_domain;

		/// <summary>
		/// Комментарий
		/// </summary>
		private String m_comment;

		private int m_order;

		/// <summary>
		/// Конструктор класса
		/// </summary>
		public UserAccount()
		{
			// All text members start as empty strings rather than null, so ToString and string
			// handling work on a freshly created account.
			this.UserName = "";
			this.Password = "";
			this.Domain = "";
			this.Comment = "";
		}

		/// <summary>
		/// Возвращяет или устанавливает имя пользователя
		/// </summary>
		public String UserName
		{
			get { return m_username; }
			set { m_username = value; }
		}

		/// <summary>
		/// Возвращяет или устанавливает пароль пользователя
		/// </summary>
		public String Password
		{
			get { return m_password; }
			set { m_password = value; }
		}

		/// <summary>
		/// Возвращяет или устанавливает имя домена
		/// </summary>
		public String Domain
		{
			get { return m_domain; }
			set { m_domain = value; }
		}

		/// <summary>
		/// Возвращяет или устанавливает комментарий
		/// </summary>
		public String Comment
		{
			get { return m_comment; }
			set { m_comment = value; }
		}

		/// <summary>
		/// Возвращяет или устанавливает позицию в списке
		/// </summary>
		public int Order
		{
			get { return m_order; }
			set { m_order = value; }
		}

		/// <summary>
		/// Возвращает строку базового объекта
		/// </summary>
		/// <returns>Строка базового объекта</returns>
		public override string ToString()
		{
			return String.Format("{0}\\{1}", this.Domain, this.UserName);
		}

	}
}
