using Allabex.Core; 
using System.Windows.Forms; 
using Allabex.Core.ServiceHelper; 
using Allabex.SQLAdmin.Configuration; 
namespace Allabex.SQLAdmin.Connection 
{ 
	/// <summary> 
	/// Параметры, необходимые для подключения к серверу, с которого взяты данные 
	/// </summary> 
	internal class ConnectionParams 
	{ 
		#region Переменные модуля 
		/// <summary> 
		/// Строка подключения к БД 
		/// </summary> 
		static public string ConnectionString; 
		/// <summary> 
		/// Тип сервера, к которому происходит подключение 
		/// </summary> 
		static public ServerType ServerType; 
		/// <summary> 
		/// Имя сервера 
		/// </summary> 
		static public string ServerName; 
		/// <summary> 
		/// Признак прямого соединения со службой 1:1 без "мозгов" между SehllAdmin-ом и SQL сервером 
		/// </summary> 
		static public bool DirectConnect; 
		/// <summary> 
		/// Строка подключения к службе 
		/// </summary> 
		static public string AppServer; 

		#endregion	
	}
}
