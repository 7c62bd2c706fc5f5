/*
 * Base for items that own a drop-down. DropDown is created on first read through
 * CreateDefaultDropDown, and DropDownItems reads that drop-down's items, so even reading
 * DropDownItems creates the drop-down.
 */
namespace Allabex.Core.MonoControls.Menu
{
    public abstract class MonoToolStripDropDownItem : MonoToolStripItem
    {
        private MonoToolStripDropDown m_dropDown;

        public MonoToolStripDropDown DropDown
        {
            get
            {
                if (m_dropDown == null)
                {
                    // Goes through the setter, which stores the value only when it differs from
                    // the current one.
                    DropDown = CreateDefaultDropDown();
                }
                return m_dropDown;
            }
            set
            {
                if (m_dropDown != value)
                {
                    if (m_dropDown != null)
                    {
                    }
                    m_dropDown = value;
                    if (m_dropDown != null)
                    {
                    }
                }
            }
        }

        public MonoToolStripItemCollection DropDownItems
        {
            get
            {
                return DropDown.Items;
            }
        }

        protected MonoToolStripDropDownItem()
        {
        }

        protected MonoToolStripDropDownItem(string text, System.Drawing.Image image, System.EventHandler onClick) : base(
            text,
            image,
            onClick)
        {
        }

        /// <summary>
        /// Adds the given items after construction; a null array leaves the drop-down uncreated.
        /// </summary>
        protected MonoToolStripDropDownItem(string text, System.Drawing.Image image, params MonoToolStripItem[] dropDownItems) : this(text, image, (System.EventHandler)null)
        {
            if (dropDownItems != null)
            {
                DropDownItems.AddRange(dropDownItems);
            }
        }

        protected MonoToolStripDropDownItem(string text, System.Drawing.Image image, System.EventHandler onClick, string name) : base(
            text,
            image,
            onClick,
            name)
        {
        }

        /// <summary>
        /// Subclasses can override this to supply another drop-down. The default binds a new
        /// MonoToolStripDropDown to this item.
        /// </summary>
        protected virtual MonoToolStripDropDown CreateDefaultDropDown()
        {
            return new MonoToolStripDropDown(this, true);
        }
    }
}
