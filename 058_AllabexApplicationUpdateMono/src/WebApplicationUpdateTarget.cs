using System;
using System.Xml.Serialization;

namespace Allabex.ApplicationUpdate.Mono
{
	/// <summary>
	/// WEB-приложение
	/// </summary>
	[Serializable]
	public class WebApplicationUpdateTarget : ApplicationUpdateTarget
	{
		/// <summary>
		/// Создание объекта описания типа обновляемого объекта
		/// </summary>
		public WebApplicationUpdateTarget()
		{
		}

		/// <summary>
		/// Создание объекта описания типа обновляемого объекта
		/// </summary>
		public WebApplicationUpdateTarget(WebApplicationUpdateTarget other) : base(other)
		{
			// The base copy constructor copies the shared members; only the web-specific folder is
			// copied here.
			this.TargetDirectory = other.TargetDirectory;
		}

		private string m_directory;

		/// <summary>
		/// Папка с файлами приложения
		/// </summary>
		[XmlElement("directory")]
		public string TargetDirectory
		{
			get { return m_directory; }
			set { m_directory = value; }
		}

		/// <summary>
		/// Элемент типа обновляемого объекта по умолчанию
		/// </summary>
		public static WebApplicationUpdateTarget Default
		{
		   get
		   {
			   // Each read of Default creates a new object with a new ID, so two reads never
			   // return the same instance or the same ID.
			   return new WebApplicationUpdateTarget()
			   {
					ID = Guid.NewGuid().ToString("N"),
					Name = "WebApplication",
					TargetDirectory = @"C:\Inetpub\wwwroot\smart_svod",
					Source = ApplicationUpdateSource.Default,
				};
			}
		}

		/// <summary>
		/// Имя изображения типа обновляемого объекта (выводится в интерфейсе) 
		/// </summary>
		public override string IconName { get { return "html"; } }

		/// <summary>
		/// Создать копию текущего типа обновляемого объекта
		/// </summary>
		/// <returns>Возвращает копию типа обновляемого объеекта</returns>
		public override object Clone()
		{
			// Clone relies on the copy constructor, so a new member added to this class must also
			// be copied there, or clones will lose it.
			WebApplicationUpdateTarget clone = new WebApplicationUpdateTarget(this);
			return clone;
		}
	}
}
