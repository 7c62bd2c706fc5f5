/*
 * Holds the appearance of one week of a calendar look, made lazily in a MonoAppearanceHolder bound
 * to the calendar look's Appearances collection. Changes to the appearance, whether set here or
 * raised by the holder's root appearance, are passed up as PropertyIds.Appearance notices. The
 * owning look can be replaced later through InitCalendarLook, which rebinds a holder that already
 * exists.
 */
using System;
using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls.MonoWinSchedule
{
	/// <summary>
	/// The appearance of one week of the year (1 to 53) in the calendar views.
	/// </summary>
	[Serializable()]
	public class WeekLook : SubObjectBase
	{
		private MonoCalendarLook m_owningCalendarLook;
		private MonoAppearanceHolder m_appearance;
		private readonly int weekNumber;

		internal WeekLook(MonoCalendarLook owningCalendarLook, int weekNumber)
		{
			this.m_owningCalendarLook = owningCalendarLook;
			this.weekNumber = weekNumber;
		}

		public MonoCalendarLook CalendarLook
		{
			get { return this.m_owningCalendarLook; }
		}

		public int WeekNumber
		{
			get { return this.weekNumber; }
		}

		public MonoAppearanceBase Appearance
		{
			get
			{
				// Both accessors make the holder on first use and subscribe to its changes, and
				// each call rebinds its Collection to the current calendar look, so a holder made
				// before the look was known picks it up later.
				if (this.m_appearance == null)
				{
					this.m_appearance = new MonoAppearanceHolder();
					this.m_appearance.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}
				if (this.CalendarLook != null)
					this.m_appearance.Collection = this.CalendarLook.Appearances;

				return this.m_appearance.Appearance;
			}
			set
			{
				if (this.m_appearance == null)
				{
					this.m_appearance = new MonoAppearanceHolder();
					this.m_appearance.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}
				if (this.CalendarLook != null)
					this.m_appearance.Collection = this.CalendarLook.Appearances;

				this.m_appearance.Appearance = value;
				this.NotifyPropChange(PropertyIds.Appearance);
			}
		}

		public bool HasAppearance
		{
			// Reading Appearance makes the holder, but this stays false until the holder itself
			// reports an appearance.
			get { return this.m_appearance != null && this.m_appearance.HasAppearance; }
		}

		internal void InitCalendarLook(MonoCalendarLook owningCalendarLook)
		{
			this.m_owningCalendarLook = owningCalendarLook;

			if (this.m_owningCalendarLook != null && this.m_appearance != null)
				this.m_appearance.Collection = this.CalendarLook.Appearances;
		}

		public void ResetAppearance()
		{
			if (this.HasAppearance)
			{
				this.m_appearance.Reset();
				this.NotifyPropChange(PropertyIds.Appearance);
			}
		}

		public override void Reset()
		{
			this.ResetTag();
			this.ResetAppearance();
		}

		protected override void OnSubObjectPropChanged(PropChangeInfo propChange)
		{
			// Only changes from the holder's root appearance are forwarded, nested inside the
			// Appearance notice; any other source is dropped.
			if (this.HasAppearance && propChange.Source == this.m_appearance.RootAppearance)
				this.NotifyPropChange(PropertyIds.Appearance, propChange);
		}

		public override string ToString()
		{
			return "Week " + this.weekNumber;
		}
	}
}
