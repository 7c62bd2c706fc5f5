/*
 * Serves a calendar look's 53 week looks by week number, creating a WeekLook for a week when the
 * indexer asks for it and passing each look's changes up as PropertyIds.WeekLook notices.
 */
using System;
using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls.MonoWinSchedule
{
	/// <summary>
	/// The looks of the weeks of the year, indexed by week number 1 to 53; a look is made when
	/// first asked for.
	/// </summary>
	[Serializable()]
	public class WeeksOfYearLookCollection : MonoScheduleLookArray
	{
		private const int numberOfWeeks = 53;

		public WeeksOfYearLookCollection(MonoCalendarLook owningCalendarLook)
			: base(owningCalendarLook, numberOfWeeks) => ArrayBase = 1;

		public WeekLook this[int weekNumber]
		{
			get { return (WeekLook)this.GetItem(weekNumber, true); }
		}

		public bool Exists(int weekNumber)
		{
			return null != this.GetItem(weekNumber, false);
		}

		protected override SubObjectBase CreateSubObject(int index)
		{
			return new WeekLook(this.CalendarLook, index);
		}

		protected override void InitializeSubObject(SubObjectBase subObject, MonoCalendarLook owningCalendarLook)
		{
			WeekLook weekLook = subObject as WeekLook;
			if (weekLook != null)
				weekLook.InitCalendarLook(owningCalendarLook);
		}

		protected override void OnSubObjectPropChanged(PropChangeInfo propChange)
		{
			// The child's notice is nested inside this one, while ArrayChanged sends one without a
			// child notice.
			this.NotifyPropChange(PropertyIds.WeekLook, propChange);
		}

		protected override void ArrayChanged()
		{
			this.NotifyPropChange(PropertyIds.WeekLook);
		}

		protected override int GetSubObjectPosition(SubObjectBase subObject)
		{
			return ((WeekLook)subObject).WeekNumber;
		}

		protected override void ResetSubItem(SubObjectBase subObject)
		{
			WeekLook weekLook = subObject as WeekLook;
			if (weekLook != null)
				weekLook.Reset();
		}
	}
}
