/*
 * Holds one process-wide application object. Create builds the requested subclass and stores it in
 * a static slot, and the generic base hands that same object back cast to the subclass type.
 */
namespace Allabex.SMEV.Service2.Platform
{
    public abstract class ServiceApplication<TServiceApplication> : ServiceApplication
        where TServiceApplication : ServiceApplication<TServiceApplication>
    {
        /// <summary>
        /// Null before Create has run, and an invalid cast if Create built a different subclass.
        /// </summary>
        public static TServiceApplication Instance => (TServiceApplication) ServiceApplication.Instance;
    }

    public abstract class ServiceApplication
    {
        public static ServiceApplication Instance { get; private set; }

        public static TServiceApplication Create<TServiceApplication>() 
            where TServiceApplication : ServiceApplication, new()
        {
            ServiceApplication result = new TServiceApplication();
            Instance = result;
            return (TServiceApplication) result;
        }
    }
}
