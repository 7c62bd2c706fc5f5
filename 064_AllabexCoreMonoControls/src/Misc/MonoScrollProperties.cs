/*
 * Exposes a set of scroll properties for a MonoPanel, passing each read and write through to a
 * backing ScrollProperties object. Every setter compares first and returns without effect when the
 * value is unchanged. Otherwise it writes to the backing object and raises a property-change
 * notification with the matching MonoPanelPropertyIds value. So assigning the current value again
 * raises nothing.
 */
using Allabex.Core.MonoControls.Shared;
using MC = Allabex.Core.MonoControls;

namespace Allabex.Core.MonoControls.Misc
{
    public class MonoScrollProperties : SubObjectBase
    {
        private readonly ScrollProperties backingProps;
        private MonoPanel owner;

        public bool Enabled
        {
            get { return this.backingProps.Enabled; }
            set
            {
                // Example: when Enabled is already true, setting it to true returns here, and no
                // notification for Enabled is raised.
                if (this.backingProps.Enabled == value)
                    return;

                this.backingProps.Enabled = value;

                this.NotifyPropChange(MonoPanelPropertyIds.Enabled);
            }
        }

        public int LargeChange
        {
            get { return this.backingProps.LargeChange; }
            set
            {
                if (this.backingProps.LargeChange == value)
                    return;

                this.backingProps.LargeChange = value;

                this.NotifyPropChange(MonoPanelPropertyIds.LargeChange);
            }
        }

        public int Maximum
        {
            get { return this.backingProps.Maximum; }
            set
            {
                if (this.backingProps.Maximum == value)
                    return;

                this.backingProps.Maximum = value;

                this.NotifyPropChange(MonoPanelPropertyIds.Maximum);
            }
        }

        public int Minimum
        {
            get { return this.backingProps.Minimum; }
            set
            {
                if (this.backingProps.Minimum == value)
                    return;

                this.backingProps.Minimum = value;

                this.NotifyPropChange(MonoPanelPropertyIds.Minimum);
            }
        }

        public int SmallChange
        {
            get { return this.backingProps.SmallChange; }
            set
            {
                if (this.backingProps.SmallChange == value)
                    return;

                this.backingProps.SmallChange = value;

                this.NotifyPropChange(MonoPanelPropertyIds.SmallChange);
            }
        }

        public int Value
        {
            get { return this.backingProps.Value; }
            set
            {
                if (this.backingProps.Value == value)
                    return;

                // If the backing object reads back something other than the assigned value, the
                // assignment is made once more. The notification below is raised either way.
                this.backingProps.Value = value;

                if (this.backingProps.Value != value)
                    this.backingProps.Value = value;

                this.NotifyPropChange(MonoPanelPropertyIds.Value);
            }
        }

        public bool Visible
        {
            get { return this.backingProps.Visible; }
            set
            {
                if (this.backingProps.Visible == value)
                    return;

                this.backingProps.Visible = value;

                this.NotifyPropChange(MonoPanelPropertyIds.Visible);
            }
        }

        /// <summary>
        /// Can be constructed only from within the assembly. Reads and writes act on the given
        /// backing object itself, which cannot be replaced after construction.
        /// </summary>
        internal MonoScrollProperties(MonoPanel owner, ScrollProperties backingProps)
        {
            this.owner = owner;
            this.backingProps = backingProps;
        }
    }
}
