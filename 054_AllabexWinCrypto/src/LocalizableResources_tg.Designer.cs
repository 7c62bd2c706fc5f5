namespace Allabex.WinCrypto {
    using System.Diagnostics;
    using System.Web;
    using System.Web.Caching;
    using System.Web.Security;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    
    
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс был автоматически создан при помощи StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и перезапустите ResGen
    // передав параметр /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class LocalizableResources_tg {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal LocalizableResources_tg() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Allabex.WinCrypto.LocalizableResources.tg", typeof(LocalizableResources_tg).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;, ИНН&quot;.
        /// </summary>
        internal static string CertInfo_fillSubIss_ИНН {
            get {
                return ResourceManager.GetString("CertInfo_fillSubIss_ИНН", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;, ОГРН&quot;.
        /// </summary>
        internal static string CertInfo_fillSubIss_ОГРН {
            get {
                return ResourceManager.GetString("CertInfo_fillSubIss_ОГРН", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;, СНИЛС&quot;.
        /// </summary>
        internal static string CertInfo_fillSubIss_СНИЛС {
            get {
                return ResourceManager.GetString("CertInfo_fillSubIss_СНИЛС", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Владелец &quot;.
        /// </summary>
        internal static string Utils_RenderMetafileEDSStamp_Владелец_ {
            get {
                return ResourceManager.GetString("Utils_RenderMetafileEDSStamp_Владелец_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot; по состоянию на &quot;.
        /// </summary>
        internal static string Utils_RenderMetafileEDSStamp_Дата_подписи_ {
            get {
                return ResourceManager.GetString("Utils_RenderMetafileEDSStamp_Дата_подписи_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;действителен по &quot;.
        /// </summary>
        internal static string Utils_RenderMetafileEDSStamp_Действителен_ {
            get {
                return ResourceManager.GetString("Utils_RenderMetafileEDSStamp_Действителен_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;ДОКУМЕНТ ПОДПИСАН&quot;.
        /// </summary>
        internal static string Utils_RenderMetafileEDSStamp_ДОКУМЕНТ_ПОДПИСАН {
            get {
                return ResourceManager.GetString("Utils_RenderMetafileEDSStamp_ДОКУМЕНТ_ПОДПИСАН", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Сертификат &quot;.
        /// </summary>
        internal static string Utils_RenderMetafileEDSStamp_Сертификат_ {
            get {
                return ResourceManager.GetString("Utils_RenderMetafileEDSStamp_Сертификат_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;СООБЩЕНИЕ ПОДПИСАНО&quot;.
        /// </summary>
        internal static string Utils_RenderMetafileEDSStamp_СООБЩЕНИЕ_ПОДПИСАНО {
            get {
                return ResourceManager.GetString("Utils_RenderMetafileEDSStamp_СООБЩЕНИЕ_ПОДПИСАНО", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;ЭЛЕКТРОННОЙ ПОДПИСЬЮ&quot;.
        /// </summary>
        internal static string Utils_RenderMetafileEDSStamp_ЭЛЕКТРОННОЙ_ПОДПИСЬЮ {
            get {
                return ResourceManager.GetString("Utils_RenderMetafileEDSStamp_ЭЛЕКТРОННОЙ_ПОДПИСЬЮ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Возможно, вышел срок действия лицензии криптопровайдера&quot;.
        /// </summary>
        internal static string WinCryptoApi_GetCryptographicException_Возможно__вышел_срок_действия_лицензии_криптопровайдера_ {
            get {
                return ResourceManager.GetString("WinCryptoApi_GetCryptographicException_Возможно__вышел_срок_действия_лицензии_криптопров" +
                        "айдера_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Возможно, превышено число попыток ввода пароля контейнера закрытого ключа.&quot;.
        /// </summary>
        internal static string WinCryptoApi_GetCryptographicException_Возможно__превышено_число_попыток_ввода_пароля_контейнера_закрытого_ключа_ {
            get {
                return ResourceManager.GetString("WinCryptoApi_GetCryptographicException_Возможно__превышено_число_попыток_ввода_пароля_кон" +
                        "тейнера_закрытого_ключа_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Не удалось получить доступ к контейнеру закрытого ключа - некорректный пин-код&quot;.
        /// </summary>
        internal static string WinCryptoApi_GetCryptographicException_Не_удалось_получить_доступ_к_контейнеру_закрытого_ключа__некорректный_пин_код_ {
            get {
                return ResourceManager.GetString("WinCryptoApi_GetCryptographicException_Не_удалось_получить_доступ_к_контейнеру_закрытого" +
                        "_ключа__некорректный_пин_код_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Неверная подпись - Текущие данные отличаются от подписанных&quot;.
        /// </summary>
        internal static string WinCryptoApi_GetCryptographicException_Неверная_подпись__Текущие_данные_отличаются_от_подписанных_ {
            get {
                return ResourceManager.GetString("WinCryptoApi_GetCryptographicException_Неверная_подпись__Текущие_данные_отличаются_от_по" +
                        "дписанных_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Проверьте, вставлен ли носитель закрытого ключа в компьютер. Возможно, необходимо удалить сохраненные пароли контейнеров закрытых ключей&quot;.
        /// </summary>
        internal static string WinCryptoApi_GetCryptographicException_Проверьте__вставлен_ли_носитель_закрытого_ключа_в_компьютер__Возможно__необходимо_удалить_сохраненные_пароли_контейнеров_закрытых_ключей_ {
            get {
                return ResourceManager.GetString("WinCryptoApi_GetCryptographicException_Проверьте__вставлен_ли_носитель_закрытого_ключа_в" +
                        "_компьютер__Возможно__необходимо_удалить_сохраненные_пароли_контейнеров_закрыты" +
                        "х_ключей_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Установите криптопровайдер, поддерживающий алгоритм выбранного сертификата.&quot;.
        /// </summary>
        internal static string WinCryptoApi_GetCryptographicException_Установите_криптопровайдер__поддерживающий_алгоритм_выбранного_сертификата_ {
            get {
                return ResourceManager.GetString("WinCryptoApi_GetCryptographicException_Установите_криптопровайдер__поддерживающий_алгори" +
                        "тм_выбранного_сертификата_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Неизвестная ошибка ({0})!&quot;.
        /// </summary>
        internal static string WinCryptoApi_GetErrorMessage_Неизвестная_ошибка____0__ {
            get {
                return ResourceManager.GetString("WinCryptoApi_GetErrorMessage_Неизвестная_ошибка____0__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Проверка сертификата не удалась! Отсутствует сертификат.&quot;.
        /// </summary>
        internal static string WinCryptoChecker_CheckCertificate_Проверка_сертификата_не_удалась__Отсутствует_сертификат_ {
            get {
                return ResourceManager.GetString("WinCryptoChecker_CheckCertificate_Проверка_сертификата_не_удалась__Отсутствует_сертификат" +
                        "_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Назначение сертификата не соответствует необходимому.&quot;.
        /// </summary>
        internal static string WinCryptoChecker_CheckCertificateChain_Назначение_сертификата_не_соответствует_необходимому_ {
            get {
                return ResourceManager.GetString("WinCryptoChecker_CheckCertificateChain_Назначение_сертификата_не_соответствует_необходимо" +
                        "му_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Сертификат не отозван.&quot;.
        /// </summary>
        internal static string WinCryptoChecker_CheckCertificateChain_Сертификат_не_отозван_ {
            get {
                return ResourceManager.GetString("WinCryptoChecker_CheckCertificateChain_Сертификат_не_отозван_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Срок действия закрытого ключа истек.&quot;.
        /// </summary>
        internal static string WinCryptoChecker_CheckCertificateChain_Срок_действия_закрытого_ключа_истек_ {
            get {
                return ResourceManager.GetString("WinCryptoChecker_CheckCertificateChain_Срок_действия_закрытого_ключа_истек_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Срок действия закрытого ключа истёк.&quot;.
        /// </summary>
        internal static string WinCryptoChecker_CheckCertificateChain_Срок_действия_закрытого_ключа_истёк_ {
            get {
                return ResourceManager.GetString("WinCryptoChecker_CheckCertificateChain_Срок_действия_закрытого_ключа_истёк_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Ошибка поиска сертификата {2} в хранилище {0} / {1} -&gt; ({3}).&quot;.
        /// </summary>
        internal static string WinCryptoChecker_CheckCertificateInStorage_Ошибка_поиска_сертификата__2__в_хранилище__0___1_____3_ {
            get {
                return ResourceManager.GetString("WinCryptoChecker_CheckCertificateInStorage_Ошибка_поиска_сертификата__2__в_хранилище__0___" +
                        "1_____3_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Сертификат {0} не найден в хранилище&quot;.
        /// </summary>
        internal static string WinCryptoChecker_CheckCertificateInStorage_Сертификат__0__не_найден_в_хранилище {
            get {
                return ResourceManager.GetString("WinCryptoChecker_CheckCertificateInStorage_Сертификат__0__не_найден_в_хранилище", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Сертификат {2} найден в хранилище {0} / {1}&quot;.
        /// </summary>
        internal static string WinCryptoChecker_CheckCertificateInStorage_Сертификат__2__найден_в_хранилище__0___1_ {
            get {
                return ResourceManager.GetString("WinCryptoChecker_CheckCertificateInStorage_Сертификат__2__найден_в_хранилище__0___1_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Сертификат найден&quot;.
        /// </summary>
        internal static string WinCryptoChecker_CheckCertificateInStorage_Сертификат_найден_ {
            get {
                return ResourceManager.GetString("WinCryptoChecker_CheckCertificateInStorage_Сертификат_найден_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Сертификат не найден в хранилище.&quot;.
        /// </summary>
        internal static string WinCryptoChecker_CheckCertificateInStorage_Сертификат_не_найден_в_хранилище_ {
            get {
                return ResourceManager.GetString("WinCryptoChecker_CheckCertificateInStorage_Сертификат_не_найден_в_хранилище_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Дополнительные вложенные сертификаты&quot;.
        /// </summary>
        internal static string WinCryptoCheckerPkcs7_Attrs_Дополнительные_вложенные_сертификаты {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_Attrs_Дополнительные_вложенные_сертификаты", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Штамп времени на доказательства подписи&quot;.
        /// </summary>
        internal static string WinCryptoCheckerPkcs7_Attrs_Штамп_времени_на_доказательства_подписи {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_Attrs_Штамп_времени_на_доказательства_подписи", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Штамп времени на подпись&quot;.
        /// </summary>
        internal static string WinCryptoCheckerPkcs7_Attrs_Штамп_времени_на_подпись {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_Attrs_Штамп_времени_на_подпись", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Подпись верна.&quot;.
        /// </summary>
        internal static string WinCryptoCheckerPkcs7_Check_Подпись_верна_ {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_Check_Подпись_верна_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Общий статус подписи&quot;.
        /// </summary>
        internal static string WinCryptoCheckerPkcs7_GetHtmlProtocol_Общий_статус_подписи {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_GetHtmlProtocol_Общий_статус_подписи", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Одна или несколько проверок окончились неудачей.&quot;.
        /// </summary>
        internal static string WinCryptoCheckerPkcs7_GetHtmlProtocol_Одна_или_несколько_проверок_окончились_неудачей {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_GetHtmlProtocol_Одна_или_несколько_проверок_окончились_неудачей", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Параметры подписи&quot;.
        /// </summary>
        internal static string WinCryptoCheckerPkcs7_GetHtmlProtocol_Параметры_подписи {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_GetHtmlProtocol_Параметры_подписи", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Подписи&quot;.
        /// </summary>
        internal static string WinCryptoCheckerPkcs7_GetHtmlProtocol_Подписи {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_GetHtmlProtocol_Подписи", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Подпись верна.&quot;.
        /// </summary>
        internal static string WinCryptoCheckerPkcs7_GetHtmlProtocol_Подпись_верна {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_GetHtmlProtocol_Подпись_верна", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Статус&quot;.
        /// </summary>
        internal static string WinCryptoCheckerPkcs7_GetHtmlProtocol_Статус {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_GetHtmlProtocol_Статус", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Статус проверки математической корректности&quot;.
        /// </summary>
        internal static string WinCryptoCheckerPkcs7_GetHtmlProtocol_Статус_проверки_математической_корректности {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_GetHtmlProtocol_Статус_проверки_математической_корректности", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Статус проверки сертификата&quot;.
        /// </summary>
        internal static string WinCryptoCheckerPkcs7_GetHtmlProtocol_Статус_проверки_сертификата {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_GetHtmlProtocol_Статус_проверки_сертификата", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Атрибуты&quot;.
        /// </summary>
        internal static string WinCryptoCheckerPkcs7_HtmlSignerAtts_Атрибуты {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_HtmlSignerAtts_Атрибуты", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Алгоритм открытого ключа&quot;.
        /// </summary>
        internal static string WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Алгоритм_открытого_ключа {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Алгоритм_открытого_ключа", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Версия&quot;.
        /// </summary>
        internal static string WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Версия {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Версия", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Владелец&quot;.
        /// </summary>
        internal static string WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Владелец {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Владелец", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Действителен по&quot;.
        /// </summary>
        internal static string WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Действителен_по {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Действителен_по", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Действителен с&quot;.
        /// </summary>
        internal static string WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Действителен_с {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Действителен_с", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Значение&quot;.
        /// </summary>
        internal static string WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Значение {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Значение", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Значение открытого ключа&quot;.
        /// </summary>
        internal static string WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Значение_открытого_ключа {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Значение_открытого_ключа", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Издатель&quot;.
        /// </summary>
        internal static string WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Издатель {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Издатель", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Информация о сертификате&quot;.
        /// </summary>
        internal static string WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Информация_о_сертификате {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Информация_о_сертификате", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;(критическое расширение)&quot;.
        /// </summary>
        internal static string WinCryptoCheckerPkcs7_HtmlSignerCertInfo_критическое_расширение {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_HtmlSignerCertInfo_критическое_расширение", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Открытый ключ&quot;.
        /// </summary>
        internal static string WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Открытый_ключ {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Открытый_ключ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Параметры сертификата&quot;.
        /// </summary>
        internal static string WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Параметры_сертификата {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Параметры_сертификата", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Расширения сертификата&quot;.
        /// </summary>
        internal static string WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Расширения_сертификата {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Расширения_сертификата", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Серийный номер&quot;.
        /// </summary>
        internal static string WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Серийный_номер {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Серийный_номер", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Сертификат подписи&quot;.
        /// </summary>
        internal static string WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Сертификат_подписи {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_HtmlSignerCertInfo_Сертификат_подписи", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Алгоритм подписи&quot;.
        /// </summary>
        internal static string WinCryptoCheckerPkcs7_HtmlSignerInfo_Алгоритм_подписи {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_HtmlSignerInfo_Алгоритм_подписи", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Алгоритм хэширования&quot;.
        /// </summary>
        internal static string WinCryptoCheckerPkcs7_HtmlSignerInfo_Алгоритм_хэширования {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_HtmlSignerInfo_Алгоритм_хэширования", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Версия&quot;.
        /// </summary>
        internal static string WinCryptoCheckerPkcs7_HtmlSignerInfo_Версия {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_HtmlSignerInfo_Версия", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Значение зашифрованного хэша&quot;.
        /// </summary>
        internal static string WinCryptoCheckerPkcs7_HtmlSignerInfo_Значение_зашифрованного_хэша {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_HtmlSignerInfo_Значение_зашифрованного_хэша", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Издатель&quot;.
        /// </summary>
        internal static string WinCryptoCheckerPkcs7_HtmlSignerInfo_Издатель {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_HtmlSignerInfo_Издатель", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Серийный номер&quot;.
        /// </summary>
        internal static string WinCryptoCheckerPkcs7_HtmlSignerInfo_Серийный_номер {
            get {
                return ResourceManager.GetString("WinCryptoCheckerPkcs7_HtmlSignerInfo_Серийный_номер", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Хэш данных не совпадает&quot;.
        /// </summary>
        internal static string WinCryptoCheckerXml_CheckHashInXml_Хэш_данных_не_совпадает_ {
            get {
                return ResourceManager.GetString("WinCryptoCheckerXml_CheckHashInXml_Хэш_данных_не_совпадает_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Неверная подпись.&quot;.
        /// </summary>
        internal static string WinCryptoCheckerXml_CheckSignatureInXml_Неверная_подпись_ {
            get {
                return ResourceManager.GetString("WinCryptoCheckerXml_CheckSignatureInXml_Неверная_подпись_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Подпись верна.&quot;.
        /// </summary>
        internal static string WinCryptoCheckerXml_CheckSignatureInXml_Подпись_верна_ {
            get {
                return ResourceManager.GetString("WinCryptoCheckerXml_CheckSignatureInXml_Подпись_верна_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Не найден алгоритм хэширования.&quot;.
        /// </summary>
        internal static string WinCryptoHash_CreateHash_Не_найден_алгоритм_хэширования {
            get {
                return ResourceManager.GetString("WinCryptoHash_CreateHash_Не_найден_алгоритм_хэширования", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Не удалось найти закрытый ключ, связанный с сертификатом: &quot;.
        /// </summary>
        internal static string WinCryptoProvider_DetermineProvider_Не_удалось_найти_закрытый_ключ_по {
            get {
                return ResourceManager.GetString("WinCryptoProvider_DetermineProvider_Не_удалось_найти_закрытый_ключ_по", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Проверьте, вставлен ли контейнер закрытого ключа в компьютер&quot;.
        /// </summary>
        internal static string WinCryptoProvider_DetermineProvider_Проверьте__вставлен_ли_контейнер_закрытого_ключа_в_компьютер {
            get {
                return ResourceManager.GetString("WinCryptoProvider_DetermineProvider_Проверьте__вставлен_ли_контейнер_закрытого_ключа_в_ко" +
                        "мпьютер", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;сертификату&quot;.
        /// </summary>
        internal static string WinCryptoProvider_DetermineProvider_сертификату {
            get {
                return ResourceManager.GetString("WinCryptoProvider_DetermineProvider_сертификату", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Не найден криптопровайдер, поддерживающий алгоритм хэширования = {0}.&quot;.
        /// </summary>
        internal static string WinCryptoProvider_GetProviderByHashAlg_Не_найден_криптопровайдер_поддерживающий_алгоритм_хэширования__0_ {
            get {
                return ResourceManager.GetString("WinCryptoProvider_GetProviderByHashAlg_Не_найден_криптопровайдер_поддерживающий_алгоритм" +
                        "_хэширования__0_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Тип подписываемых данных неопределен.&quot;.
        /// </summary>
        internal static string WinCryptoSigner_GetSigner_Тип_подписываемых_данных_неопределен {
            get {
                return ResourceManager.GetString("WinCryptoSigner_GetSigner_Тип_подписываемых_данных_неопределен", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Криптопровайдер выбранного сертификата не поддерживает алгоритм хэширования = {0}.&quot;.
        /// </summary>
        internal static string WinCryptoTypeSignHash_SignData_Криптопровайдер_выбранного_сертификата_не_поддерживает_алгоритм_хэширования__0_ {
            get {
                return ResourceManager.GetString("WinCryptoTypeSignHash_SignData_Криптопровайдер_выбранного_сертификата_не_поддерживает_алг" +
                        "оритм_хэширования__0_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;В msg:{0} Вероятно, срок действия закрытого ключа истёк. Протестируйте контейнер закрытого ключа.&quot;.
        /// </summary>
        internal static string WinCryptoTypeSignPkcs7_MsgOpenToEncode_Вероятно_срок_действия_закрытого_ключа_истёк__Протестируйте_контейнер_закрытого_ключа_ {
            get {
                return ResourceManager.GetString("WinCryptoTypeSignPkcs7_MsgOpenToEncode_Вероятно_срок_действия_закрытого_ключа_истёк__Прот" +
                        "естируйте_контейнер_закрытого_ключа_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Не найден алгоритм хэширования.&quot;.
        /// </summary>
        internal static string WinCryptoTypeSignPkcs7_SignData_Не_найден_алгоритм_хэширования {
            get {
                return ResourceManager.GetString("WinCryptoTypeSignPkcs7_SignData_Не_найден_алгоритм_хэширования", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Вероятно срок действия закрытого ключа истёк: {0}. Протестируйте контейнер закрытого ключа.&quot;.
        /// </summary>
        internal static string Вероятно_срок_действия_закрытого_ключа_истёк___0____Протестируйте_контейнер_закрытого_ключа_ {
            get {
                return ResourceManager.GetString("Вероятно_срок_действия_закрытого_ключа_истёк___0____Протестируйте_контейнер_закрытого_ключ" +
                        "а_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Вероятно срок действия КОНТЕЙНЕРА закрытого ключа истёк. Протестируйте контейнер закрытого ключа.&quot;.
        /// </summary>
        internal static string Вероятно_срок_действия_КОНТЕЙНЕРА_закрытого_ключа_истёк__Протестируйте_контейнер_закрытого_ключа_ {
            get {
                return ResourceManager.GetString("Вероятно_срок_действия_КОНТЕЙНЕРА_закрытого_ключа_истёк__Протестируйте_контейнер_закрытого" +
                        "_ключа_", resourceCulture);
            }
        }
    }
}
