/*
 * Base list control that owns two button collections, one for each side, plus a lazily created
 * appearances collection and image list. SelectedIndex is kept in a plain field.
 */
using System.Collections.Generic;
using System.Collections;
using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls.MonoGtkEditors
{
    public class MonoEditorButtonControlBase : MonoListControl, IImageListProvider
    {
        private MonoAppearancesCollection appearances;
        private MonoImageList imagelist;


        /// <summary>
        /// Collection of appearances that are shared with this and all child objects.
        /// </summary>
        public MonoAppearancesCollection Appearances
        {
            get
            {
                // Created on first read with this control as owner and reused afterwards.
                return this.appearances ?? (this.appearances = new MonoAppearancesCollection(this));
            }
        }

        private MonoEditorButtonsCollection buttonsLeft;
        public MonoEditorButtonsCollection ButtonsLeft
        {
            get { return this.buttonsLeft; }
            private set { this.buttonsLeft = value; }
        }

        private MonoEditorButtonsCollection buttonsRight;

        public MonoEditorButtonsCollection ButtonsRight
        {
            get { return this.buttonsRight; }
            private set { this.buttonsRight = value; }
        }

		#region GKO49AOD_Q

        public MonoEditorButtonControlBase()
        {
            // Both collections exist from construction on, and their private setters keep callers
            // from replacing them; buttons are added to these instances.
            this.ButtonsLeft = new MonoEditorButtonsCollection();
            this.ButtonsRight = new MonoEditorButtonsCollection();
        }

		#endregion


        #region IImageListProvider Members

        /// <summary>
        /// Gets an <see cref="MonoImageList"/>
        /// </summary>
        public MonoImageList ImageList
        {
            get
            {
                // Image list created lazily on first read.
                if (this.imagelist == null)
                    this.imagelist = new MonoImageList();
                return this.imagelist;
            }
        }
        #endregion

        private int selectedIndex;
        public override int SelectedIndex
        {
            get { return this.selectedIndex; }
            // Stored as given, with no range check and no change notification.
            set { this.selectedIndex = value; }
        }
		protected override void RefreshItem(int index)
		{

		}

        protected override void SetItemsCore(IList items)
        {

        }


    }
}
