namespace Allabex.Poib.Connector {
    /// <summary>
    ///   Strongly typed access to the connector's strings (LocalizableResources.resx).
    /// </summary>
    internal class LocalizableResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal LocalizableResources() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Allabex.Poib.Connector.LocalizableResources", typeof(LocalizableResources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture { get; set; }
        
        /// <summary>
        ///   "Внимание! Выход будет осуществлен из всех ИС ФК, в которых Вы работаете в текущий момент. Вы действительно хотите выйти?"
        /// </summary>
        internal static string PoibAuthManager_GetLogoutMessage_Внимание__Выход_будет_осуществлен_из_всех_ИС_ФК__в_которых_Вы_работаете_в_текущий_момент__Вы_действительно_хотите_выйти_ {
            get {
                return ResourceManager.GetString("PoibAuthManager_GetLogoutMessage_Внимание__Выход_будет_осуществлен_из_всех_ИС_ФК__в_которых_Вы_работаете_в_текущий_момент__Вы_действительно_хотите_выйти_", Culture);
            }
        }
    }
}
