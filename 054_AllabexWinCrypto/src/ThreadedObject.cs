using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace Allabex.WinCrypto
{
    /// <summary>
    /// Хранит объекты по идентификаторам объекта и потока
    /// Внимание. Обращения к объекту могут быть из другого потока в любой момент
    /// </summary>
    /// <typeparam name="T">Класс объекта</typeparam>
    /// <typeparam name="TP">Тип дополнительного ключа</typeparam>
    public static class ThreadedObject<T,TP> where T: DisposableObject
    {
        /// <summary>
        /// Хранение объектов в потоках
        /// </summary>
        private static volatile ConcurrentDictionary<int,ConcurrentDictionary<TP,T>> 
            _threadObjects = new ConcurrentDictionary<int, ConcurrentDictionary<TP,T>>();

        /// <summary>
        /// return query objects by thread 
        /// </summary>
        private static ConcurrentDictionary<TP,T> GetQuery( int threadId)
        {
            // Each managed thread id gets its own dictionary, created on first use.
            return _threadObjects.GetOrAdd(threadId, new ConcurrentDictionary<TP, T>());
        }

        /// <summary>
        /// Освободить ресурсы для потока
        /// </summary>
        /// <param name="threadId"></param>
        /// <param name="subKey">дополнительный ключ (если default - будут удалены все записи для потока)</param>
        public static void FreeObjectIfNeed(int threadId, TP subKey = default(TP))
        {
            T oldObj;
            var objects = GetQuery(threadId);
            // A default subKey (null or zero) means every entry for the thread, so an object
            // stored under the default key cannot be freed on its own.
            if (EqualityComparer<TP>.Default.Equals(subKey, default(TP)))
            {
                // remove all
                foreach (var pair in objects)
                {
                    // Each entry is removed from the dictionary before its object is disposed.
                    if (objects.TryRemove(pair.Key, out oldObj) && oldObj != null)
                    {
                        oldObj.Dispose();
                    }
                }
            }
            else if (objects.TryRemove(subKey, out oldObj))
            {
                // remove one
                if (oldObj != null)
                {
                    oldObj.Dispose();
                }
            }
        }

        /// <summary>
        /// return object by thread id and sub key
        /// </summary>
        public static bool TryGetObject( out T obj, TP subKey = default(TP))
        {
            // Only the calling thread's objects are visible here, even though another thread may
            // free them at any moment.
            bool result = GetQuery(Thread.CurrentThread.ManagedThreadId).TryGetValue(subKey,out obj);
            // some bag? (this code need)
            if (result && obj == null)
            {
                // A null entry is dropped so that a later GetOrAddObject can store a real object
                // under the same key.
                GetQuery(Thread.CurrentThread.ManagedThreadId).TryRemove(subKey, out obj);
                return false;
            }
            return result;
        }

        /// <summary>
        /// Получить объект или добавить если его нет
        /// </summary>
        public static T GetOrAddObject(T obj, TP subKey = default(TP))
        {
            // If the key already exists, the passed object is not stored and the caller still owns
            // it.
            return GetQuery(Thread.CurrentThread.ManagedThreadId).GetOrAdd(subKey, obj);
        }
    }
}
