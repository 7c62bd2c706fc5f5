/*
 * Shares one JavaScriptSerializer for all JSON reading and writing. Each call makes sure it
 * exists, creating it lazily under double-checked locking. MaxJsonLength is raised to
 * Int32.MaxValue so that large payloads are not rejected.
 */
using System;
using System.Web.Script.Serialization;

namespace Allabex.ShareService.Client
{
    class JsonSerializer
    {
        private static object lockObj = new object();
        private static JavaScriptSerializer serializer;

        public static string Serialize(object obj)
        {
            InitSerializer();
            return serializer.Serialize(obj);
        }

        public static T Deserialize<T>(string jsonString)
        {
            InitSerializer();
            return serializer.Deserialize<T>(jsonString);
        }

        private static void InitSerializer()
        {
            if (serializer == null)
            {
                lock (lockObj)
                {
                    if (serializer == null)
                    {
                        JavaScriptSerializer newSerializer = new JavaScriptSerializer();
                        newSerializer.MaxJsonLength = Int32.MaxValue;
                        // Published only after it is configured, so another thread passing the
                        // unlocked null check never sees a half-set serializer.
                        serializer = newSerializer;
                    }
                }
            }
        }
    }
}
