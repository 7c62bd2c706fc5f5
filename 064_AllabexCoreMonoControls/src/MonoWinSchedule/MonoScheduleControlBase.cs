/*
 * Abstract base for schedule controls that lazily creates, or accepts, a calendar info object and
 * a calendar look object, each built around this control. The look's Disposed event stays wired to
 * one private handler through lazy creation and every reassignment.
 */
using System;
using System.ComponentModel;

namespace Allabex.Core.MonoControls.MonoWinSchedule
{
    public abstract class MonoScheduleControlBase : MonoControlBase, ISupportInitialize
    {
        private MonoCalendarInfo calendarInfo = null;

        private MonoCalendarLook calendarLook = null;

        #region Constructors

        protected MonoScheduleControlBase()
        {
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Reading never yields null: the first read builds an instance, and a read after null was
        /// assigned builds a fresh one.
        /// </summary>
        public MonoCalendarInfo CalendarInfo
        {
            get
            {
                if (calendarInfo == null)
                {
                    calendarInfo = new MonoCalendarInfo(this);
                }
                return calendarInfo;
            }
            set
            {
                if (!object.ReferenceEquals(calendarInfo, value))
                {
                    calendarInfo = value;
                }
            }
        }
        public MonoCalendarLook CalendarLook
        {
            get
            {
                if (calendarLook == null)
                {
                    calendarLook = new MonoCalendarLook(this);
                    // Subscribing here tracks a lazily built look the same way as an assigned one.
                    calendarLook.Disposed += new EventHandler(DisposedEventHandler);
                }
                return this.calendarLook;
            }
            set
            {
                if (object.ReferenceEquals(this.calendarLook, value))
                {
                    return;
                }
                if (this.calendarLook != null)
                {
                    // A new delegate still removes the earlier one, because delegates to the same
                    // method on the same instance compare equal; the replaced look stops reaching
                    // this control.
                    this.calendarLook.Disposed -= new EventHandler(this.DisposedEventHandler);
                }
                this.calendarLook = value;
                if (this.calendarLook != null)
                {
                    this.calendarLook.Disposed += new EventHandler(this.DisposedEventHandler);
                }
            }
        }
        #endregion

        #region EventHandlers

        private void DisposedEventHandler(object sender, EventArgs e)
        {
        }

        #endregion

        #region ISupportInitialize Members

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        #endregion
    }
}
