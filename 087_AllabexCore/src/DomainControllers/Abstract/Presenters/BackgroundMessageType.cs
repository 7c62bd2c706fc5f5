namespace Allabex.Core.DomainControllers.Abstract.Presenters
{
    /// <summary>
    /// Which message of a background operation of a presenter is asked for.
    /// </summary>
    public enum BackgroundMessageType
    {
        OpenProgress,
        OpenedProgress,
        BuildProgress,
        ReloadProgress,
        Saving,
        Error,

        /// <summary>Before the operation starts (the text shown while the presenter loads).</summary>
        Before,

        /// <summary>The model's data are loading.</summary>
        Load,

        /// <summary>The step of an exchange script the presenter stands for runs (checking, saving, transforming).</summary>
        Processing,

        /// <summary>The presenter's outcome is loading (the text shown while a screen of the older kind loads).</summary>
        Loading,

        /// <summary>The presenter's outcome is opening (the text shown while a screen of the older kind opens).</summary>
        Opening,

        /// <summary>The view of the presenter's outcome is reloading.</summary>
        ReloadingView
    }
}
