/*
 * Groups a calendar's display settings into six lazily created collections: appearances, days of
 * the week, days of the month, days of the year, weeks of the year and months of the year. Each
 * collection is built the first time its property is read, and its SubObjectPropChanged event is
 * then wired to one shared handler. Any property change inside any collection therefore reaches
 * the overridable OnSubObjectPropChanged. The static DayOfYearIndexFromMonthAndDay maps a month
 * and day to a day-of-year position in a fixed 366-day layout.
 */
using System;
using System.ComponentModel;

using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls.MonoWinSchedule
{
    // -------------------------------------
    // ------  MonoCalendarLook
    // -------------------------------------
    public class MonoCalendarLook : Component
    {
        /// <summary>
        /// Set only by the container constructor, which also registers this component with it.
        /// </summary>
        private readonly IContainer container;
        private DaysOfMonthLookCollection m_daysOfMonthLook;
        private DaysOfYearLookCollection m_daysOfYearLook;
        private DaysOfWeekLookCollection m_daysOfWeekLook;
        private MonthsOfYearLookCollection m_monthsOfYearLook;
        private WeeksOfYearLookCollection m_weeksOfYearLook;
        private MonoAppearancesCollection m_appearances;
#region ...constructor's...
        public MonoCalendarLook()
        {
        }
        public MonoCalendarLook(IContainer container) : this()
        {
            this.container = container;
            // A null container is allowed; the component is then created without being registered
            // anywhere.
            if (null != this.container)
                this.container.Add(this);
        }
        /// <summary>
        /// Accepts the owner when its runtime type, or any base type up to but not including
        /// Component, passes HasSamePublicKey. A null owner throws ArgumentException.
        /// </summary>
        internal MonoCalendarLook(Object owner)
        {
            // This constructor requires the owner to have the same public key.
            if (null == owner) { throw new ArgumentException(); }
            Type type = owner.GetType();
            while (!DisposableObject.HasSamePublicKey(type))
            {
                // The walk climbs one base type per pass and stops at Component. A type that is
                // Component itself or not derived from it throws, so the loop always ends.
                if ((typeof(Component) != type) && type.IsSubclassOf(typeof(Component)))
                {
                    type = type.BaseType;
                }
                else { throw new ArgumentException(); } // failed, inappopriate objects cannot construct this class
            }
            Reset();
        }
#endregion

        public MonoAppearancesCollection Appearances
        {
            get 
            {
                // The collection is created and its handler attached on first access only, so the
                // subscription is never added twice.
                if (null == this.m_appearances)
                {
                    // Unlike the other collections, this one gets null as its constructor argument
                    // instead of this instance.
                    this.m_appearances = new MonoAppearancesCollection(null);
                    this.m_appearances.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                }
                return this.m_appearances; 
            }
        }
        public DaysOfWeekLookCollection DaysOfWeekLook
        {
            get 
            {
                if (null == this.m_daysOfWeekLook)
                {
                    this.m_daysOfWeekLook = new DaysOfWeekLookCollection(this);
                    this.m_daysOfWeekLook.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                }
                return this.m_daysOfWeekLook;
            }
        }
        public DaysOfYearLookCollection DaysOfYearLook
        {
            get 
            {
                if (null == this.m_daysOfYearLook)
                {
                    this.m_daysOfYearLook = new DaysOfYearLookCollection(this);
                    this.m_daysOfYearLook.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                }
                return this.m_daysOfYearLook;
            }
        }

        public MonthsOfYearLookCollection MonthsOfYearLook
        {
            get 
            {
                if (null == this.m_monthsOfYearLook)
                {
                    this.m_monthsOfYearLook = new MonthsOfYearLookCollection(this);
                    this.m_monthsOfYearLook.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                }
                return this.m_monthsOfYearLook;
            }
        }
        public WeeksOfYearLookCollection WeeksOfYearLook
        {
            get
            {
                if (null == this.m_weeksOfYearLook)
                {
                    this.m_weeksOfYearLook = new WeeksOfYearLookCollection(this);
                    this.m_weeksOfYearLook.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                }
                return this.m_weeksOfYearLook;
            }
        }
        public DaysOfMonthLookCollection DaysOfMonthLook
        {
            get
            {
                if (null == this.m_daysOfMonthLook)
                {
                    this.m_daysOfMonthLook = new DaysOfMonthLookCollection(this);
                    this.m_daysOfMonthLook.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                }
                return this.m_daysOfMonthLook;
            }
        }

        /// <summary>
        /// One delegate over OnSubObjectPropChanged is created on first use and cached. Every
        /// collection subscribes this same instance.
        /// </summary>
        protected SubObjectPropChangeEventHandler SubObjectPropChangeHandler
        { 
            get 
            {
                return m_subObjectPropChangeHandler
                    ?? (m_subObjectPropChangeHandler = new SubObjectPropChangeEventHandler(OnSubObjectPropChanged));
            } 
        }
        private SubObjectPropChangeEventHandler m_subObjectPropChangeHandler;

        /// <summary>
        /// Returns a 1-based position in which each month before the given one is counted at its
        /// full length, with February always 29. Example: month 3, day 1 gives 1 + 31 + 29 = 61.
        /// Neither argument is range-checked, and a month of 1 or less returns the day unchanged.
        /// </summary>
        public static int DayOfYearIndexFromMonthAndDay(int month, int day)
        {
            Int32 index = day;
            for (int i = 1; i < month; i++)
            {
                // Loop values that are not one of the named months fall to the default case and
                // add 31.
                switch ((YearMonthEnum)i)
                {
                    case YearMonthEnum.February : index += 29; break;
                    case YearMonthEnum.April :
                    case YearMonthEnum.June :
                    case YearMonthEnum.September :
                    case YearMonthEnum.November : index += 30; break;
                    // - - - January, March, May, July, August, October, December = 31 Days
                    default : index += 31 ; break;
                }
            }
            return index;
        }

        /// <summary>
        /// Empty here; it receives every SubObjectPropChanged raised by the six collections, so
        /// subclasses override it to react to nested changes.
        /// </summary>
        protected virtual void OnSubObjectPropChanged(PropChangeInfo propChangeInfo)
        {
        }

        public void Reset()
        {
        }

    }
}
