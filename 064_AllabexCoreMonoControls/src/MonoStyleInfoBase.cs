/*
 * Abstract base for disposable style parts that can be saved: each subclass reports per category
 * whether it has anything to write and writes itself as XML under a given name.
 */
using System;
using Allabex.Core.MonoControls.AppStyling;
using Allabex.Core.MonoControls.AppStyling.Runtime;
using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls
{
    /// <summary>
    /// This class is the base of the style information classes that can be serialized.
    /// </summary>
    internal abstract class MonoStyleInfoBase : DisposableObject
    {
        protected internal abstract bool ShouldSerialize(MonoStyleLibraryCategories categories);

        #region Internal Methods

        /// <summary>
        /// Asks the abstract overload with every category at once.
        /// </summary>
        internal bool ShouldSerialize()
        {
            return ShouldSerialize(MonoStyleLibraryCategories.All);
        }

        #endregion Internal Methods

        #region Protected/Non-Public Methods

        protected MonoStyleInfoBase()
        {
        }

        protected internal abstract void Save(MonoStyleSaveInfo saveInfo, String name);

        #endregion Protected/Non-Public Methods
    }
}
