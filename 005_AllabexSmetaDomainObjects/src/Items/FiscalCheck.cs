using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;

namespace Allabex.Smeta.DomainObjects.Items
{
    /// <summary>
    /// Запрос к драйверу, отвечает за печать фиксального чека
    /// </summary>
    public class JsonRequest
    {
        /// <summary>
        /// Тип запроса 
        /// </summary>
        [JsonProperty("type")]
        public string Type { get; set; }
        /// <summary>
        /// Кассир
        /// </summary>
        [JsonProperty("operator")]
        public Operator Operator { get; set; }
        /// <summary>
        /// Настройки организации
        /// </summary>
        [JsonProperty("organization")]
        public Organization Organization { get; set; }
        /// <summary>
        /// Настройки ОФД
        /// </summary>
        [JsonProperty("ofd")]
        public Ofd Ofd { get; set; }
        /// <summary>
        /// Настройки устройства
        /// </summary>
        [JsonProperty("device")]
        public Device Device { get; set; }
        /// <summary>
        /// Причина типа
        /// </summary>
        [JsonProperty("reason")]
        public string Reason { get; set; }
        /// <summary>
        /// Ссылка на фискальный док
        /// </summary>
        [JsonProperty("fiscalDocumentNumber")]
        public int FiscalDocumentNumber { get; set; }
    }
    /// <summary>
    /// Ответ к драйверу, отвечает за печать фиксального чека
    /// </summary>
    public class JsonResponse
    {
        /// <summary>
        /// Код ошибки 
        /// </summary>
        [JsonProperty("errors")]
        public Errors Errors { get; set; }
        /// <summary>
        /// Параметры фискализации
        /// </summary>
        [JsonProperty("fiscalParams")]
        public FiscalParams FiscalParams { get; set; }
        /// <summary>
        /// Предуопреждения фискализации
        /// </summary>
        [JsonProperty("warnings")]
        public Warnings Warnings { get; set; }
        /// <summary> 
        /// Статус устройства
        /// </summary>
        [JsonProperty("deviceStatus")]
        public DeviceStatus DeviceStatus { get; set; }
        /// <summary>
        /// Параметры устройства
        /// </summary>
        [JsonProperty("device")]
        public Device Device { get; set; }
        /// <summary>
        /// Параметры организации
        /// </summary>
        [JsonProperty("organization")]
        public Organization Organization { get; set; }
        /// <summary>
        /// Параметры ОФД
        /// </summary>
        [JsonProperty("ofd")]
        public Ofd Ofd { get; set; }
        /// <summary>
        /// Информация о ФН
        /// </summary>
        public FnInfo fnInfo { get; set; }
    }
    /// <summary>
    /// Настройки кассира (Опциональный; обязателен в случае, если в ККТ необходимо проставлять ИНН кассира и наименование должности. 
    /// Если не передан в запросе, то при печати чека в документе будет использоваться кассир, указанный в настройках ККТ; 
    /// Запрещен в случае, если в ККТ не передаются ИНН кассира и наименование должности.)
    /// </summary>
    public class Operator
    {
        /// <summary>
        /// Наименование кассира
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }  
        /// <summary>
        /// ИНН кассира
        /// </summary>
        [JsonProperty("vatin")]
        public string Vatin { get; set; }  
    }
    /// <summary>
    /// Ошибки 
    /// </summary>
    public class Errors 
    {  
        /// <summary> Код ошибки </summary>
        public int documentNumber { get; set; }  
        /// <summary> Дополнительная информация (HEX) </summary>
        public int fnCommandCode { get; set; } 
    }
    /// <summary>
    /// Параметры фискализации
    /// </summary>
    public class FiscalParams 
    {
        /// <summary>Дата и время документа</summary>
        public DateTime fiscalDocumentDateTime { get; set; }
        /// <summary>Номер фискального документа</summary>
        public int fiscalDocumentNumber { get; set; } 
        /// <summary>Фискальный признак</summary>
        public string fiscalDocumentSign { get; set; } 
        /// <summary>Номер фискального чека</summary>
        public int fiscalReceiptNumber { get; set; } 
        /// <summary>Номер ФН</summary>
        public string fnNumber { get; set; } 
        /// <summary>Адрес сайта ФНС</summary>
        public string fnsUrl { get; set; } 
        /// <summary>Количество документов, включая нефискальные</summary>
        public int receiptsCount { get; set; } 
        /// <summary>Регистрационный номер ККТ</summary>
        public string registrationNumber { get; set; } 
        /// <summary>Номер смены</summary>
        public int shiftNumber { get; set; } 
        /// <summary>Сумма чека</summary>
        public double total { get; set; }
    }
    /// <summary>
    /// Предупреждения
    /// </summary>
    public class Warnings 
    { 
        /// <summary>чек не был распечатан из-за ошибки принтера или требуется его перепечатка. 
        /// Все реквизиты документа переданы в ОФД.</summary>
        public bool notPrinted { get; set; } = false;
        /// <summary>чек  напечатан из-за ошибки принтера, а производство расчетов на данной ККТ прекращено, 
        /// поскольку последующая работа ККТ в фискальном режиме невозможна. 
        /// Все реквизиты фискального документа переданы в ОФД.Пользователь должен изъять 
        /// напечатанный бумажный документ и проинформировать орган по контролю за применением ККТ по форме и в сроки,
        /// которые установлены ФНС России;</summary>
        public bool criticalError { get; set; } = false;
        /// <summary>чек напечатан, однако не все его реквизиты были записаны в память ККТ из-за её переполнения.
        /// Все реквизиты документа переданы в ОФД.</summary>
        public bool memoryOverflow { get; set; } = false;
        /// <summary>чек напечатан, но из-за неисправности ККТ она прекращает работу, 
        /// поскольку последующая работа ККТ в фискальном режиме невозможна. 
        /// Все реквизиты фискального документа переданы в ОФД.</summary>
        public bool needReplacement { get; set; } = false;
        /// <summary>чек напечатан, однако ОФД не подтвердил получение реквизитов чека (например, на линии связи отсутствует напряжение).
        /// Все реквизиты переданы в память ККТ.</summary>
        public bool ofdTimeout { get; set; } = false;
        /// <summary>чек напечатан, однако, по независящим от пользователя обстоятельствам ККТ прекращает работу, 
        /// поскольку последующая ее работа в фискальном режиме невозможна, например: 
        /// исчерпаны возможности ФН по созданию и хранению фискальных документов. 
        /// Все реквизиты фискального документа переданы в ОФД.</summary>
        public bool resourceExhausted { get; set; } = false;
    }
    /// <summary>
    /// Параметры чека
    /// </summary>
    public class FiscalCheck
    {
        /// <summary> Тип фискального чека</summary>
        [JsonProperty("type"), JsonConverter(typeof(StringEnumConverter))]
        public CheckType Type { get; set; }
        /// <summary> Тип системы налогообложения </summary>
        [JsonProperty("taxationType"), JsonConverter(typeof(StringEnumConverter))]
        public TaxationTypes TaxationType { get; set; }
        /// <summary> Электронный чек, доступен только при подключении ОФД 1.05 ФФД. Если электронный чек, то чек не будет печататься </summary>
        [JsonProperty("electronically")]
        public bool Electronically { get; set; } = false;
        /// <summary> Данные покупателя</summary>
        [JsonProperty("clientInfo")]
        public ClientInfo ClientInfo { get; set; }
        /// <summary> Данные кассира</summary>
        [JsonProperty("operator")]
        public Operator Operator { get; set; }
        /// <summary>Позиции чека</summary>
        [JsonProperty("items")]
        public Item[] Items { get; set; }
        /// <summary>Оплаты(но некоторые ККТ примут и пустой массив)</summary>
        [JsonProperty("payments")]
        public Payment[] Payments { get; set; }
        /// <summary>Итого по чеку(сумма всех позиций чека с учетом скидок)</summary>
        [JsonProperty("total")]
        public double Total { get; set; }
    }

    /// <summary>
    /// Позиция фискального чека
    /// </summary>
    public class Item
    {
        /// <summary>
        /// Тип позиции (position только если не передаётся оплата)
        /// </summary>
        [JsonProperty("type")]
        public string Type { get; set; }
        /// <summary>
        /// Наименование позиции
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; } 
        /// <summary>
        /// Цена за единицу товара
        /// </summary>
        [JsonProperty("price")]
        public double Price { get; set; } 
        /// <summary>
        /// Количество
        /// </summary>
        [JsonProperty("quantity")]
        public double Quantity { get; set; }  
        /// <summary>
        /// Общая сумма позиции = цена t количество
        /// </summary>
        [JsonProperty("amount")]
        public double Amount { get; set; } 
        /// <summary>
        /// Код единицы измерения, тег 1197 ОФД
        /// </summary>
        [JsonProperty("measurementUnit")]
        public int MeasurementUnit { get; set; } = 0;
        /// <summary>
        /// Описывает, как был произведён расчет позиции, тег 1214 ОФД
        /// </summary>
        [JsonProperty("paymentMethod"), JsonConverter(typeof(StringEnumConverter))]
        public PaymentMethod PaymentMethod { get; set; }
        /// <summary>
        /// Признак предмета расчета, тег 1212 ОФД
        /// </summary>
        [JsonProperty("paymentObject")]
        public string PaymentObject { get; set; } = null;
        /// <summary>
        /// Данные НДС позиции чека
        /// </summary>
        [JsonProperty("tax")]
        public Tax Tax { get; set; }
    }   
    /// <summary>
    /// Данные НДС позиции чека
    /// </summary>
    public class Tax
    {
        /// <summary>
        /// Тип НДС позиции, тег 1199 ОФД
        /// </summary>
        [JsonProperty("type"), JsonConverter(typeof(StringEnumConverter))]
        public TaxType Type { get; set; }
        /// <summary>
        /// Сумма НДС, тег 1200
        /// </summary>
        [JsonProperty("sum")]
        public double Sum { get; set; }
    }
    /// <summary>
    /// Параметры произведенного платежа
    /// </summary>
    public class Payment
    {
        /// <summary>
        /// Тип оплаты, тег 1031 ОФД
        /// </summary>
        [JsonProperty("type"), JsonConverter(typeof(StringEnumConverter))]
        public PayType Type { get; set; }
        /// <summary>
        /// Сумма оплаты
        /// </summary>
        [JsonProperty("sum")]
        public double Sum { get; set; }
    }
    /// <summary>
    /// Ответ запроса - информация о ФН
    /// </summary>
    public class FnInfo 
    { 
        /// <summary>Версия ФФД</summary>
        public string ffdVersion { get; set; } 
        /// <summary>Версия ФФД ФН</summary>
        public string fnFfdVersion { get; set; } 
        /// <summary>Количество зарегистрированных ФД</summary>
        public int numberOfRegistrations { get; set; } 
        /// <summary>Количество оставшихся незарегистрированных ФД</summary>
        public int registrationsRemaining { get; set; } 
        /// <summary>Серийный номер ФН </summary>
        public string serial { get; set; } 
        /// <summary>Дата окончания срока действия ФН</summary>
        public DateTime validityDate { get; set; } 
        /// <summary>Режим запроса, "ИНИЦИАЛИЗАЦИЯ"/"ГОТОВ К ФИСКАЛИЗАЦИИ"/"ФИСКАЛИЗАЦИЯ ЗАКРЫТА"</summary>
        public string livePhase { get; set; } 
        /// <summary>Предупреждения</summary>
        public Warnings warnings { get; set; } 
    }
    /// <summary>
    /// Ответ запроса - состояние устройства
    /// </summary>
    public class DeviceStatus
    {
        /// <summary>ФН заблокирован</summary>
        public bool blocked { get; set; } 
        /// <summary>Открыта крышка</summary>
        public bool coverOpened { get; set; } 
        /// <summary>Текущая дата и время ФН</summary>
        public DateTime currentDateTime { get; set; } 
        /// <summary>Данные о фискализации</summary>
        public bool fiscal { get; set; } 
        /// <summary>Действия с ФН запрещены: 
        /// сбой аппаратной криптографии; 
        /// переполнение ФН в режиме фискализации; 
        /// окончание срока действия ФН;
        /// ошибки СУБД ФН и пр. </summary>
        public bool fnFiscal { get; set; } 
        /// <summary>Наличие ФН</summary>
        public bool fnPresent { get; set; } 
        /// <summary>Наличие бумаги</summary>
        public bool paperPresent { get; set; } 
        /// <summary>Ящик денежный открыт</summary>
        public bool cashDrawerOpened { get; set; } 
        /// <summary>Смена открыта</summary>
        public string shift { get; set; } 
    }
    /// <summary>
    /// Настройки устройства
    /// </summary>
    public class Device
    {
        /// <summary>
        ///  Регистрационный номер ККТ (обязательный тег)
        /// </summary>
        public string registrationNumber { get; set; }
        /// <summary>
        /// Адрес сайта ФНС для проверки ФД (опциональный тег)
        /// </summary>
        public string fnsUrl { get; set; }
        /// <summary>
        ///  Режим работы без передачи ФД (опциональный тег, по умолчанию false)
        /// </summary>
        public bool offlineMode { get; set; } = false;

        /// <summary>
        /// Признак установки и применения в автоматических устройствах
        /// </summary>
        public bool machineInstallation { get; set; } = false;

        /// <summary>
        /// Режим БСО
        /// </summary>
        public bool bso { get; set; } = false;

        /// <summary>
        /// Признак шифрования
        /// </summary>
        public bool encryption { get; set; } = false;

        /// <summary>
        /// Автоматический режим (опциональный тег)
        /// </summary>
        public bool autoMode { get; set; } = false;
        /// <summary>
        /// Номер автомата (опциональный тег)
        /// </summary>
        public string machineNumber { get; set; }

        /// <summary>
        /// Признак Интернет-торговли
        /// </summary>
        public bool internet { get; set; } = false;

        /// <summary>
        /// Признак оказания услуг
        /// </summary>
        public bool service { get; set; } = false;

        /// <summary>
        /// Признак подакцизных товаров
        /// </summary>
        public bool excise { get; set; } = false;

        /// <summary>
        /// Признак проведения азартных игр
        /// </summary>
        public bool gambling { get; set; } = false;

        /// <summary>
        /// Признак проведения лотереи
        /// </summary>
        public bool lottery { get; set; } = false;
        /// <summary>
        /// Тип налогообложения по умолчанию
        /// </summary>
        public string defaultTaxationType { get; set; }
        /// <summary>
        /// Строковое значение версии ФФД
        /// </summary>
        public string ffdVersion { get; set; }  
        /// <summary>
        /// Место расчетов
        /// </summary>
        public string paymentsAddress { get; set; }
    }

    /// <summary> Организация </summary>
    public class Organization
    {
        /// <summary> Наименование организации (Тег "Наименование пользователя" 1048 ОФД)</summary>
        public string name { get; set; }
        /// <summary> ИНН организации (Тег "ИНН пользователя" 1018 ОФД)</summary>
        public string vatin { get; set; }
        /// <summary> Адрес для отправки чека (Тег "Адрес электронной почты отправителя" 1117 ОФД)</summary>
        public string email { get; set; }
        /// <summary> Адрес расчётов (Тег "Адрес расчетов" 1187 ОФД)</summary>
        public string address { get; set; }
        /// <summary> Коды СНО (Тег "Система(ы) налогообложения" 1055 ОФД)</summary>
        public IEnumerable<TaxationTypes> taxationTypes { get; set; }
        /// <summary> Признак агента (Тег "Признак агента" 1057 ОФД)</summary>
        public IEnumerable<Agents> agents { get; set; }
    }

    /// <summary> Оператор фискальных данных </summary>
    public class Ofd
    {
        /// <summary> Название ОФД (по справочнику на сайте ОФД) </summary>
        public string name { get; set; }
        /// <summary> ИНН Ofd </summary>
        public string vatin { get; set; }
        /// <summary> Хост Ofd </summary>
        public string host { get; set; }
        /// <summary> Порт Ofd </summary>
        public int port { get; set; }
        /// <summary> DNS Ofd </summary>
        public string dns { get; set; }
    }
    /// <summary>
    /// Клиент
    /// </summary>
    public class ClientInfo
    {
        /// <summary>
        /// Адрес электронной почты или номер телефона
        /// </summary>
        public string emailOrPhone { get; set; }
        /// <summary>
        /// ИНН клиента (реквизит “ИНН покупателя” 1228 в ФФД 1.2)(используется только для
        /// ФФД версии 1.2)
        /// </summary>
        public string vatin { get; set; }
        /// <summary>
        /// Наименование клиента(реквизит “Покупатель (клиент)” 1227 в ФФД 1.2)(используется только для
        /// ФФД версии 1.2)
        /// </summary>
        public string name { get; set; }
    }

    /// <summary>
    /// Нефискальный чек
    /// </summary>
    public class NonFiscal 
    {
        /// <summary>
        /// Тип печати
        /// </summary>
        public string type { get { return "nonFiscal"; } }
        /// <summary>
        /// Данные для печати
        /// </summary>
        public Barcode items { get; set; }
    }
    /// <summary>
    /// Штрих-код
    /// </summary>
    public class Barcode
    {
        /// <summary>
        /// Тип печати
        /// </summary>
        public string type { get { return "barcode"; } }
        /// <summary>
        /// Строка для печати штрих-кода
        /// </summary>
        public string barcode { get; set; }
        /// <summary>
        /// Тип штрих-кода (8 - QR, 3 - CODE128, 2 - EAN13, 0 - UPC_A)
        /// </summary>
        public string barcodeType { get; set; }

        /// <summary>
        /// Выравнивание: 0 - по левому краю отрезка, 1 - по центру, 2 - по правому краю
        /// </summary>
        public string alignment { get { return "center"; } }
        /// <summary>
        /// Ширина одного бита в точках - 1-6
        /// </summary>
        public int scale { get { return 4; } }
    }
    /// <summary>
    /// Инициализация драйвера
    /// </summary>
    public class DriverSettings
    {
        /// <summary> Пароль доступа - 'Сервисный пароль' в pos.ini </summary>
        public string AccessPassword { get; set; }
        /// <summary> Скорость COM-порта </summary>
        public int BaudRate { get; set; }
        /// <summary> Размер бита COM-порта </summary>
        public int Bits { get; set; }
        /// <summary> Имя com-файла </summary>
        public string ComFile { get; set; }
        /// <summary> IP-адрес </summary>
        public string IPAddress { get; set; }
        /// <summary> IP-порт - как я понял порт eth драйвера </summary>
        public int IPPort { get; set; }
        /// <summary> MAC-адрес </summary>
        public string MACAddress { get; set; }
        /// <summary> Модель ККТ </summary>
        public int Model { get; set; }
        /// <summary> Канал ОФД</summary>
        public int OfdChannel { get; set; }
        /// <summary> Контроль четности и нечетности COM-порта </summary>
        public int Parity { get; set; }
        /// <summary> Номер COM-порта </summary>
        public int Port { get; set; }
        /// <summary> Число стоп-битов COM-порта </summary>
        public int StopBits { get; set; }
        /// <summary> Пароль пользователя - 'Пароль кассира' </summary>
        public string UserPassword { get; set; }
    }
}
