/*
 * A list of controls that raises ControlAdded before appending an item, and an event-box panel
 * that owns such a list and re-raises that event to its own listeners with the same sender.
 */
namespace Allabex.Core.MonoControls.SplitContainer.Widgets
{
    public class Controls : System.Collections.Generic.List<MonoControl>
    {
        public Controls()
        {
        }

        public MonoControl Add(MonoControl item)
        {
            // Handlers receive an object array holding the item and two false values as sender,
            // and run before the item is in the list; the method returns null.
            if (ControlAdded != null) ControlAdded(
                new object[] { item, false, false },
                new System.EventArgs());
            base.Add(item);
            return null;
        }

        public event System.EventHandler ControlAdded;

    }

    public class SplitterPanel : Gtk.EventBox
    {
        public Controls Controls { get; set; }

        public event System.EventHandler ControlAdded;

        public SplitterPanel()
        {
            Controls = new Controls();
            Controls.ControlAdded += ControlsControlAdded;
        }

        private void ControlsControlAdded(object sender, System.EventArgs e)
        {
            // Passes the list's sender array through unchanged with fresh event args.
            if (ControlAdded != null) ControlAdded(sender, new System.EventArgs());
        }
    }
}
