namespace Allabex.SMU.WinViews.Tasks
{
    using Meta.Views;
    using Meta.Views.Controls;
    using Meta.WinViews.KSControls;

    public static partial class WinViewTasks
    {
        /// <summary>
        /// Sets the input mask of a KSTextBox2 control of the view: the control's schema keeps it too, so the
        /// mask stays when the control is initialized again. Other controls are left as they are.
        /// </summary>
        internal static void SetInputMask(IDocumentEditView view, IKSControl control, string mask)
        {
            var textBox = control as KSTextBox2;
            if (textBox == null)
            {
                return;
            }
            if (textBox.Schema != null)
            {
                textBox.Schema.InputMask = mask;
            }
            textBox.InputMask = mask;
        }
    }
}
