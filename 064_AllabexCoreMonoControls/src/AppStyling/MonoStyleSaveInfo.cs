/*
 * Bundles the XmlWriter and the settings used while a style library is written out. All four
 * values are fixed by the constructor, since the setters are private and the date flag is
 * readonly. Writers ask ShouldSave whether a given category is included in the Options flags.
 */
using System.Xml;
using Allabex.Core.MonoControls.AppStyling.Runtime;

namespace Allabex.Core.MonoControls.AppStyling
{
	/// <summary>
	/// Provides information used to store a style library.
	/// </summary>
	internal class MonoStyleSaveInfo
    {

        #region Vars

        private XmlWriter writer;
        private bool saveEmptyElements;

        /// <summary>
        /// Flags naming which library categories are written; ShouldSave tests against them.
        /// </summary>
        private MonoStyleLibraryCategories options;

        /// <summary>
        /// Tells the save whether to refresh a last-modified date. It is only stored here.
        /// </summary>
        private readonly bool updateLastModifiedDate;

        #endregion //Vars

        #region Constructor(s)

        internal MonoStyleSaveInfo(XmlWriter writer, bool saveEmptyElements, MonoStyleLibraryCategories options, bool updateLastModifiedDate)
        {
            this.Writer = writer;
            this.SaveEmptyElements = saveEmptyElements;
            this.Options = options;

            this.updateLastModifiedDate = updateLastModifiedDate;
        }
        #endregion //Constructor(s)

        #region Properties

        #region Writer
        internal XmlWriter Writer
        {
            get { return this.writer; }
            private set { this.writer = value; }
        }
        #endregion //Writer

        #region SaveEmptyElements
        internal bool SaveEmptyElements
        {
            get { return this.saveEmptyElements; }
            private set { this.saveEmptyElements = value; }
        }
        #endregion //SaveEmptyElements

        #region Options
        internal MonoStyleLibraryCategories Options
        {
            get { return this.options; }
            private set { this.options = value; }
        }
        #endregion Options

        #region UpdateLastModifiedDate
        internal bool UpdateLastModifiedDate
        {
            get { return this.updateLastModifiedDate; }
        }
        #endregion //UpdateLastModifiedDate
        #endregion //Properties

        #region Methods

        /// <summary>
        /// The option may hold several flags.
        /// </summary>
        internal bool ShouldSave(MonoStyleLibraryCategories option)
        {
            // This is a bitwise intersection. It returns true when any flag in option is also set
            // in Options, not only when all of them are. For example, if Options holds only
            // StyleSets, asking about All returns true.
            bool result = 0 != (option & this.Options);
            return result;
        }
        #endregion // Methods
    }
}
