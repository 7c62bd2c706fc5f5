/*
 * A base tool strip that creates its GTK menu and item collection only on first use. It raises
 * item-added and item-removed notifications through handlers stored in the inherited Events list
 * under two private keys.
 */
using System;
using System.Drawing;

namespace Allabex.Core.MonoControls.Menu
{
    public class MonoToolStrip : MonoControl
    {
        /// <summary>
        /// Private key objects, so no other code can collide with these entries in Events.
        /// </summary>
        private static readonly object EventItemAdded = new object();
        private static readonly object EventItemRemoved = new object();

        private Gtk.Menu m_menu;

        internal Gtk.Menu Menu
        {
            get
            {
                // Created visible on first access and reused after that.
                return m_menu ?? (m_menu = new Gtk.Menu{Visible=true});
            }
        }

        public MonoToolStrip()
        {
        }

        public virtual MonoToolStripItemCollection Items
        {
            get
            {
                return m_toolStripItemCollection ?? (m_toolStripItemCollection = new MonoToolStripItemCollection(this, true));
            }
        }

        /// <summary>
        /// Both Show overloads do the same thing: show every menu child, then pop the menu up.
        /// </summary>
        public void Show(Point point)
        {
            Menu.ShowAll();
            Menu.Popup();
        }

        public void Show()
        {
            Menu.ShowAll();
            Menu.Popup();
        }

        protected internal virtual void OnItemAdded(ToolStripItemEventArgs e)
        {
            // A handler runs only if one has been stored under EventItemAdded.
            var addeventHander = (MonoToolStripItemEventHandler)Events[EventItemAdded];
            if (addeventHander != null)
            {
                addeventHander(this, e);
            }
        }

        protected internal virtual void OnItemRemoved(ToolStripItemEventArgs e)
        {
            var removeventHander = (MonoToolStripItemEventHandler)Events[EventItemRemoved];
            if(removeventHander != null)
            {
                removeventHander(this, e);
            }
        }
        private MonoToolStripItemCollection m_toolStripItemCollection;

        protected internal virtual MonoToolStripItem CreateDefaultItem(string text, Image image, EventHandler onClick)
        {
            // Text of exactly "-" yields a separator; any other text, null included, yields a
            // button with the image and click handler.
            if (text == "-")
            {
                return new MonoToolStripSeparator();
            }
            else
                

            return new MonoToolStripButton(text, image, onClick);

     
        }

        public void Close()
        {
            // Only sets Visible to false.
            Visible = false;
        }
    }
}
