/*
 * Checks value lists, bound value lists, schedule day settings, the tab control and the split
 * container, one behaviour each on fresh objects. Internal fields and properties are read through
 * Member, or directly by reflection, wherever an assert needs state the public members do not
 * show.
 */
using System;
using System.Reflection;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.MonoWinSchedule;
using Allabex.Core.MonoControls.MonoWinTabControl;
using Allabex.Core.MonoControls.SplitContainer;
using Xunit;
using MonoApplication = Allabex.Core.MonoControls.Application;

namespace Allabex.MonoControls.Tests
{
	public class ValueListScheduleTabAndSplitTests
	{
		static ValueListScheduleTabAndSplitTests()
		{
			MonoApplication.Init();
		}

		/// <summary>
		/// Tries a non-public field first, then a non-public property of the same name on the
		/// runtime type. If neither exists, the property lookup returns null and GetValue throws
		/// NullReferenceException.
		/// </summary>
		private static T Member<T>(object o, string name)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
			FieldInfo field = o.GetType().GetField(name, flags);
			return (T)(field != null ? field.GetValue(o) : o.GetType().GetProperty(name, flags).GetValue(o, null));
		}

		[Fact]
		public void ValueList_ItemCanBeRemoved()
		{
			var list = new MonoValueList();
			MonoValueListItem one = list.ValueListItems.Add(1, "one");
			list.ValueListItems.Add(2, "two");

			list.ValueListItems.Remove(one);

			Assert.Equal(1, list.ValueListItems.Count);
			Assert.Equal(2, list.ValueListItems[0].DataValue);
		}

		[Fact]
		public void ValueList_ItemsReadOften_AreListenedToOnce()
		{
			var list = new MonoValueList();
			list.ValueListItems.Add(1, "one");
			// Two lookups, one matching and one not, each read the item collection; afterwards the
			// delegate must still hold a single handler.
			list.FindString("o");
			list.FindString("x");

			FieldInfo field = typeof(Allabex.Core.MonoControls.Shared.SubObjectBase).GetField("subObjectPropChanged", BindingFlags.Instance | BindingFlags.NonPublic);
			Assert.Single(((Delegate)field.GetValue(list.ValueListItems)).GetInvocationList());
		}

		[Fact]
		public void BoundValueList_RowAppendedToTheSource_IsReportedAsTheAddedItem()
		{
			var rows = new System.ComponentModel.BindingList<string> { "one" };
			var list = new BindableMonoValueList();
			list.SetDataBinding(rows, null, new MonoBindingContext());
			MonoValueListItem added = null;
			// Only ItemAdded is recorded, so other change notifications raised by the append
			// cannot overwrite the item.
			list.ListChanged += (s, e) => { if (e.ChangeType == MonoValueListChangeType.ItemAdded) added = e.Item; };

			rows.Add("two");

			Assert.Equal("two", added.ListObject);
		}

		[Fact]
		public void WorkingHours_RangeBridgingTwoRangesMergesThem()
		{
			TimeRangesCollection hours = new DayOfWeekSettings(DayOfWeek.Monday).WorkingHours;
			hours.Add(TimeSpan.FromHours(9), TimeSpan.FromHours(10));
			hours.Add(TimeSpan.FromHours(11), TimeSpan.FromHours(12));
			// Worked case: 9–10 and 11–12, plus 9:30–11:30 overlapping both, must collapse into
			// one range ending at 12.
			hours.Add(TimeSpan.FromHours(9.5), TimeSpan.FromHours(11.5));

			Assert.Equal(1, hours.Count);
			Assert.Equal(TimeSpan.FromHours(12), hours[0].EndTime);
		}

		[Fact]
		public void DayOfWeekSettings_WorkDayStartTimeIsPersisted()
		{
			var settings = new DayOfWeekSettings(DayOfWeek.Monday);
			// Setting a start time must make ShouldSerializeWorkDayStartTime return true, so that
			// the value is persisted.
			settings.WorkDayStartTime = DateTime.Today.AddHours(8);

			Assert.True(settings.ShouldSerializeWorkDayStartTime());
		}

		[Fact]
		public void TabControl_TabsWithTextAreAddedAndInsertedInPlace()
		{
			var tabs = new MonoTabControl();
			tabs.Tabs.Add("a", "A");
			MonoTab inserted = tabs.Tabs.Insert(0, "b", "B");

			Gtk.Widget header = Member<Gtk.Widget>(inserted, "HeaderWidget");
			Assert.NotNull(header.Parent);
			// The header of the tab inserted at 0 must be the first child of its parent container,
			// ahead of tab "a".
			Assert.Same(header, ((Gtk.Container)header.Parent).Children[0]);
		}

		[Fact]
		public void SplitContainer_UncollapsingPanelKeepsOtherPanelShown()
		{
			var split = new MonoSplitContainer();
			// Collapsing and then restoring panel 1 must leave m_box2 visible.
			split.Panel1Collapsed = true;
			split.Panel1Collapsed = false;

			Assert.True(Member<Gtk.Widget>(split, "m_box2").Visible);
		}
	}
}
