/*
 * Wraps a NestedForm as a view that a view layer loads, shows and closes, and it reports each step
 * of that lifecycle as an event. LoadView restores the saved frame profile, raises a draw
 * notification, calls Draw and then InitViewInternal, which hooks activation events for framed
 * top-level forms. ShowView then runs the form as the main application window, or shows it modally
 * or non-modally, depending on the FrameContext in ViewContext. Frame settings load at most once
 * per instance because both LoadView and OnLoad request them. On close, profiles are saved, and
 * the closed events are raised even when saving fails.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Allabex.Core.Collections;
using Allabex.Core.DomainObjects.Settings;
using Allabex.Core.Events;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.Personalization;
using Allabex.Core.Utils;
using Allabex.Core.Views;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Core.DomainModels;
using Allabex.Core.MonoViews.Abstract;
using Allabex.Core.Views.ViewStates;

namespace Allabex.Core.MonoViews.UI.Abstract
{
    /// <summary>
    ///  Представление - форма.
    /// </summary>
    public class FormView : NestedForm, IBaseView, IPersonalizedView, IMessageBoxHost, IView
    {
        /// <summary>
        /// Receives only the ViewEventArgs2 arguments that FireViewEvent routes here.
        /// </summary>
        public event ViewEH CallHandler;

        private ViewContext m_viewContext;

        public ViewContext ViewContext
        {
            get { return m_viewContext; }
            set { m_viewContext = value; }
        }

        private bool m_isInitialized;

        public bool IsInitialized
        {
            get { return m_isInitialized; }
            set { m_isInitialized = value; }
        }

        private IOutcomeInfo m_outcomeInfo;

        public IOutcomeInfo OutcomeInfo
        {
            get { return m_outcomeInfo; }
            set { m_outcomeInfo = value; }
        }

        /// <summary>
        /// Exposes the form's DialogResult under the view interface's name, so reading or writing
        /// either one gives the same value.
        /// </summary>
        public ModalResult ModalResult
        {
            get { return DialogResult; }
            set { DialogResult = value; }
        }

        public virtual string Caption
        {
            get { return Text; }
            set { Text = value; }
        }

        public event ViewEventHandler<IBaseView, ViewEventArgs> ViewOutcomeEvent;

        public event EventHandler<DataEventArgs<IBaseView>> ViewLoad;

        public event ViewEventHandler<IBaseView, ClosedViewEventArgs2> ViewClosed;

        /// <summary>
        /// Lets LoadFrameProfileInternal skip repeat loads, because both LoadView and OnLoad call
        /// it for the same instance.
        /// </summary>
        private bool m_frameProfileLoaded;

        public event EventHandler<MessageBoxResultEventArgs> MessageBoxResult;

        #region Contructors

        public FormView()
        {

        }

        #endregion Contructors

        #region Configure

        public virtual void Configure()
        {
        }

        #endregion Configure

        #region Draw members

        public void Draw()
        {
            // Passes a null view state, so overrides of Draw must accept null.
            Draw(null);
        }

        public virtual void Draw(IViewState viewState)
        {
        }

        #endregion Draw members

        #region InitViewInternal

        /// <summary>
        /// Only top-level forms with a FrameContext are wired. A form placed inside another control
        /// (Parent set), or shown under another kind of context, returns without subscribing.
        /// </summary>
        protected virtual void InitViewInternal()
        {
            if (Parent != null)
            {
                return;
            }
            FrameContext frameContext = ViewContext as FrameContext;
            if (frameContext == null)
            {
                return;
            }
            // An Mdi frame is made a child of the main application form.
            if (frameContext.FrameType == FrameType.Mdi)
            {
                MdiParent = CommonUI.MainForm;
            }
            // Activation tracking is attached for Mdi, Dockable and Modal frames only, so other
            // frame types never raise activated or deactivated events.
            switch (frameContext.FrameType)
            {
                case FrameType.Mdi:
                case FrameType.Dockable:
                case FrameType.Modal:
                {
                    base.Activated += new EventHandler(OnFormViewActivated);
                    base.Deactivate += new EventHandler(OnFormViewDeactivate);

                    break;
                }
            }
        }

        #endregion InitViewInternal

        #region LoadView

        /// <summary>
        /// The profile is restored before drawing, and the Shown handler is attached before the
        /// form can appear, so the opened event carrying viewState is raised when the form is first
        /// shown.
        /// </summary>
        public void LoadView(IViewState viewState)
        {
            LoadFrameProfileInternal();
            base.Shown += delegate(object sender, EventArgs args)
            {
                FireViewEvent(new OpenedViewEventArgs(OutcomeInfo, viewState));
            };
            FireViewEvent(new DrawViewEventArgs(OutcomeInfo));
            Draw(viewState);
            InitViewInternal();
        }

        #endregion LoadView

        #region ShowView members

        public void ShowView()
        {
            ShowView(null);
        }

        public virtual void ShowView(IViewState viewState)
        {
            // In Application mode this form is handed to MonoControls.Application.Run as the main
            // window instead of being shown in a frame.
            if ((ViewContext.ViewShowMode == ViewShowMode.Application))
            {
                 
                // This is an exact type check, so an instance of any type derived from ViewContext
                // fails it and reaches the exception below.
                if (ViewContext.GetType() == typeof(ViewContext))
                {
                    Console.WriteLine("-----------------------------------------------------------");
                    Console.WriteLine("-----------------------------------------------------------");
                    // Writes every frame of the current call stack to the console between
                    // separator lines, with its method and file line number. The line number is 0
                    // when no symbol information is available.
                    System.Diagnostics.StackTrace callStack = new System.Diagnostics.StackTrace(true);
                    for (int index = 0; index < callStack.FrameCount; index++)
                    {

                        StackFrame frame = callStack.GetFrame(index);
                        Console.WriteLine();
                        Console.WriteLine("High up the call stack, Method: {0}",
                            frame.GetMethod());
                        Console.WriteLine("High up the call stack, Line Number: {0}",
                            frame.GetFileLineNumber());
                    }

                    Console.WriteLine("-----------------------------------------------------------");
                    Console.WriteLine("-----------------------------------------------------------");


                   // The context stored next is SynchronizationContext.Current, so this
                   // initialization must run first for that value to be the one it installs.
                   MonoControls.Application.InitSynchronizationContext();
                    SynchronizationContexts.MainThreadSynchronizationContext = SynchronizationContext.Current;
                    MonoControls.Application.Run(this);
                }
                else
                {
                    throw new InvalidOperationException("Недействительный контекст представления.\r\nВ режиме запуска в качестве главной формы контекст представления должен иметь тип ViewContext.");
                }
            }
            else
            {
                FrameContext frameContext = ViewContext as FrameContext;
                if (frameContext != null)
                {
                    switch (frameContext.FrameType)
                    {
                        // After ShowDialog, the code calls OnFormViewClosed directly with
                        // UserClosing, which saves profiles and raises the closed events, and then
                        // disposes the form.
                        case FrameType.Modal:
                            {
                                ShowDialog();
                                if (CommonUI.MainForm != null)
                                {
                                    CommonUI.MainForm.Refresh();
                                    
                                }
                                OnFormViewClosed(this, new MonoFormClosedEventArgs(MonoCloseReason.UserClosing));
                                Dispose();
                                break;
                            }
                        case FrameType.Mdi:
                        // These frames are shown with Show. Nothing in this branch saves profiles
                        // or raises closed events for them.
                        case FrameType.Dockable:
                            {
                                Show();
                                break;
                            }
                        default:
                            {
                                throw new InvalidOperationException(string.Format("Недействительный тип фрейма.\r\nПредставление типа FormView не может показываться во фрейме типа {0}.", frameContext.FrameType));
                            }
                    }
                }
                else if ((object)ViewContext is HostContainerContext)
                {
                    throw new InvalidOperationException(string.Format("Недействительный контекст представления.\r\nПредставление типа FormView не может показываться в контексте представления типа {0}.", ViewContext.GetType()));
                }
            }
        }

        #endregion ShowView members

        #region RefreshView members

        public void RefreshView()
        {
            RefreshView((IViewState)null);
        }

        public virtual void CloseView()
        {
            this.Close();
        }

        public virtual void RefreshView(IViewState viewState)
        {
        }

        #endregion RefreshView members

        #region FireViewEvent members

        /// <summary>
        /// Routing depends on the argument's type: a ViewEventArgs goes only to ViewOutcomeEvent, a
        /// ViewEventArgs2 only to CallHandler, and any other EventArgs is dropped. Each handler is
        /// copied to a local before the null check.
        /// </summary>
        protected void FireViewEvent(EventArgs eventArgs)
        {
            ViewEventArgs viewEventArgs = eventArgs as ViewEventArgs;
            // A ViewEventArgs never reaches CallHandler, even when ViewOutcomeEvent has no
            // subscribers.
            if (viewEventArgs != null)
            {
                ViewEventHandler<IBaseView, ViewEventArgs> viewEventHandler = ViewOutcomeEvent;
                if (viewEventHandler != null)
                {
                    viewEventHandler(this, viewEventArgs);
                    return;
                }
            }
            else
            {
                ViewEventArgs2 eventArgs2 = eventArgs as ViewEventArgs2;
                if (eventArgs2 != null)
                {
                    ViewEH viewEH = CallHandler;
                    if (viewEH != null)
                    {
                        viewEH(this, eventArgs2);
                    }
                }
            }
        }

        #endregion FireViewEvent members

        #region Base Events

        /// <summary>
        /// Reached through the Deactivate subscription made in InitViewInternal, so only framed
        /// top-level forms report it.
        /// </summary>
        protected virtual void OnFormViewDeactivate(object sender, EventArgs e)
        {
            Debug.WriteLine(string.Format("Deactivate {0}", sender));
            FireViewEvent(new DeactivatedViewEventArgs(OutcomeInfo));
        }

        protected virtual void OnFormViewActivated(object sender, EventArgs e)
        {
            Debug.WriteLine(string.Format("Activate {0}", sender));
            FireViewEvent(new ActivatedViewEventArgs(OutcomeInfo));
        }

        /// <summary>
        /// Reached from the form's own close path and, for modal frames, directly from ShowView.
        /// The finally block raises the closed events even if either save throws, and the exception
        /// still propagates afterwards.
        /// </summary>
        protected override void OnFormViewClosed(object sender, MonoFormClosedEventArgs e)
        {

            try
            {
                // Frame settings are saved before the form's own profile.
                SaveFrameProfile();

                SaveProfile();
            }
            finally
            {
                FireClosedEvents();
            }
        }

        /// <summary>
        /// The view-level ClosedViewEventArgs goes through FireViewEvent's routing first, and then
        /// ViewClosed receives a new ClosedViewEventArgs2 directly.
        /// </summary>
        protected void FireClosedEvents()
        {
            FireViewEvent(new ClosedViewEventArgs(OutcomeInfo));
            FireViewClosed(new ClosedViewEventArgs2());
        }

        protected virtual void FireViewClosed(ClosedViewEventArgs2 e)
        {
            ViewEventHandler<IBaseView, ClosedViewEventArgs2> viewEventHandler = ViewClosed;
            if (viewEventHandler != null)
            {
                viewEventHandler(this, e);
            }
        }

        #endregion Base Events

        #region LoadFrameProfileInternal

        /// <summary>
        /// The flag is set only after LoadFrameProfile returns, so a load that throws is attempted
        /// again on the next call.
        /// </summary>
        private void LoadFrameProfileInternal()
        {
            if (m_frameProfileLoaded)
            {
                return;
            }
            LoadFrameProfile();
            m_frameProfileLoaded = true;
        }

        #endregion LoadFrameProfileInternal

        #region LoadProfile members

        /// <summary>
        /// Empty by default. OnLoad calls it after the frame profile has been loaded.
        /// </summary>
        protected virtual void LoadProfile()
        {
        }

        #endregion LoadProfile members

        #region SaveProfile members

        /// <summary>
        /// Saves under the form's Name, whatever the frame type.
        /// </summary>
        protected virtual void SaveProfile()
        {
            FormUtils.SaveProfile(this, base.Name);
        }

        #endregion SaveProfile members

        #region SaveProfile call with standard kind key

        /// <summary>
        /// If the key's ViewContextId is a FrameContextIdentifier, the result depends on its frame
        /// type. Otherwise the form's Name is used as it is.
        /// </summary>
        public virtual string CreateProfileKey(FrameKey frameKey)
        {
            FrameContextIdentifier frameContextIdentifier = frameKey.ViewContextId as FrameContextIdentifier;
            if (frameContextIdentifier != null)
            {
                return CreateDefaultProfileKey(frameContextIdentifier.FrameType);
            }
            return base.Name;
        }

        /// <summary>
        /// Example: for a form named OrderForm, Normal gives OrderForm and Mdi gives OrderForm.Mdi,
        /// using the enum member's name.
        /// </summary>
        protected string CreateDefaultProfileKey(FrameType frameType)
        {
            if (frameType == FrameType.Normal)
            {
                return base.Name;
            }
            return string.Format("{0}.{1}", base.Name, frameType);
        }

        #endregion SaveProfile call with standard kind key

        #region SaveProfile call with standard kind key

        /// <summary>
        /// Looks the key up with a FORM_ prefix, so key OrderForm is checked as FORM_OrderForm.
        /// </summary>
        protected bool IsProfiled(string profileKey)
        {
            return new Profile<FormSettings>().IsProfiled(string.Format("FORM_{0}", profileKey));
        }

        /// <summary>
        /// Builds a key that carries only the frame type, with instance id 0 and null entity and
        /// outcome identifiers, so it names no particular view instance.
        /// </summary>
        protected FrameKey MakeDefaultFrameKey(FrameType frameType)
        {
            int viewInstanceId = 0;
            FrameContextIdentifier frameContextIdentifier = new FrameContextIdentifier();
            frameContextIdentifier.FrameType = frameType;
            return new FrameKey(viewInstanceId, (EntityIdentifier)null, (IOutcomeIdentifier)null, frameContextIdentifier);
        }

        #endregion SaveProfile call with standard kind key

        #region Frame load members

        /// <summary>
        /// Requests the key for a Normal frame, which CreateDefaultProfileKey turns into the plain
        /// form Name unless CreateProfileKey is overridden.
        /// </summary>
        public virtual void LoadFrameProfile()
        {
            LoadFrameProfile(CreateProfileKey(MakeDefaultFrameKey(FrameType.Normal)));
        }

        public virtual void LoadFrameProfile(string profileKey)
        {
            // When nothing has been stored yet, FormUtils is not called and the form keeps its
            // current settings.
            if (!IsProfiled(profileKey))
            {
                return;
            }
            FormUtils.LoadProfile(this, profileKey);
        }

        #endregion Frame load members

        #region Frame save members

        /// <summary>
        /// Uses the same key as the parameterless LoadFrameProfile, so settings are saved where
        /// they are later loaded from.
        /// </summary>
        protected virtual void SaveFrameProfile()
        {
            SaveFrameProfile(CreateProfileKey(MakeDefaultFrameKey(FrameType.Normal)));
        }

        public virtual void SaveFrameProfile(string profileKey)
        {
            FormUtils.SaveProfile(this, profileKey);
        }

        #endregion Frame save members

        #region GetSelectedRows members

        /// <summary>
        /// Returns null when the grid has no active row or that row is not a data row. Otherwise it
        /// returns a list with one dictionary that maps each FindContext field to its cell value as
        /// a string; for example, fields Id and Name give Id "7" and Name "Box". Field names must
        /// be distinct, because ToDictionary throws on a duplicate key.
        /// </summary>
        protected virtual DictionaryList GetSelectedRows(MonoGridControl grid, ISelectViewState selectViewState)
        {
            DictionaryList dictionaryList = null;
            MonoGridRow activeRow = grid.ActiveRow;
            if ((activeRow != null) && activeRow.IsDataRow)
            {
                Dictionary<string, object> values = (selectViewState.FindContext.Fields).ToDictionary<string, string, object>(field => field, field => (activeRow.GetCellValue(field)).ToString());
                DictionaryList list = new DictionaryList();
                list.Add(values);
                dictionaryList = list;
            }
            return dictionaryList;
        }

        #endregion GetSelectedRows members

        #region FireGridSelected

        /// <summary>
        /// Does nothing when either argument is null. Otherwise the selected event can still carry
        /// a null list when no data row is active.
        /// </summary>
        protected void FireGridSelected(MonoGridControl grid, ISelectViewState selectViewState)
        {
            if ((selectViewState == null) || (grid == null))
            {
                return;
            }
            FireViewEvent(new SelectedViewEventArgs(OutcomeInfo, GetSelectedRows(grid, selectViewState)));
        }

        #endregion FireGridSelected

        #region Base Events

        /// <summary>
        /// base.OnLoad runs first, then the frame profile (skipped if LoadView already loaded it),
        /// then LoadProfile, and ViewLoad is raised last with this form as its data.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            LoadFrameProfileInternal();
            LoadProfile();
            FireViewLoad(new DataEventArgs<IBaseView>(this));
        }

        /// <summary>
        /// Copies the delegate to a local before the null check, the same pattern used by
        /// FireViewClosed and RaiseMessageBoxResultEvent.
        /// </summary>
        protected virtual void FireViewLoad(DataEventArgs<IBaseView> e)
        {
            EventHandler<DataEventArgs<IBaseView>> eventHandler = ViewLoad;
            if (eventHandler != null)
            {
                eventHandler(this, e);
            }
        }

        #endregion Base Events

        #region MessageBox members

        public void MessageBox(string text, string caption, ChooseBoxButtons buttons, ChooseIcons icon, ChooseBoxDefaultButton defaultButton, MessageBoxResultEventArgs asyncArgs)
        {
        }

        public void ErrorBox(string text, string caption, Exception ex)
        {
        }

        /// <summary>
        /// Passes the caller's arguments to MessageBoxResult unchanged, and does nothing when there
        /// are no subscribers.
        /// </summary>
        public void RaiseMessageBoxResultEvent(MessageBoxResultEventArgs asyncArgs)
        {
            EventHandler<MessageBoxResultEventArgs> eventHandler = MessageBoxResult;
            if (eventHandler != null)
            {
                eventHandler(this, asyncArgs);
            }
        }

        #endregion MessageBox members
    }
}
