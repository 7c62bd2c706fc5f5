namespace Allabex.WebNext.TaskScheduler {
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
    internal class LocalizableResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal LocalizableResources() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Allabex.WebNext.TaskScheduler.LocalizableResources", typeof(LocalizableResources).Assembly);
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
        ///   Ищет локализованную строку, похожую на Не указан тип триггера.
        /// </summary>
        internal static string TaskData_GetTriggerInstance_Не_указан_тип_триггера {
            get {
                return ResourceManager.GetString("TaskData_GetTriggerInstance_Не_указан_тип_триггера", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка при определении типа повторяющегося расписания.
        /// </summary>
        internal static string TaskData_GetTriggerInstance_Ошибка_при_определении_типа_повторяющегося_расписания {
            get {
                return ResourceManager.GetString("TaskData_GetTriggerInstance_Ошибка_при_определении_типа_повторяющегося_расписания", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка при определении триггера с типом {0}.
        /// </summary>
        internal static string TaskData_GetTriggerInstance_Ошибка_при_определении_триггера_с_типом__0_ {
            get {
                return ResourceManager.GetString("TaskData_GetTriggerInstance_Ошибка_при_определении_триггера_с_типом__0_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отсутствуют данные для авторизации.
        /// </summary>
        internal static string TaskSchedulerController_CheckAuthenticated_Отсутствуют_данные_для_авторизации {
            get {
                return ResourceManager.GetString("TaskSchedulerController_CheckAuthenticated_Отсутствуют_данные_для_авторизации", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отсутствуют данные сессии.
        /// </summary>
        internal static string TaskSchedulerController_GetAuthConfig_Отсутствуют_данные_сессии {
            get {
                return ResourceManager.GetString("TaskSchedulerController_GetAuthConfig_Отсутствуют_данные_сессии", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось получить категорию задач.
        /// </summary>
        internal static string TaskSchedulerController_Не_удалось_получить_категорию_задач {
            get {
                return ResourceManager.GetString("TaskSchedulerController_Не_удалось_получить_категорию_задач", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка при добавлении редактировании задачи или категории.
        /// </summary>
        internal static string TaskSchedulerController_Ошибка_при_добавлении_редактировании_задачи_или_категории {
            get {
                return ResourceManager.GetString("TaskSchedulerController_Ошибка_при_добавлении_редактировании_задачи_или_категории", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка при загрузке задачи.
        /// </summary>
        internal static string TaskSchedulerController_Ошибка_при_загрузке_задачи {
            get {
                return ResourceManager.GetString("TaskSchedulerController_Ошибка_при_загрузке_задачи", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка при загрузке категории.
        /// </summary>
        internal static string TaskSchedulerController_Ошибка_при_загрузке_категории {
            get {
                return ResourceManager.GetString("TaskSchedulerController_Ошибка_при_загрузке_категории", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка при изменение категории.
        /// </summary>
        internal static string TaskSchedulerController_Ошибка_при_изменение_категории {
            get {
                return ResourceManager.GetString("TaskSchedulerController_Ошибка_при_изменение_категории", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка при импорте задач пданировщика.
        /// </summary>
        internal static string TaskSchedulerController_Ошибка_при_импорте_задач_пданировщика {
            get {
                return ResourceManager.GetString("TaskSchedulerController_Ошибка_при_импорте_задач_пданировщика", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка при обновлении категорий.
        /// </summary>
        internal static string TaskSchedulerController_Ошибка_при_обновлении_категорий {
            get {
                return ResourceManager.GetString("TaskSchedulerController_Ошибка_при_обновлении_категорий", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка при очистке журнала событий.
        /// </summary>
        internal static string TaskSchedulerController_Ошибка_при_очистке_журнала_событий {
            get {
                return ResourceManager.GetString("TaskSchedulerController_Ошибка_при_очистке_журнала_событий", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка при получении данных категории.
        /// </summary>
        internal static string TaskSchedulerController_Ошибка_при_получении_данных_категории {
            get {
                return ResourceManager.GetString("TaskSchedulerController_Ошибка_при_получении_данных_категории", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка при получении данных удаленного планировщика задач.
        /// </summary>
        internal static string TaskSchedulerController_Ошибка_при_получении_данных_удаленного_планировщика_задач {
            get {
                return ResourceManager.GetString("TaskSchedulerController_Ошибка_при_получении_данных_удаленного_планировщика_задач", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка при получении журнала событий.
        /// </summary>
        internal static string TaskSchedulerController_Ошибка_при_получении_журнала_событий {
            get {
                return ResourceManager.GetString("TaskSchedulerController_Ошибка_при_получении_журнала_событий", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка при получении параметров задачи.
        /// </summary>
        internal static string TaskSchedulerController_Ошибка_при_получении_параметров_задачи {
            get {
                return ResourceManager.GetString("TaskSchedulerController_Ошибка_при_получении_параметров_задачи", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка при удалении категорий задач планировщика.
        /// </summary>
        internal static string TaskSchedulerController_Ошибка_при_удалении_категорий_задач_планировщика {
            get {
                return ResourceManager.GetString("TaskSchedulerController_Ошибка_при_удалении_категорий_задач_планировщика", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Файл не найден.
        /// </summary>
        internal static string TaskSchedulerController_Файл_не_найден {
            get {
                return ResourceManager.GetString("TaskSchedulerController_Файл_не_найден", resourceCulture);
            }
        }
    }
}
