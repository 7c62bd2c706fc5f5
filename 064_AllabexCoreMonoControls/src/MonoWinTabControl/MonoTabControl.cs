using System;
using System.ComponentModel;
using Allabex.Core.MonoControls.Mdi;
using Gtk;

namespace Allabex.Core.MonoControls.MonoWinTabControl
{
    public class MonoTabControl : MonoTabControlBase
    {
        #region Protected overrides

        protected override object ControlUIElement
        {
            get
            {
                // Always returns null, so this control exposes no native UI element through
                // ControlUIElement; any base-class code that reads it gets null from this
                // subclass.
                return null;
            }
        }

        #endregion
    }

    #region Public classes interfaces

    /// <summary>
    /// Derives from EventArgs directly rather than TabEventArgs, so it exposes a MonoTabPageControl
    /// instead of a MonoTab.
    /// </summary>
    public class TabPageResizedEventArgs : EventArgs
    {
        /// <summary>
        /// Вкладка, которой изменился размер.
        /// </summary>
        public MonoTabPageControl TabPage { get; private set; }

        /// <summary>
        /// Создать экземпляр класса TabPageResizedEventArgs.
        /// </summary>
        /// <param name="tabPage">Вкладка, которой изменился размер.</param>
        public TabPageResizedEventArgs(MonoTabPageControl tabPage)
        {
            TabPage = tabPage;
        }
    }

    /// <summary>
    /// Raised after a move. The constructor does not validate RelativeTab, so a null value is
    /// passed through unchanged.
    /// </summary>
    public class TabMovedEventArgs : TabEventArgs
    {
        /// <summary>
        /// Вкладка в качестве родителя вкладки, которую передвинули.
        /// </summary>
        public MonoTab RelativeTab { get; private set; }

        /// <summary>
        /// Расположение перемещенной вкладки относительно вкладки-родителя.
        /// </summary>
        public MonoRelativePosition RelativePosition { get; private set; }

        /// <summary>
        /// Создать экземпляр класса TabMovedEventArgs.
        /// </summary>
        /// <param name="tab">Вкладка, которую передвинули.</param>
        /// <param name="relativeTab">Вкладка в качестве родителя вкладки, которую передвинули.</param>
        /// <param name="relativePosition">Расположение перемещенной вкладки относительно вкладки-родителя.</param>
        public TabMovedEventArgs(MonoTab tab, MonoTab relativeTab, MonoRelativePosition relativePosition)
            : base(tab)
        {
            RelativeTab = relativeTab;
            RelativePosition = relativePosition;
        }
    }

    /// <summary>
    /// Raised before a move. Setting Cancel to true vetoes it, and the RelativeTab and
    /// RelativePosition here describe the intended target, which TabMovedEventArgs then reports
    /// after the fact.
    /// </summary>
    public class TabMovingEventArgs : CancelableTabEventArgs
    {
        /// <summary>
        /// Вкладка в качестве родителя вкладки, которую передвигают.
        /// </summary>
        public MonoTab RelativeTab { get; private set; }

        /// <summary>
        /// Расположение передвигаемой вкладки относительно вкладки-родителя.
        /// </summary>
        public MonoRelativePosition RelativePosition { get; private set; }

        /// <summary>
        /// Создать экземпляр класса TabMovingEventArgs.
        /// </summary>
        /// <param name="tab">Вкладка, которую передвигают.</param>
        /// <param name="relativeTab">Вкладка в качестве родителя вкладки, которую передвигают.</param>
        /// <param name="relativePosition">Расположение передвигаемой вкладки относительно вкладки-родителя.</param>
        public TabMovingEventArgs(MonoTab tab, MonoTab relativeTab, MonoRelativePosition relativePosition)
            : base(tab)
        {
            RelativeTab = relativeTab;
            RelativePosition = relativePosition;
        }
    }

    /// <summary>
    /// Reports a close that has already happened; nothing here can undo it.
    /// </summary>
    public class TabClosedEventArgs : TabEventArgs
    {
        /// <summary>
        /// Причина закрытия вкладки.
        /// </summary>
        public MonoTabCloseReason CloseReason { get; private set; }

        /// <summary>
        /// Создать экземпляр класса TabClosedEventArgs.
        /// </summary>
        /// <param name="tab">Вкладка, которую закрыли.</param>
        /// <param name="closeReason">Причина закрытия вкладки.</param>
        public TabClosedEventArgs(MonoTab tab, MonoTabCloseReason closeReason)
            : base(tab)
        {
            CloseReason = closeReason;
        }
    }

    /// <summary>
    /// Tab is the newly selected tab. PreviousSelectedTab is stored as given with no null check, so
    /// it may be null when nothing was selected before.
    /// </summary>
    public class SelectedTabChangedEventArgs : TabEventArgs
    {
        /// <summary>
        /// Предыдущая выбранная вкладка.
        /// </summary>
        public MonoTab PreviousSelectedTab { get; private set; }

        /// <summary>
        /// Создать экземпляр класса SelectedTabChangedEventArgs.
        /// </summary>
        /// <param name="tab">Текущая выбранная вкладка.</param>
        /// <param name="previousSelectedTab">Предыдущая выбранная вкладка.</param>
        public SelectedTabChangedEventArgs(MonoTab tab, MonoTab previousSelectedTab)
            : base(tab)
        {
            PreviousSelectedTab = previousSelectedTab;
        }
    }

