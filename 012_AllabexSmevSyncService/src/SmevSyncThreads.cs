/*
 * Picks the polling workers to run from the Smev2, Smev3Test and Smev3Prod app settings. It
 * registers each worker's Process method with TimerActionManager under the worker's Key, all at
 * the same interval. The other methods only forward to the manager: call Init first, then
 * EnabledAll to start the timers or BeginInvokeAll to run each worker once now, and DisposeAll on
 * shutdown.
 */
using Allabex.SMU.DomainObjects.Data.Smev.v3;
using Allabex.SMU.Utils.Extensions;
using System.Collections.Generic;
using System.Configuration;

namespace Allabex.Smev.Sync.Service
{
    public static class SmevSyncThreads
    {
        public static void Init(double interval)
        {
            var threads = new List<SmevThreadBase>();
            if (ConfigurationManager.AppSettings[@"Smev2"].GetValueIfNullOrDBNullOrEmpty(false) == true)
            {
                threads.AddRange(new List<SmevThreadBase> { new Smev.Sync.Service.V2.ProcessingComes() });
            }

            // NodeID is passed to both SMEV 3 workers unchanged, including null when the setting
            // is absent.
            var nodeId = ConfigurationManager.AppSettings[@"NodeID"];
            if (ConfigurationManager.AppSettings[@"Smev3Test"].GetValueIfNullOrDBNullOrEmpty(false) == true)
            {
                threads.AddRange(new List<SmevThreadBase> { new V3.GetResponseFromQueue(Smev3Mode.Test, nodeId) });
            }

            if (ConfigurationManager.AppSettings[@"Smev3Prod"].GetValueIfNullOrDBNullOrEmpty(false) == true)
            {
                // With both Smev3Test and Smev3Prod on, two GetResponseFromQueue workers are
                // added; they need distinct Keys, or the manager drops the second.
                threads.AddRange(new List<SmevThreadBase> { new V3.GetResponseFromQueue(Smev3Mode.Production, nodeId) });
            }

            foreach (var thread in threads)
            {
                TimerActionManager.Add(thread.Key, thread.Process, interval);
            }
        }

        public static void EnabledAll()
        {
            TimerActionManager.EnabledAll(true);
        }

        public static void BeginInvokeAll()
        {            
            TimerActionManager.BeginInvokeAll();
        }

        public static void DisposeAll()
        {
            TimerActionManager.DisposeAll();
        }

        /// <summary>
        /// Finds the timer by the type's simple name, so this works only for a worker whose Key
        /// equals that name; otherwise nothing changes.
        /// </summary>
        public static void SetInterval<T>(double interval) where T : SmevThreadBase
        {
            TimerActionManager.SetInterval(typeof(T).Name, interval);
        }
    }
}
