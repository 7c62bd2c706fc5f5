/*
 * Represents one entry in a value list: a data value, optional display text, an optional
 * appearance, a check state and a reference back to the owning MonoValueList. DisplayString
 * derives the shown text from the owner's DisplayStyle, and falls back to a fixed style when the
 * item has no owner. The owner is set by the constructor that takes a list, or later by
 * InitValueList. The items collection calls InitValueList when items are added, cleared or
 * removed. InitValueList also points the appearance holder at the owner's shared appearances.
 */
using System;
using System.Drawing.Design;
using System.Security.Permissions;


using Allabex.Core.MonoControls.Shared;
using Allabex.Core.MonoControls.AppStyling;

namespace Allabex.Core.MonoControls
{
    /// <summary>
    /// Object representing a single item in a <see cref="MonoValueList"/>
    /// </summary>
    public class MonoValueListItem : Shared.SubObjectBase
    {
#region Private Members

        /// <summary>
        /// Valuelist object this item belongs to
        /// </summary>
        private MonoValueList monoValueList;

        /// <summary>
        /// Text to be displayed for this item
        /// </summary>
        private string displayText;

        /// <summary>
        /// Data value (not necessarily text)
        /// </summary>
        private object dataValue;

        /// <summary>
        /// Appearance holder
        /// </summary>
        private MonoAppearanceHolder appearanceHolder;

        /// <summary>
        /// Set only through SetListObject and exposed read-only as ListObject.
        /// </summary>
        private object listObject;

        private CheckState checkState;

#endregion //Private Members

        internal string DisplayString
        {
            get
            {
                string str = (string)null;
                // Without an owner, the style is taken as the numeric value 3.
                MonoValueListDisplayStyle listDisplayStyle = (MonoValueListDisplayStyle)(this.monoValueList != null ? (int)this.monoValueList.DisplayStyle : 3);

                // Default resolves to style 3 when DisplayText is non-empty and to style 1
                // otherwise. The branches below then choose between the display text and the data
                // value.
                if (listDisplayStyle == MonoValueListDisplayStyle.Default)
                    listDisplayStyle = (MonoValueListDisplayStyle)(!string.IsNullOrEmpty(this.DisplayText) ? 3 : 1);

                if (listDisplayStyle == MonoValueListDisplayStyle.DisplayText || listDisplayStyle == MonoValueListDisplayStyle.DisplayTextAndPicture)
                    str = this.DisplayText;
                else if (listDisplayStyle == MonoValueListDisplayStyle.DataValue || listDisplayStyle == MonoValueListDisplayStyle.DataValueAndPicture)
                {
                    // A null DataValue yields no text in this branch.
                    if (this.DataValue != null)
                        str = this.DataValue.ToString();
                }
                // Whichever branch ran, a null result becomes an empty string, so callers never
                // get null.
                return str ?? string.Empty;
            }
        }

        internal MonoValueListItemsCollection ValueListItemsCollection
        {
            get
            {
                // This is the owner's main item collection, or null without an owner.
                // SetCheckStateHelper compares it by reference to decide whether the item belongs
                // to a collection.
                return this.monoValueList != null ? this.monoValueList.ValueListItems : null;
            }
        }
        
        #region MonoValueList

        public MonoValueList MonoValueList
        {
            get => monoValueList;
        }

        #endregion //MonoValueList

        #region DisplayText

        public string DisplayText
        {
            get => displayText;

            set
            {
                if (displayText == value)
                    return;
                displayText = value;                
            }
        }

        #endregion //DisplayText

        #region DataValue

        public object DataValue
        {
            get => dataValue;

            set
            {
                dataValue = value;
            }
        }

        #endregion //DataValue

        /// <summary>
        /// Works like MonoValueList.Appearance, but takes the appearances collection from the
        /// owning list on each read or write. An item with no owner keeps whatever collection its
        /// holder already has.
        /// </summary>
        public MonoAppearanceBase Appearance
        {
            get
            {
                if (this.appearanceHolder == null)
                {
                    this.appearanceHolder = new MonoAppearanceHolder();
                    this.appearanceHolder.SubObjectPropChanged += new SubObjectPropChangeEventHandler(this.SubObjectPropChangeHandler);
                }
                if (this.monoValueList != null && this.monoValueList.Appearances != null)
                    this.appearanceHolder.Collection = this.monoValueList.Appearances;

                return this.appearanceHolder.Appearance;
            }
            set
            {
                if (this.appearanceHolder != null && this.appearanceHolder.HasAppearance && this.appearanceHolder.Appearance == value)
                    return;
                if (this.appearanceHolder == null)
                {
                    this.appearanceHolder = new MonoAppearanceHolder();
                    this.appearanceHolder.SubObjectPropChanged += new SubObjectPropChangeEventHandler(this.SubObjectPropChangeHandler);
                }

                if (this.monoValueList != null && this.monoValueList.Appearances != null)
                    this.appearanceHolder.Collection = this.monoValueList.Appearances;

                this.appearanceHolder.Appearance = value;
            }
        }

        public bool HasAppearance
        {
            get
            {
                return this.appearanceHolder != null && this.appearanceHolder.HasAppearance;
            }
        }

        public object ListObject
        {
            get => listObject;
        }

        public int ListIndex
        {
            // Computed on each read by searching the owner's collection; it is -1 when there is no
            // owner.
            get
            {
                if (this.monoValueList == null)
                {
                    return -1;
                }
                else
                    return this.monoValueList.ValueListItems.IndexOf(this);
            }
        }
        public CheckState CheckState
        {
            get => checkState;

            set => checkState = value;
        }

        #region Constructors
        /// <summary>
        /// Only this constructor sets the owner. Items built with the other constructors have none
        /// until InitValueList is called.
        /// </summary>
        public MonoValueListItem(MonoValueList monoValueList) => this.monoValueList = monoValueList;

        public MonoValueListItem()
        {
        }

        public MonoValueListItem(object dataValue) => this.dataValue = dataValue;

        public MonoValueListItem(object dataValue, string displayText)
        {
            this.dataValue = dataValue;
            this.displayText = displayText;
        }
        #endregion  //Constructors

        internal void SetListObject(object listObj)
        {
            this.listObject = listObj;
        }

        public void ResetDataValue()
        {
            this.dataValue = null;
        }
        
        public void ResetDisplayText()
        {
            this.displayText = null;
        }

        public void ResetAppearance()
        {
            if (!this.HasAppearance)
                return;
            this.appearanceHolder.Reset();
        }

        /// <summary>
        /// Resets all properties and settings to their defaults
        /// </summary>        
        public void Reset()
        {
            // Only appearance, data value and display text are restored; CheckState and ListObject
            // keep their values.
            this.ResetAppearance();
            this.ResetDataValue();
            this.ResetDisplayText();
        }

        internal void InitValueList(MonoValueList localmonoValueList)
        {
            // The new owner is always recorded, but the appearance holder is touched only if an
            // appearance exists.
            this.monoValueList = localmonoValueList;
            if (!this.HasAppearance)
                return;

            if (this.monoValueList != null)
            {
                this.appearanceHolder.Collection = this.monoValueList.Appearances;
                // Removing before adding leaves exactly one handler, whether or not one was
                // attached before.
                this.appearanceHolder.SubObjectPropChanged -= new SubObjectPropChangeEventHandler(this.SubObjectPropChangeHandler);
                this.appearanceHolder.SubObjectPropChanged += new SubObjectPropChangeEventHandler(this.SubObjectPropChangeHandler);
            }
            else
                this.appearanceHolder.Collection = (MonoAppearancesCollection)null;
        }
    }
}
