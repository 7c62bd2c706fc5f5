using System;
using System.ComponentModel.Design;

using System.Drawing.Design;

namespace Allabex.Core.MonoControls
{
    /// <summary>
    /// Image indexer for a MonoLabel; the image list always comes from the owning label, not from
    /// the indexer.
    /// </summary>
    internal class MonoLabelImageIndexer : MonoImageList.Indexer
    {
        private readonly MonoLabel owner;

        /// <summary>
        /// Returns <c>MonoImageList</c> that is associated with the indexer.
        /// </summary>
        public new MonoImageList ImageList
        {
            get
            {
                if (owner != null)
                {
                    return owner.ImageList;
                }
                return null;
            }
            // Assignments are ignored; ImageList always follows the owner.
            set { }

        }

        /// <summary>
        /// Key of the item displayed by the indexer. Setting the key affects the <see cref="MonoLabelImageIndexer.Index"/> property.
        /// </summary>
        public override string Key
        {
            get
            {
                return base.Key;
            }
            set
            {
                base.Key = value;
                // Whichever of Key or Index was set last decides how ActualIndex resolves.
                useIntegerIndex = false;
            }
        }

        /// <summary>
        /// Index of the item displayed by the indexer. Setting the index affects the <see cref="MonoLabelImageIndexer.Key"/> property.
        /// </summary>
        public override int Index
        {
            get
            {
                return base.Index;
            }
            set
            {
                base.Index = value;
                useIntegerIndex = true;
            }
        }

        /// <summary>
        /// Index value of the item displayed by the indexer in the associated
        /// <see cref="MonoLabelImageIndexer.ImageList"/> object (<see cref="MonoImageList"/>).
        /// </summary>
        public override int ActualIndex
        {
            get
            {
                if (useIntegerIndex)
                {
                    if (ImageList == null)
                        return -1;
                    // An index past the end is clamped to the last image, e.g. Index 7 with 3
                    // images gives 2; an empty list gives -1.
                    return (Index >= ImageList.Images.Count) ? (ImageList.Images.Count - 1) : Index;
                }
                else
                {
                    // Key lookup gives -1 when there is no list; otherwise the list's IndexOfKey
                    // result.
                    return ImageList != null ? ImageList.Images.IndexOfKey(Key) : -1;
                }
            }
        }

        /// <summary>
        /// Integer indexing is used until Key is assigned.
        /// </summary>
        private bool useIntegerIndex = true;
        public MonoLabelImageIndexer(MonoLabel owner)
        {
            this.owner = owner;
        }
    }
}
