using System;

namespace Allabex.ApplicationUpdate.Mono.Components.FilesCopier
{
	/// <summary>
	/// Содержит данные о событии, которое возникает во время прогреса копирования файлов
	/// </summary>
	[Serializable()]
	public class CopierProgressEventArgs : EventArgs
	{
		protected internal CopierProgressEventArgs()
		{
			// A blank file-progress object is made here so that Break can read and write Cancel
			// without a null check.
			FileProgressInfo = new CopierFileProgressEventArgs();
		}

		/// <summary>
		/// Создание объекта
		/// </summary>
		/// <param name="fileProgressInfo">Информация о прреходящем копировании файла</param>
		public CopierProgressEventArgs(CopierFileProgressEventArgs fileProgressInfo)
		{
			// If null is passed here, reading or setting Break will throw.
			FileProgressInfo = fileProgressInfo;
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

		private int m_FileIndex;
		/// <summary>
		/// Индекс файла, который обрабатывается в данный момент
		/// </summary>
		public int FileIndex
		{
			get { return m_FileIndex; }
			protected internal set { m_FileIndex = value; }
		}

		private CopierFileProgressEventArgs m_FileProgressInfo;
		/// <summary>
		/// Информация о прреходящем копировании файла
		/// </summary>
		public CopierFileProgressEventArgs FileProgressInfo
		{
			get { return m_FileProgressInfo; }
			protected internal set { m_FileProgressInfo = value; }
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

		private long m_CurrentCopiedSize;
		/// <summary>
		/// Текущий скопированные размер
		/// </summary>
		public long CurrentCopiedSize
		{
			// This is the running total across all files, unlike
			// FileProgressInfo.CurrentCopiedSize, which counts within one file.
			get { return m_CurrentCopiedSize; }
			protected internal set { m_CurrentCopiedSize = value; }
		}

		/// <summary>
		/// Процентное соотношение выполнения копирования
		/// </summary>
		public float Percent
		{
			get
			{
				// A zero FullSize returns 0 rather than dividing by zero. For example, 3 MB copied
				// of 12 MB gives 25.
				if (FullSize > 0)
					return (float)CurrentCopiedSize / (float)FullSize * 100.0f;
				return 0f;
			}
		}

		private float m_Speed;
		/// <summary>
		/// Текущая скорость копирования файлов Byte/sec
		/// </summary>
		public float Speed
		{
			get { return m_Speed; }
			protected internal set { m_Speed = value; }
		}

		private TimeSpan m_TimeLeave;
		/// <summary>
		/// Время, прошедшее с начала выполнения копирования
		/// </summary>
		public TimeSpan TimeLeave
		{
			get { return m_TimeLeave; }
			// Despite its name, this holds the time passed since copying began. TimeLeft holds the
			// time remaining.
			protected internal set { m_TimeLeave = value; }
		}

		private TimeSpan m_TimeLeft;
		/// <summary>
		/// Время до окончания копирования
		/// </summary>
		public TimeSpan TimeLeft
		{
			get { return m_TimeLeft; }
			protected internal set { m_TimeLeft = value; }
		}

		/// <summary>
		/// Прервать выполнение копирования
		/// </summary>
		public bool Break
		{
			// Break has no field of its own. It reads and writes FileProgressInfo.Cancel, so
			// setting either one sets both.
			get { return FileProgressInfo.Cancel; }
			set { FileProgressInfo.Cancel = value; }
		}
	}
}
