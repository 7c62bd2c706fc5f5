/*
 * Holds the settings and running context for reading a style library. The constructor fixes a load
 * option, an owning library object and the categories to read. The settable fields track where
 * parsing currently is. MonoStyleSetInfo.Create sets MonoStyleSet before it reads a style set's
 * attributes and contents and clears it afterwards, and its LoadContents resets the role,
 * component and shared object names as elements are met. The Parse methods turn attribute strings
 * into values, and most of them route their result through StoreValue.
 */
using System;
using Allabex.Core.MonoControls.AppStyling.Runtime;

namespace Allabex.Core.MonoControls.AppStyling
{
	/// <summary>
	/// Provides information used when loading a style library.
	/// </summary>
	internal class MonoStyleParseInfo
    {

        #region Vars

        private MonoStyleLoadOption loadOption;

        /// <summary>
        /// The style set currently being read. It is non-null only between the two assignments in
        /// MonoStyleSetInfo.Create, or inside EnsureParsed, and Library falls back to its owner.
        /// </summary>
        private MonoStyleSetInfo _monoStyleSet;
        /// <summary>
        /// StyleRoleName, ComponentName and SharedObjectName are set to null by LoadContents when a
        /// style, componentStyle or sharedObject element starts, so a name from an earlier element
        /// does not carry over.
        /// </summary>
        private string styleRoleName;
        private string componentName;
        private MonoRoleState roleState;
        private string resourceName;
        private string sharedObjectName;
        private Object library;
        private MonoStyleLibraryCategories categories;

        #endregion //Vars

        #region Constructor(s)

        /// <summary>
        /// Reads every category when the caller gives none.
        /// </summary>
        internal MonoStyleParseInfo(MonoStyleLoadOption loadOption, Object library) : this(loadOption, library, MonoStyleLibraryCategories.All)
        {
        }

        internal MonoStyleParseInfo(MonoStyleLoadOption loadOption, Object library, MonoStyleLibraryCategories categories)
        {
            this.loadOption = loadOption;
            this.library = library;
            this.categories = categories;
        }

        #endregion //Constructor(s)

        #region Properties

        #region LoadOption
        internal MonoStyleLoadOption LoadOption
        {
            get { return this.loadOption; }
        }
        #endregion LoadOption

        #region CanThrowExceptions
        internal bool CanThrowExceptions
        {
            get
            {
                // True for every load option except None. EnsureParsed builds its parse info with
                // None, so lazy parsing of stored XML runs with this false.
                return MonoStyleLoadOption.None != this.LoadOption;
            }
        }
        #endregion CanThrowExceptions

        #region Library
        internal Object Library
        {
            get
            {
                // An explicit library passed to the constructor wins. Otherwise the owner of the
                // style set being read is used, and the result is null when neither is present.
                if (null != this.library) return this.library;
                if (null == this.MonoStyleSet) return null;
                return this.MonoStyleSet.Owner;
            }
        }
        #endregion Library

        #region StyleSet
        internal MonoStyleSetInfo MonoStyleSet
        {
            get { return this._monoStyleSet; }
            set { this._monoStyleSet = value; }
        }
        #endregion //StyleSet

        #region StyleRoleName
        internal string StyleRoleName
        {
            get { return this.styleRoleName; }
            set { this.styleRoleName = value; }
        }
        #endregion //StyleRoleName

        #region ComponentName
        internal string ComponentName
        {
            get { return this.componentName; }
            set { this.componentName = value; }
        }
        #endregion //ComponentName

        #region RoleState
        internal MonoRoleState RoleState
        {
            get { return this.roleState; }
            set { this.roleState = value; }
        }
        #endregion //RoleState

        #region ResourceName
        internal string ResourceName
        {
            get { return this.resourceName; }
            set { this.resourceName = value; }
        }
        #endregion //ResourceName

        #region SharedObjectName
        internal string SharedObjectName
        {
            get { return this.sharedObjectName; }
            set { this.sharedObjectName = value; }
        }
        #endregion //SharedObjectName

        #region Categories
        internal MonoStyleLibraryCategories Categories
        {
            get { return this.categories; }
        }
        #endregion Categories
        #endregion //Properties

        #region Methods

        #region Parsing
        internal Object ParseColor(string colorString)
        {
            Object result = null;
            return this.StoreValue(result);
        }

        internal Object ParseCursor(string value)
        {
            Object result = null;
            return result;
        }

        internal Object ParseDateTime(string value)
        {
            Object result = null;
            return this.StoreValue(result);
        }

        /// <summary>
        /// The result is never null. Anything that is not a MonoDefaultableBoolean, including the
        /// null that ParseEnum returns when the text equals Default, maps back to Default.
        /// </summary>
        internal MonoDefaultableBoolean ParseDefaultableBool(string value)
        {
            object result = ParseEnum(MonoDefaultableBoolean.Default, value);

            if (result is MonoDefaultableBoolean)
                return (MonoDefaultableBoolean)result;

            return MonoDefaultableBoolean.Default;
        }

        internal Object ParseEnum(System.Type enumType, string value)
        {
            return null;
        }

        /// <summary>
        /// Parses the text as the default value's enum type, then turns a result equal to that
        /// default into null, so callers can treat it as not set. For example, with default
        /// MonoDefaultableBoolean.Default, text that parses to Default gives null.
        /// </summary>
        internal Object ParseEnum(Enum defaultValue, string value)
        {
            Object result = ParseEnum(defaultValue.GetType(), value);
            // The null check keeps a failed parse as null rather than comparing it with the
            // default.
            if (null != result && Object.Equals(defaultValue, result))
                result = null;

            return this.StoreValue(result);
        }

        internal Object ParseFloat(string value, float defaultValue)
        {
            Object result = null;
            return this.StoreValue(result);
        }

        internal Object ParseImage(string value)
        {
            Object result = null;
            return result;
        }

        internal Object ParseShort(string value, short defaultValue)
        {
            Object result = null;
            return this.StoreValue(result);
        }

        internal Object ParseStyleProperty(MonoStyleProperty property, string value)
        {
            return null;
        }

        internal Object ParseStretchMargins(string marginsString)
        {
            Object result = null;
            return this.StoreValue(result);
        }

        /// <summary>
        /// Returns the value unchanged. ParseColor, ParseDateTime, ParseEnum(Enum), ParseFloat,
        /// ParseShort and ParseStretchMargins pass their result through here, while ParseCursor,
        /// ParseImage, ParseEnum(Type) and ParseStyleProperty return theirs directly.
        /// </summary>
        internal Object StoreValue(Object value)
        {
            return value;
        }
        #endregion //Parsing

        #endregion //Methods
    }
}
