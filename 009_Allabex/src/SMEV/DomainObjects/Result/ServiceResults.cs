using System;

using System.Data;

using Allabex.Smev.Utils;
using Allabex.Smev.DomainObjects.Exceptions;

namespace Allabex.Smev.DomainObjects.Result
{
	[Serializable()]
	public class ComeDataResult : ComeNumResult, IComeResult
	{
		private DataSet data;

		public DataSet Data
		{
			get
			{ return data; }
			set
			{ data = value; }
		}

		/// <summary>
		/// A DataSet is stored here and then still passed to the base, so the base sees every
		/// value, not only non-DataSet ones.
		/// </summary>
		public override void Initialize(object obj)
		{
			if (obj is DataSet) { Data = (DataSet)obj; }
			base.Initialize(obj);
		}
	}

	/// <summary>
	/// Интерфейс результата заявки и данных
	/// </summary>
	public interface IComeResult : IComeNumResult
	{
		/// <summary>
		/// Данные заявки
		/// </summary>
		DataSet Data { get; set; }
	}

	/// <summary>
	/// Интерфейс запроса статуса заявки
	/// </summary>
	public interface IComeStatusResult
	{
		/// <summary>
		/// Номер заявки
		/// </summary>		
		string Num { get; set; }

		/// <summary>
		/// Статус заявки
		/// </summary>		
		string State { get; set; }

		/// <summary>
		/// Ошибка заявки
		/// </summary>
		Exception Exception { get; set; }

		/// <summary>
		/// Takes an untyped value, so each implementation decides which types it accepts.
		/// </summary>
		void Initialize(object obj);
	}

	/// <summary>
	/// Интерфейс результата заявки
	/// </summary>
	public interface IComeNumResult
	{
		/// <summary>
		/// Номер заявки
		/// </summary>
		object Num { get; set; }

		/// <summary>
		/// Ошибка заявки
		/// </summary>
		Exception Exception { get; set; }

		void Initialize(object obj);
	}
}
