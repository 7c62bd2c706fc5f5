using System;

namespace Allabex.ApplicationUpdate.Mono
{
	/// <summary>
	/// Результат обновления
	/// </summary>
	[Serializable()]
	public class UpdateResult
	{
		/// <summary>
		/// Код состояния
		/// </summary>
		private UpdateResultCode m_resultCode;
		/// <summary>
		/// Ошибка при обновлении
		/// </summary>
		private Exception m_error;

		/// <summary>
		/// Конструктор класса UpdateResult
		/// </summary>
		public UpdateResult()
		{
		}

		/// <summary>
		/// Код состояния
		/// </summary>
		public UpdateResultCode Code
		{
			get { return m_resultCode; }
			set { m_resultCode = value; }
		}

		/// <summary>
		/// Ошибка при обновлении
		/// </summary>
		public Exception Error
		{
			get { return m_error; }
			set { m_error = value; }
		}

		/// <summary>
		/// Возвращает строку базового объекта
		/// </summary>
		/// <returns>Результат обновления</returns>
		public override String ToString()
		{
			// Only the exception's Message goes into the text, for example Code:Error Error:"..."
			// ; when Error is null the result is just Code:OK or a similar code.
			return (this.Error != null) ? 
				String.Format("Code:{0} Error:\"{1}\"", this.Code, this.Error.Message): 
				String.Format("Code:{0}", this.Code); 
		}
	}
}
