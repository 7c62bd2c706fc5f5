using System;

namespace Allabex.ApplicationUpdate.Mono.Components.FilesCopier
{
	/// <summary>
	/// Содержит данные о событии, которое происходит в ходе выполнения копирования 
	/// когда копировани каталогов и файлов завершается
	/// </summary>
	[Serializable()]
	public class CopierCompletedEventArgs : EventArgs
	{
		protected internal CopierCompletedEventArgs()
		{
			// A default Result is made so that Result is not null when this constructor is used.
			// Its code is the default enum value and it has no error.
			Result = new CopierResult();
		}

		/// <summary>
		/// Создание объекта
		/// </summary>
		/// <param name="operation">Текущая выполняемая операция в момент завершения</param>
		/// <param name="result">Результат выполнения копирования каталогов и файлов</param>
		public CopierCompletedEventArgs(CopierOperation operation, CopierResult result)
		{
			Operation = operation;
			// Result is stored as passed, so a null argument leaves Result null.
			Result = result;
		}

		private CopierOperation m_Operation;
		/// <summary>
		/// Текущая выполняемая операция в момент завершения
		/// </summary>
		public CopierOperation Operation
		{
			get { return m_Operation; }
			protected internal set { m_Operation = value; }
		}

		private CopierResult m_Result;
		/// <summary>
		/// Результат выполнения копирования каталогов и файлов
		/// </summary>
		public CopierResult Result
		{
			get { return m_Result; }
			protected internal set { m_Result = value; }
		}
	}
}
