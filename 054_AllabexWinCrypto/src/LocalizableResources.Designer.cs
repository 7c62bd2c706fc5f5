namespace Allabex.WinCrypto {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и пр.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class LocalizableResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal LocalizableResources() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, используемый этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Allabex.WinCrypto.LocalizableResources", typeof(LocalizableResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Переопределяет свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Некорректный ИНН.
        /// </summary>
        public static string CertInfo_fillSubIss_ИНН {
            get {
                return ResourceManager.GetString("CertInfo_fillSubIss_ИНН", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Некорректный ОГРН.
        /// </summary>
        public static string CertInfo_fillSubIss_ОГРН {
            get {
                return ResourceManager.GetString("CertInfo_fillSubIss_ОГРН", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Некорректный СНИЛС.
        /// </summary>
        public static string CertInfo_fillSubIss_СНИЛС {
            get {
                return ResourceManager.GetString("CertInfo_fillSubIss_СНИЛС", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Владелец:.
        /// </summary>
        public static string Utils_RenderMetafileEDSStamp_Владелец_ {
            get {
                return ResourceManager.GetString("Utils_RenderMetafileEDSStamp_Владелец_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Дата подписи:.
        /// </summary>
        public static string Utils_RenderMetafileEDSStamp_Дата_подписи_ {
            get {
                return ResourceManager.GetString("Utils_RenderMetafileEDSStamp_Дата_подписи_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Действителен:.
        /// </summary>
        public static string Utils_RenderMetafileEDSStamp_Действителен_ {
            get {
                return ResourceManager.GetString("Utils_RenderMetafileEDSStamp_Действителен_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на ДОКУМЕНТ ПОДПИСАН.
        /// </summary>
        public static string Utils_RenderMetafileEDSStamp_ДОКУМЕНТ_ПОДПИСАН {
            get {
                return ResourceManager.GetString("Utils_RenderMetafileEDSStamp_ДОКУМЕНТ_ПОДПИСАН", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сертификат:.
        /// </summary>
        public static string Utils_RenderMetafileEDSStamp_Сертификат_ {
            get {
                return ResourceManager.GetString("Utils_RenderMetafileEDSStamp_Сертификат_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на СООБЩЕНИЕ ПОДПИСАНО.
        /// </summary>
        public static string Utils_RenderMetafileEDSStamp_СООБЩЕНИЕ_ПОДПИСАНО {
            get {
                return ResourceManager.GetString("Utils_RenderMetafileEDSStamp_СООБЩЕНИЕ_ПОДПИСАНО", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на ЭЛЕКТРОННОЙ ПОДПИСЬЮ.
        /// </summary>
        public static string Utils_RenderMetafileEDSStamp_ЭЛЕКТРОННОЙ_ПОДПИСЬЮ {
            get {
                return ResourceManager.GetString("Utils_RenderMetafileEDSStamp_ЭЛЕКТРОННОЙ_ПОДПИСЬЮ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на 
        ///Возможно, вышел срок действия лицензии криптопровайдера.
        /// </summary>
        public static string WinCryptoApi_GetCryptographicException_Возможно__вышел_срок_действия_лицензии_криптопровайдера_ {
            get {
                return ResourceManager.GetString("WinCryptoApi_GetCryptographicException_Возможно__вышел_срок_действия_лицензии_криптопров" +
                        "айдера_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на 
        ///Возможно, превышено число попыток ввода пароля контейнера закрытого ключа.
        /// </summary>
        public static string WinCryptoApi_GetCryptographicException_Возможно__превышено_число_попыток_ввода_пароля_контейнера_закрытого_ключа_ {
            get {
                return ResourceManager.GetString("WinCryptoApi_GetCryptographicException_Возможно__превышено_число_попыток_ввода_пароля_кон" +
                        "тейнера_закрытого_ключа_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на 
        ///Не удалось получить доступ к контейнеру закрытого ключа, некорректный пин-код.
        /// </summary>
        public static string WinCryptoApi_GetCryptographicException_Не_удалось_получить_доступ_к_контейнеру_закрытого_ключа__некорректный_пин_код_ {
            get {
                return ResourceManager.GetString("WinCryptoApi_GetCryptographicException_Не_удалось_получить_доступ_к_контейнеру_закрытого_" +
                        "ключа__некорректный_пин_код_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на 
        ///Неверная подпись. Текущие данные отличаются от подписанных.
        /// </summary>
        public static string WinCryptoApi_GetCryptographicException_Неверная_подпись__Текущие_данные_отличаются_от_подписанных_ {
            get {
                return ResourceManager.GetString("WinCryptoApi_GetCryptographicException_Неверная_подпись__Текущие_данные_отличаются_от_под" +
                        "писанных_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на 
        ///Проверьте, вставлен ли носитель закрытого ключа в компьютер. Возможно, необходимо удалить сохраненные пароли контейнеров закрытых ключей.
        /// </summary>
        public static string WinCryptoApi_GetCryptographicException_Проверьте__вставлен_ли_носитель_закрытого_ключа_в_компьютер__Возможно__необходимо_удалить_сохраненные_пароли_контейнеров_закрытых_ключей_ {
            get {
                return ResourceManager.GetString("WinCryptoApi_GetCryptographicException_Проверьте__вставлен_ли_носитель_закрытого_ключа_в_" +
                        "компьютер__Возможно__необходимо_удалить_сохраненные_пароли_контейнеров_закрыт" +
                        "ых_ключей_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на 
        ///Установите криптопровайдер, поддерживающий алгоритм выбранного сертификата.
        /// </summary>
        public static string WinCryptoApi_GetCryptographicException_Установите_криптопровайдер__поддерживающий_алгоритм_выбранного_сертификата_ {
            get {
                return ResourceManager.GetString("WinCryptoApi_GetCryptographicException_Установите_криптопровайдер__поддерживающий_алгоритм" +
                        "_выбранного_сертификата_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Неизвестная ошибка: {0}.
        /// </summary>
        public static string WinCryptoApi_GetErrorMessage_Неизвестная_ошибка____0__ {
            get {
                return ResourceManager.GetString("WinCryptoApi_GetErrorMessage_Неизвестная_ошибка____0__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Проверка сертификата не удалась. Отсутствует сертификат..
        /// </summary>
        public static string WinCryptoChecker_CheckCertificate_Проверка_сертификата_не_удалась__Отсутствует_сертификат_ {
            get {
                return ResourceManager.GetString("WinCryptoChecker_CheckCertificate_Проверка_сертификата_не_удалась__Отсутствует_сертификат_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Назначение сертификата не соответствует необходимому.
        /// </summary>
        public static string WinCryptoChecker_CheckCertificateChain_Назначение_сертификата_не_соответствует_необходимому_ {
            get {
                return ResourceManager.GetString("WinCryptoChecker_CheckCertificateChain_Назначение_сертификата_не_соответствует_необходимо" +
                        "му_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сертификат не отозван.
        /// </summary>
        public static string WinCryptoChecker_CheckCertificateChain_Сертификат_не_отозван_ {
            get {
                return ResourceManager.GetString("WinCryptoChecker_CheckCertificateChain_Сертификат_не_отозван_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Срок действия закрытого ключа истек.
        /// </summary>
        public static string WinCryptoChecker_CheckCertificateChain_Срок_действия_закрытого_ключа_истек_ {
            get {
                return ResourceManager.GetString("WinCryptoChecker_CheckCertificateChain_Срок_действия_закрытого_ключа_истек_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Срок действия закрытого ключа истёк.
        /// </summary>
        public static string WinCryptoChecker_CheckCertificateChain_Срок_действия_закрытого_ключа_истёк_ {
            get {
                return ResourceManager.GetString("WinCryptoChecker_CheckCertificateChain_Срок_действия_закрытого_ключа_истёк_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка поиска сертификата ({2}) в хранилище {0} / {1} - {3}.
        /// </summary>
        public static string WinCryptoChecker_CheckCertificateInStorage_Ошибка_поиска_сертификата__2__в_хранилище__0___1_____3_ {
            get {
                return ResourceManager.GetString("WinCryptoChecker_CheckCertificateInStorage_Ошибка_поиска_сертификата__2__в_хранилище__0__" +
                        "_1_____3_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сертификат {0} не найден в хранилище.
        /// </summary>
        public static string WinCryptoChecker_CheckCertificateInStorage_Сертификат__0__не_найден_в_хранилище {
            get {
                return ResourceManager.GetString("WinCryptoChecker_CheckCertificateInStorage_Сертификат__0__не_найден_в_хранилище", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сертификат ({2}) найден в хранилище {0} / {1}.
        /// </summary>
        public static string WinCryptoChecker_CheckCertificateInStorage_Сертификат__2__найден_в_хранилище__0___1_ {
            get {
                return ResourceManager.GetString("WinCryptoChecker_CheckCertificateInStorage_Сертификат__2__найден_в_хранилище__0___1_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сертификат найден..
        /// </summary>
        public static string WinCryptoChecker_CheckCertificateInStorage_Сертификат_найден_ {
            get {
                return ResourceManager.GetString("WinCryptoChecker_CheckCertificateInStorage_Сертификат_найден_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сертификат не найден в хранилище..
        /// </summary>
        public static string WinCryptoChecker_CheckCertificateInStorage_Сертификат_не_найден_в_хранилище_ {
            get {
                return ResourceManager.GetString("WinCryptoChecker_CheckCertificateInStorage_Сертификат_не_найден_в_хранилище_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Дополнительные вложенные сертификаты.
        /// </summary>
        public static string WinCryptoCheckerPkcs7_Attrs_Дополнительные_вложенные_сертификаты {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_Attrs_Дополнительные_вложенные_сертификаты", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Штамп времени на доказательства подписи.
        /// </summary>
        public static string WinCryptoCheckerPkcs7_Attrs_Штамп_времени_на_доказательства_подписи {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_Attrs_Штамп_времени_на_доказательства_подписи", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Штамп времени на подпись.
        /// </summary>
        public static string WinCryptoCheckerPkcs7_Attrs_Штамп_времени_на_подпись {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_Attrs_Штамп_времени_на_подпись", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подпись верна..
        /// </summary>
        public static string WinCryptoCheckerPkcs7_Check_Подпись_верна_ {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_Check_Подпись_верна_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Общий статус подписи.
        /// </summary>
        public static string WinCryptoCheckerPkcs7_GetHtmlProtocol_Общий_статус_подписи {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_GetHtmlProtocol_Общий_статус_подписи", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Одна или несколько проверок окончились неудачей.
        /// </summary>
        public static string WinCryptoCheckerPkcs7_GetHtmlProtocol_Одна_или_несколько_проверок_окончились_неудачей {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_GetHtmlProtocol_Одна_или_несколько_проверок_окончились_неудачей", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Параметры подписи.
        /// </summary>
        public static string WinCryptoCheckerPkcs7_GetHtmlProtocol_Параметры_подписи {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_GetHtmlProtocol_Параметры_подписи", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подписи.
        /// </summary>
        public static string WinCryptoCheckerPkcs7_GetHtmlProtocol_Подписи {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_GetHtmlProtocol_Подписи", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подпись верна.
        /// </summary>
        public static string WinCryptoCheckerPkcs7_GetHtmlProtocol_Подпись_верна {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_GetHtmlProtocol_Подпись_верна", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Статус.
        /// </summary>
        public static string WinCryptoCheckerPkcs7_GetHtmlProtocol_Статус {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_GetHtmlProtocol_Статус", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Статус проверки математической корректности.
        /// </summary>
        public static string WinCryptoCheckerPkcs7_GetHtmlProtocol_Статус_проверки_математической_корректности {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_GetHtmlProtocol_Статус_проверки_математической_корректности", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Статус проверки сертификата.
        /// </summary>
        public static string WinCryptoCheckerPkcs7_GetHtmlProtocol_Статус_проверки_сертификата {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_GetHtmlProtocol_Статус_проверки_сертификата", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Атрибуты.
        /// </summary>
        public static string WinCryptoCheckerPkcs7_HtmlSignerAtts_Атрибуты {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_HtmlSignerAtts_Атрибуты", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Алгоритм открытого ключа.
        /// </summary>
        public static string WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Алгоритм_открытого_ключа {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Алгоритм_открытого_ключа", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Версия.
        /// </summary>
        public static string WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Версия {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Версия", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Владелец.
        /// </summary>
        public static string WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Владелец {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Владелец", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Действителен по.
        /// </summary>
        public static string WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Действителен_по {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Действителен_по", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Действителен с.
        /// </summary>
        public static string WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Действителен_с {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Действителен_с", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Значение.
        /// </summary>
        public static string WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Значение {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Значение", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Значение открытого ключа.
        /// </summary>
        public static string WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Значение_открытого_ключа {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Значение_открытого_ключа", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Издатель.
        /// </summary>
        public static string WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Издатель {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Издатель", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Информация о сертификате.
        /// </summary>
        public static string WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Информация_о_сертификате {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Информация_о_сертификате", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на (критическое).
        /// </summary>
        public static string WinCryptoCheckerPkcs7_HtmlSignerCertInfo_критическое_расширение {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_HtmlSignerCertInfo_критическое_расширение", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Открытый ключ.
        /// </summary>
        public static string WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Открытый_ключ {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Открытый_ключ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Параметры сертификата.
        /// </summary>
        public static string WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Параметры_сертификата {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Параметры_сертификата", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Расширения.
        /// </summary>
        public static string WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Расширения_сертификата {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Расширения_сертификата", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Серийный номер.
        /// </summary>
        public static string WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Серийный_номер {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Серийный_номер", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сертификат подписи.
        /// </summary>
        public static string WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Сертификат_подписи {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Сертификат_подписи", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Алгоритм подписи.
        /// </summary>
        public static string WinCryptoCheckerPkcs7_HtmlSignerInfo_Алгоритм_подписи {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_HtmlSignerInfo_Алгоритм_подписи", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Алгоритм хэширования.
        /// </summary>
        public static string WinCryptoCheckerPkcs7_HtmlSignerInfo_Алгоритм_хэширования {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_HtmlSignerInfo_Алгоритм_хэширования", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Версия.
        /// </summary>
        public static string WinCryptoCheckerPkcs7_HtmlSignerInfo_Версия {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_HtmlSignerInfo_Версия", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Значение зашифрованного хэша.
        /// </summary>
        public static string WinCryptoCheckerPkcs7_HtmlSignerInfo_Значение_зашифрованного_хэша {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_HtmlSignerInfo_Значение_зашифрованного_хэша", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Издатель.
        /// </summary>
        public static string WinCryptoCheckerPkcs7_HtmlSignerInfo_Издатель {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_HtmlSignerInfo_Издатель", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Серийный номер.
        /// </summary>
        public static string WinCryptoCheckerPkcs7_HtmlSignerInfo_Серийный_номер {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_HtmlSignerInfo_Серийный_номер", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Хэш данных не совпадает..
        /// </summary>
        public static string WinCryptoCheckerXml_CheckHashInXml_Хэш_данных_не_совпадает_ {
            get {
                return ResourceManager.GetString("WinCryptoCheckerXml_CheckHashInXml_Хэш_данных_не_совпадает_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Неверная подпись 
        ///{0}.
        /// </summary>
        public static string WinCryptoCheckerXml_CheckSignatureInXml_Неверная_подпись_ {
            get {
                return ResourceManager.GetString("WinCryptoCheckerXml_CheckSignatureInXml_Неверная_подпись_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подпись корректна..
        /// </summary>
        public static string WinCryptoCheckerXml_CheckSignatureInXml_Подпись_верна_ {
            get {
                return ResourceManager.GetString("WinCryptoCheckerXml_CheckSignatureInXml_Подпись_верна_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не найден алгоритм хэширования.
        /// </summary>
        public static string WinCryptoHash_CreateHash_Не_найден_алгоритм_хэширования {
            get {
                return ResourceManager.GetString("WinCryptoHash_CreateHash_Не_найден_алгоритм_хэширования", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось найти закрытый ключ по.
        /// </summary>
        public static string WinCryptoProvider_DetermineProvider_Не_удалось_найти_закрытый_ключ_по {
            get {
                return ResourceManager.GetString("WinCryptoProvider_DetermineProvider_Не_удалось_найти_закрытый_ключ_по", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Проверьте, вставлен ли контейнер закрытого ключа в компьютер.
        /// </summary>
        public static string WinCryptoProvider_DetermineProvider_Проверьте__вставлен_ли_контейнер_закрытого_ключа_в_компьютер {
            get {
                return ResourceManager.GetString("WinCryptoProvider_DetermineProvider_Проверьте__вставлен_ли_контейнер_закрытого_ключа_в_ком" +
                        "пьютер", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на  сертификату.
        /// </summary>
        public static string WinCryptoProvider_DetermineProvider_сертификату {
            get {
                return ResourceManager.GetString("WinCryptoProvider_DetermineProvider_сертификату", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не найден криптопровайдер, поддерживающий алгоритм хэширования ({0}).
        /// </summary>
        public static string WinCryptoProvider_GetProviderByHashAlg_Не_найден_криптопровайдер_поддерживающий_алгоритм_хэширования__0_ {
            get {
                return ResourceManager.GetString("WinCryptoProvider_GetProviderByHashAlg_Не_найден_криптопровайдер_поддерживающий_алгоритм_" +
                        "хэширования__0_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Тип подписываемых данных неопределен.
        /// </summary>
        public static string WinCryptoSigner_GetSigner_Тип_подписываемых_данных_неопределен {
            get {
                return ResourceManager.GetString("WinCryptoSigner_GetSigner_Тип_подписываемых_данных_неопределен", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Криптопровайдер выбранного сертификата не поддерживает алгоритм хэширования ({0}).
        /// </summary>
        public static string WinCryptoTypeSignHash_SignData_Криптопровайдер_выбранного_сертификата_не_поддерживает_алгоритм_хэширования__0_ {
            get {
                return ResourceManager.GetString("WinCryptoTypeSignHash_SignData_Криптопровайдер_выбранного_сертификата_не_поддерживает_алго" +
                        "ритм_хэширования__0_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вероятно, срок действия закрытого ключа истёк. Протестируйте контейнер закрытого ключа.
        /// </summary>
        public static string WinCryptoTypeSignPkcs7_MsgOpenToEncode_Вероятно_срок_действия_закрытого_ключа_истёк__Протестируйте_контейнер_закрытого_ключа_ {
            get {
                return ResourceManager.GetString("WinCryptoTypeSignPkcs7_MsgOpenToEncode_Вероятно_срок_действия_закрытого_ключа_истёк__Протес" +
                        "тируйте_контейнер_закрытого_ключа_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не найден алгоритм хэширования.
        /// </summary>
        public static string WinCryptoTypeSignPkcs7_SignData_Не_найден_алгоритм_хэширования {
            get {
                return ResourceManager.GetString("WinCryptoTypeSignPkcs7_SignData_Не_найден_алгоритм_хэширования", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вероятно, срок действия закрытого ключа истёк ({0}). Протестируйте контейнер закрытого ключа.
        /// </summary>
        public static string Вероятно_срок_действия_закрытого_ключа_истёк___0____Протестируйте_контейнер_закрытого_ключа_ {
            get {
                return ResourceManager.GetString("Вероятно_срок_действия_закрытого_ключа_истёк___0____Протестируйте_контейнер_закрытого_ключа" +
                        "_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вероятно, срок действия КОНТЕЙНЕРА закрытого ключа истёк. Протестируйте контейнер закрытого ключа.
        /// </summary>
        public static string Вероятно_срок_действия_КОНТЕЙНЕРА_закрытого_ключа_истёк__Протестируйте_контейнер_закрытого_ключа_ {
            get {
                return ResourceManager.GetString("Вероятно_срок_действия_КОНТЕЙНЕРА_закрытого_ключа_истёк__Протестируйте_контейнер_закрытого_" +
                        "ключа_", resourceCulture);
            }
        }
    }
}