    /// <summary>
    /// Cancelable counterpart of TabClosedEventArgs. It carries the same CloseReason so a handler
    /// can allow some kinds of close and veto others.
    /// </summary>
    public class TabClosingEventArgs : CancelableTabEventArgs
    {
        /// <summary>
        /// Причина закрытия вкладки.
        /// </summary>
        public MonoTabCloseReason CloseReason { get; private set; }

        /// <summary>
        /// Создать экземпляр класса TabClosingEventArgs.
        /// </summary>
        /// <param name="tab">Закрываемая вкладка.</param>
        /// <param name="closeReason">Причина закрытия вкладки.</param>
        public TabClosingEventArgs(MonoTab tab, MonoTabCloseReason closeReason)
            : base(tab)
        {
            CloseReason = closeReason;
        }
    }

    /// <summary>
    /// Like ActiveTabChangingEventArgs, it holds just one tab. PreviousSelectedTab is available
    /// only after the change, in SelectedTabChangedEventArgs.
    /// </summary>
    public class SelectedTabChangingEventArgs : CancelableTabEventArgs
    {
        /// <summary>
        /// Создать экземпляр класса SelectedTabChangingEventArgs.
        /// </summary>
        /// <param name="tab">Выбираемая вкладка.</param>
        public SelectedTabChangingEventArgs(MonoTab tab)
            : base(tab)
        {
        }
    }

    public class PerformedActionEventArgs : EventArgs
    {
        /// <summary>
        /// Действие.
        /// </summary>
        public MonoTabControlAction Action { get; private set; }

        /// <summary>
        /// Создать экземпляр класса PerformedActionEventArgs.
        /// </summary>
        /// <param name="action">Действие.</param>
        public PerformedActionEventArgs(MonoTabControlAction action)
        {
            Action = action;
        }
    }

    /// <summary>
    /// The only cancelable argument type with no tab. It describes a control-wide action that a
    /// handler may cancel through Cancel before it runs.
    /// </summary>
    public class PerformingActionEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Действие.
        /// </summary>
        public MonoTabControlAction Action { get; private set; }

        /// <summary>
        /// Создать экземпляр класса PerformingActionEventArgs.
        /// </summary>
        /// <param name="action">Действие.</param>
        public PerformingActionEventArgs(MonoTabControlAction action)
        {
            Action = action;
        }
    }

    #endregion

    #region Base classes

    /// <summary>
    /// Non-cancelable base for the notification events that fire after a change. Tab is set once in
    /// the constructor and never changed afterwards.
    /// </summary>
    public class TabEventArgs : EventArgs
    {
        /// <summary>
        /// Вкладка.
        /// </summary>
        public MonoTab Tab { get; private set; }

        /// <summary>
        /// Создать экземпляр класса TabEventArgs.
        /// </summary>
        /// <param name="tab">Вкладка.</param>
        public TabEventArgs(MonoTab tab)
        {
            Tab = tab;
        }
    }

    /// <summary>
    /// Tab is the newly active tab. PreviousActiveTab is stored as given without a check and may be
    /// null.
    /// </summary>
    public class ActiveTabChangedEventArgs : TabEventArgs
    {
        /// <summary>
        /// Предыдущая активная вкладка.
        /// </summary>
        public MonoTab PreviousActiveTab { get; private set; }

        /// <summary>
        /// Создать экземпляр класса ActiveTabChangedEventArgs.
        /// </summary>
        /// <param name="tab">Активная вкладка.</param>
        /// <param name="previousActiveTab">Предыдущая активная вкладка.</param>
        public ActiveTabChangedEventArgs(MonoTab tab, MonoTab previousActiveTab)
            : base(tab)
        {
            PreviousActiveTab = previousActiveTab;
        }
    }

    /// <summary>
    /// Pairs a tab with CancelEventArgs so a handler can set Cancel to veto the pending change. It
    /// derives from CancelEventArgs rather than TabEventArgs, so Tab is declared again here and the
    /// cancelable and non-cancelable arguments share no common tab base.
    /// </summary>
    public class CancelableTabEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Вкладка.
        /// </summary>
        public MonoTab Tab { get; private set; }

        /// <summary>
        /// Создать экземпляр класса CancelableTabEventArgs.
        /// </summary>
        /// <param name="tab">Вкладка.</param>
        public CancelableTabEventArgs(MonoTab tab)
        {
            Tab = tab;
        }
    }

    /// <summary>
    /// Carries only the tab given to the constructor. No "previous" tab is stored, unlike
    /// ActiveTabChangedEventArgs, so handlers that need both tabs must read the other one from the
    /// control.
    /// </summary>
    public class ActiveTabChangingEventArgs : CancelableTabEventArgs
    {
        /// <summary>
        /// Создать экземпляр класса ActiveTabChangingEventArgs.
        /// </summary>
        /// <param name="tab">Текущая активная вкладка.</param>
        public ActiveTabChangingEventArgs(MonoTab tab)
            : base(tab)
        {
        }
    }

    #endregion
}
