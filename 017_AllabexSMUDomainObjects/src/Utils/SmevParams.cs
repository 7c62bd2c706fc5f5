namespace Allabex.SMU.DomainObjects.Utils
{
	#region Using Directives

	#endregion

	/// <summary>Стандартизованные ключи для параметров оболочки сообщения СМЭВ</summary>
	public static class SmevParams
	{
		/// <summary>Название элемента атрибута, содержащего имя запроса.</summary>
		/// <remarks>Ключ для сохранения в коллекцию параметров адаптера</remarks>
		public const string REQUEST_NAME = "Request.Name";

		/// <summary>Название спейс-нейма запроса.</summary>
		/// <remarks>Ключ для сохранения в коллекцию параметров адаптера</remarks>
		public const string REQUEST_NAMESPACE = "Request.NameSpace";

		/// <summary>Уникальный идентификатор документа в системе-отправителе</summary>
		/// <remarks>Ключ для сохранения в коллекцию параметров адаптера</remarks>
		public const string SID = "Smev.SID";

		/// <summary>Статус сообщения</summary>
		/// <remarks>Ключ для сохранения в коллекцию параметров адаптера</remarks>
		public const string STATUS = "Smev.Status";

		/// <summary>Строковый код ИС отправителя запроса</summary>
		/// <remarks>Типизированный ключ для сохранения в коллекцию параметров адаптера</remarks>
		public const string TYPE_CODE = "Smev.TypeCode";

		/// <summary>Тип обмена по брокеру</summary>
		/// <remarks>Типизированный ключ для сохранения в коллекцию параметров адаптера</remarks>
		public const string EXCHANGE_TYPE = "Smev.ExchangeType";

		/// <summary>Код информационных систем, отправивших сообщение</summary>
		/// <remarks>Ключ для сохранения в коллекцию параметров адаптера</remarks>
		public const string SENDER_CODE = "Smev.SenderCode";

		/// <summary>Название информационных систем, отправивших сообщение</summary>
		/// <remarks>Ключ для сохранения в коллекцию параметров адаптера</remarks>
		public const string SENDER_NAME = "Smev.SenderName";

		/// <summary>Код информационных систем, которым предназначается сообщение</summary>
		/// <remarks>Ключ для сохранения в коллекцию параметров адаптера</remarks>
		public const string RECIPIENT_CODE = "Smev.RecipientCode";

		/// <summary>Название информационных систем, которым предназначается сообщение</summary>
		/// <remarks>Ключ для сохранения в коллекцию параметров адаптера</remarks>
		public const string RECIPIENT_NAME = "Smev.RecipientName";

		/// <summary>Код источника сообщения</summary>
		/// <remarks>Ключ для сохранения в коллекцию параметров адаптера</remarks>
		public const string ORIGINATOR_CODE = "Smev.OriginatorCode";

		/// <summary>Название источника сообщения</summary>
		/// <remarks>Ключ для сохранения в коллекцию параметров адаптера</remarks>
		public const string ORIGINATOR_NAME = "Smev.OriginatorName";

		/// <summary>Название услуги</summary>
		/// <remarks>Ключ для сохранения в коллекцию параметров адаптера</remarks>
		public const string SERVICE_NAME = "Smev.ServiceName";

		/// <summary>Мнемоника услуги</summary>
		/// <remarks>Ключ для сохранения в коллекцию параметров адаптера</remarks>
		public const string SERVICE_MNEMONIC = "Smev.ServiceMnemonic";

		/// <summary>Версия метаданных услуги</summary>
		/// <remarks>Ключ для сохранения в коллекцию параметров адаптера</remarks>
		public const string SERVICE_VERSION = "Smev.ServiceVersion";

		/// <summary>Строковый код населенного пункта по общероссийскому классификатор ОКТМО</summary>
		/// <remarks>Ключ для сохранения в коллекцию параметров адаптера</remarks>
		public const string OKTMO = "Smev.OKTMO";

		/// <summary>Уникальный идентификатор, к которому относится текущий пакет</summary>
		/// <remarks>Ключ для сохранения в коллекцию параметров адаптера</remarks>
		public const string ORIGIN_REQUEST_ID_REF = "Smev.OriginRequestIdRef";

		/// <summary>Номер дела</summary>
		/// <remarks>Ключ для сохранения в коллекцию параметров адаптера</remarks>
		public const string CASE_NUMBER = "Smev.CaseNumber";

		/// <summary>Флаг тестовой отправки</summary>
		/// <remarks>Ключ для сохранения в коллекцию параметров адаптера</remarks>
		public const string TEST_MSG = "Smev.TestMsg";

 		/// <summary>Тип операции</summary>
		/// <remarks>Типизированный ключ для сохранения в коллекцию параметров адаптера</remarks>
		public const string OPERATION_TYPE = "Smev.OperationType";

		/// <summary>Адрес отправителя</summary>
		/// <remarks>Ключ для сохранения в коллекцию параметров адаптера</remarks>
		public const string SENDER_ADR = "Sender.Adr";
	}
}
