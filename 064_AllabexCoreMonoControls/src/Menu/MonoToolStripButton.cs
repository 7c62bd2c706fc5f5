/*
 * A concrete tool strip button whose constructors all pass text, image, click handler and name to
 * the base item. Missing arguments are passed as null, and each constructor then calls Initialize,
 * which has no body.
 */
using System;
using System.Drawing;

namespace Allabex.Core.MonoControls.Menu
{
    public class MonoToolStripButton : MonoToolStripItem
    {
        public MonoToolStripButton()
        {
            Initialize();
        }

        public MonoToolStripButton(Image image) : base(null, image, null)
        {
            Initialize();
        }

        public MonoToolStripButton(string text) : base(text, null, null)
        {
            Initialize();
        }

        public MonoToolStripButton(string text, Image image) : base(text, image, null)
        {
            Initialize();
        }

        public MonoToolStripButton(string text, Image image, EventHandler onClick) : base(text, image, onClick)
        {
            Initialize();
        }

        public MonoToolStripButton(string text, EventHandler onClick) : base(text, null, onClick)
        {
            Initialize();
        }

        public MonoToolStripButton(string text, Image image, EventHandler onClick, string name) : base(text, image, onClick, name)
        {
            Initialize();
        }

        private void Initialize()
        {
        }
    }
}
