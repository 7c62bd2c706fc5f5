using System;

namespace Allabex.ApplicationUpdate.Mono.Components.FilesCopier
{
	/// <summary>
	/// Содержит информацию о событии, возникающем до начала копирования каталогов и файлов
	/// </summary>
	[Serializable()]
	public class CopierEventArgs : EventArgs
	{
		/// <summary>
		/// All values stay at their defaults here: operation is the default enum value, and count
		/// and size are 0 until set.
		/// </summary>
		protected internal CopierEventArgs()
		{
		}

		/// <summary>
		/// Создание объекта
		/// </summary>
		/// <param name="operation">Текущая выполняемая операция</param>
		/// <param name="allFilesCount">Общее кол-во файлов</param>
		/// <param name="fullSize">Полный размер всех файлов</param>
		public CopierEventArgs(CopierOperation operation, int allFilesCount, long fullSize)
		{
			// These are totals for the whole job, given before copying starts. A zero FullSize
			// makes the overall Percent in CopierProgressEventArgs report 0.
			Operation = operation;
			AllFilesCount = allFilesCount;
			FullSize = fullSize;
		}

		private CopierOperation m_Operation;
		/// <summary>
		/// Текущая выполняемая операция
		/// </summary>
		public CopierOperation Operation
		{
			get { return m_Operation; }
			protected internal set { m_Operation = value; }
		}

		private int m_AllFilesCount;
		/// <summary>
		/// Общее кол-во файлов
		/// </summary>
		public int AllFilesCount
		{
			get { return m_AllFilesCount; }
			protected internal set { m_AllFilesCount = value; }
		}

		private long m_FullSize;
		/// <summary>
		/// Полный размер всех файлов
		/// </summary>
		public long FullSize
		{
			get { return m_FullSize; }
			protected internal set { m_FullSize = value; }
		}

	}
}
