using System;
using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls.MonoWinSchedule
{
	/// <summary>
	/// A year of the calendar: it makes and keeps its months, and passes their changes on.
	/// </summary>
	[Serializable()]
	public class Year : SubObjectBase
	{
		private readonly MonoCalendarInfo owningCalendarInfo;
		private readonly int year;
		private readonly Month[] months = new Month[12];
		private bool wasInitializeEventInvoked;

		internal Year(MonoCalendarInfo owningCalendarInfo, int year)
		{
			this.owningCalendarInfo = owningCalendarInfo;
			this.year = year;
		}

		public MonoCalendarInfo CalendarInfo
		{
			get { return this.owningCalendarInfo; }
		}

		public int YearNumber
		{
			get { return this.year; }
		}

		internal bool WasInitializeEventInvoked
		{
			get { return this.wasInitializeEventInvoked; }
			set { this.wasInitializeEventInvoked = value; }
		}

		/// <summary>
		/// The month (1 to 12) of the year, made on first use.
		/// </summary>
		public Month GetMonth(int month)
		{
			if (month < 1 || month > 12)
				throw new ArgumentOutOfRangeException("month");

			Month m = this.months[month - 1];
			if (m == null)
			{
				m = new Month(this.owningCalendarInfo, this, month);
				m.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				this.months[month - 1] = m;
			}

			return m;
		}

		internal void VerifyInitializeEventWasInvoked()
		{
			// The flag is set only while an owning calendar info exists, so a detached year stays
			// unflagged.
			if (this.wasInitializeEventInvoked || this.owningCalendarInfo == null)
				return;

			this.wasInitializeEventInvoked = true;
		}

		protected override void OnSubObjectPropChanged(PropChangeInfo propChange)
		{
			this.NotifyPropChange(PropertyIds.Month, propChange);
		}

		protected override void OnDispose()
		{
			for (int i = 0; i < this.months.Length; i++)
			{
				if (this.months[i] != null)
				{
					this.months[i].SubObjectPropChanged -= this.SubObjectPropChangeHandler;
					this.months[i].Dispose();
					this.months[i] = null;
				}
			}

			base.OnDispose();
		}

		public override string ToString()
		{
			return this.year.ToString();
		}
	}
}
