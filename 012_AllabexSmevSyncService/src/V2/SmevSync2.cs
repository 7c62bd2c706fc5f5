/*
 * Keeps two shared in-memory lists of Come records, one for records still waiting and one for
 * records being handled, all guarded by one lock. A new record joins the waiting list only when
 * its link is in neither list. Processing copies records into the handled list and drops equal
 * ones from the waiting list. ProcessedDataRemove takes them out of the handled list, after which
 * their link can be queued again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Allabex.SMU.Utils.Extensions;
using Allabex.SMU.Utils.Utils;

namespace Allabex.Smev.Sync.Service.V2
{
    public enum ComeState
    {
        Unknown,
        Process,
        Send
    }

    /// <summary>
    /// Immutable record of a link, type and state. Equality and hashing use all three fields, but
    /// the admission check for the waiting list looks at the link alone.
    /// </summary>
    public class Come : IEquatable<Come>
    {
        public readonly int Link;
        public readonly string Type;
        public readonly ComeState State;

        public Come(int link, string type, ComeState state)
        {
            Link = link;
            Type = type;
            State = state;
        }
        /// <summary>
        /// The status column text is matched exactly against two fixed values, giving Send or
        /// Process; any other text, including an empty one, gives Unknown.
        /// </summary>
        public Come(DataRow row)
            : this(row["link"].To<int>(), row["type"].ToString(), row["status"].ToString() == "Отправка"
                                                                          ? ComeState.Send
                                                                          : row["status"].ToString() ==
                                                                            "В обработке"
                                                                                ? ComeState.Process
                                                                                : ComeState.Unknown) { }

        #region Implementation of IEquatable<Come>

        public override int GetHashCode()
        {
            return Link ^ Type.GetHashCode() ^ (int) State;
        }

        public override bool Equals(object obj)
        {
            if (!(obj is Come))
            {
                return false;
            }

            return Equals((Come) obj);
        }

        public bool Equals(Come other)
        {
            if (Link != other.Link)
            {
                return false;
            }

            if (!Equals(Type, other.Type))
            {
                return false;
            }

            return State == other.State;
        }

        #endregion
    }

    public static class SmevSync2
    {
        #region Unprocessed

        private static readonly List<Come> UnprocessedData = new List<Come>();

        public static void UnprocessedDataAdd(IEnumerable<Come> comes)
        {
            lock (SyncRoot)
            {
                // Admission compares by link only, so a record whose link is already known is
                // skipped even if its type or state differs. Each candidate is checked against
                // both lists.
                comes.Where(come => UnprocessedData.Union(ProcessedData).All(come1 => !come1.Link.Equals(come.Link)))
                    .ForEach(UnprocessedData.Add);
            }
        }

        public static int UnprocessedDataCount(Func<Come, bool> predicate)
        {
            lock (SyncRoot)
               return UnprocessedData.Count(predicate);   
        }

        public static IEnumerable<IGrouping<string, Come>> GetUnprocessedComesByType()
        {
            lock (SyncRoot)
                return UnprocessedData.GroupBy(come => come.Type, come => come).ToList();
        }

        public static void Processing(List<Come> comes)
        {
            lock (SyncRoot)
            {
                comes.Where(come => !ProcessedData.Contains(come))
                     .ForEach(ProcessedData.Add);

                // Removal from the waiting list matches all three fields, so a record whose state
                // differs from the queued one stays waiting.
                comes.Where(come => UnprocessedData.Contains(come))
                    .ForEach(come => UnprocessedData.Remove(come));
            }
        }

        #endregion

        #region Processed

        private static readonly List<Come> ProcessedData = new List<Come>();

        public static int ProcessedDataCount(Func<Come, bool> predicate)
        {
            lock (SyncRoot)
                return ProcessedData.Count(predicate);
        }

        public static void ProcessedDataRemove(IEnumerable<Come> comes)
        {
            lock (SyncRoot)
            {
                comes.Where(come => ProcessedData.Contains(come))
                    .ForEach(come => ProcessedData.Remove(come));
            }
        }
        #endregion

        /// <summary>
        /// One lock covers both lists, so moving records between them cannot interleave with
        /// another caller's add, count or removal.
        /// </summary>
        private static readonly object SyncRoot = new object();
    }
}
