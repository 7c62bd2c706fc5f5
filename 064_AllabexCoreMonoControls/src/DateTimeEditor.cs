/*
 * Declares a MonoEditorWithMask subclass that only stores drop-down button, spin button and
 * drop-down list alignment and display-style settings as auto-properties, which nothing shown here
 * reads.
 */
namespace Allabex.Core.MonoControls
{
	public class DateTimeEditor : MonoEditorWithMask
	{

		#region Constructors
		public DateTimeEditor()
		{

		}
		#endregion

		#region Properties
		public MonoButtonAlignment DropDownButtonAlignment { get; set; }

		public MonoButtonDisplayStyle DropDownButtonDisplayStyle { get; set; }

		public MonoButtonAlignment SpinButtonAlignment { get; set; }

		public MonoDropDownListAlignment DropDownListAlignment { get; set; }
		#endregion

		#region Methods
		public void SetSpinButtonDisplayStyle(MonoButtonDisplayStyle value)
		{

		}
		#endregion
	}
}
