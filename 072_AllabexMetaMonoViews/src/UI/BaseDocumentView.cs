/*
 * Base document view on a nested form that adds a toolbar, a status bar and HTML protocol windows.
 * EmbedToolbarView ties a toolbar view to ToolbarsManager; Draw then subscribes to its ToolClick
 * and loads its profile by the document object code, and OnFormClosed unsubscribes and disposes
 * it, so embedding must happen before Draw. Tool clicks pass through the OnBeforeToolClick hook
 * before ToolClick or ControlToolClick is raised. ToolTipManager, ToolbarsManager and StatusBar
 * return null here, and the status panel helpers and UpdateToolbar treat that null as nothing to
 * do.
 */
using Allabex.Core.MonoViews.UI.Abstract;
using Allabex.Meta.Views;
using System;
using Allabex.Core.DomainControllers;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.MonoGtkStatusBar;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoViews.Abstract;
using Allabex.Core.MonoViews.Forms;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.Utils;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI;
using Allabex.Meta.MonoViews.Forms;
using Allabex.Meta.DomainObjects;
using Allabex.Core.Views;
using Allabex.Core.Views.ViewStates;
using Allabex.Meta.Views.Events;
using Allabex.Meta.Views.Objects;

namespace Allabex.Meta.MonoViews.UI
{
    /// <summary>
    /// Базовый класс вьюхи с поддержкой тулбара
    /// </summary>
    public class BaseDocumentView : NestedFormView, IDocumentView, IDocumentForm, IToolbarForm, IMonoStatusBar
    {
        private IToolbarView _toolbarView;
        /// <summary>
        /// Set only through EmbedToolbarView and cleared on close.
        /// </summary>
        public IToolbarView ToolbarView { get { IToolbarView tr = _toolbarView; return tr; } private set { _toolbarView = value; } }
        /// <summary>Менеджер всплывающих подсказок</summary>
        public virtual MonoToolTipManager ToolTipManager { get { MonoToolTipManager tr = null; return tr; } }

        public event ViewEventHandler<IDocumentView, ToolbarEventArgs> ToolClick;
        public event ViewEventHandler<IDocumentView, ControlToolbarEventArgs> ControlToolClick;

        /// <summary>Менеджер Toolbars</summary>
        public virtual ToolbarsManager ToolbarsManager { get { ToolbarsManager tr = null; return tr; } }
        /// <summary>Статусная строка</summary>
        public virtual MonoStatusBar StatusBar { get { MonoStatusBar tr = null; return tr; } }
        
        /// <summary>
        /// Связывает вьюху и ToolbarView
        /// </summary>
        /// <param name="toolbarView">ToolbarView</param>
        public void EmbedToolbarView(IToolbarView toolbarView)
        {
            // Casts to the concrete ToolbarView, so other implementations throw
            // InvalidCastException.
            ToolbarView = toolbarView;
            ((Core.MonoViews.UI.ToolbarView)ToolbarView).Initialize(ToolbarsManager);
        }
               
        /// <summary>
        /// Модальный показ протокола
        /// </summary>
        public bool ShowModalProtocol(string caption, Core.DomainObjects.HtmlResult htmlResult, bool allowIgnoring)
        {
            // An empty caption becomes "Отчет"; any dialog result except Cancel counts as
            // accepted, and the form is disposed afterwards.
            using (var f = new HtmlForm(String.IsNullOrEmpty(caption) ? "Отчет" : caption, htmlResult.HtmlCode, allowIgnoring))
            {
                return f.ShowDialog(this) != MonoDialogResult.Cancel;
            }
        }

        /// <summary>
        /// Модальный показ протокола
        /// </summary>
        public bool ShowModalProtocol(string caption, string fileName, bool allowIgnoring)
        {
            // Same as the HTML overload, but the content is loaded from the file before showing.
            using (var f = new HtmlForm(String.IsNullOrEmpty(caption) ? "Отчет" : caption, allowIgnoring))
            {
                f.OpenHtmlFile(fileName);
                return f.ShowDialog(this) != MonoDialogResult.Cancel;
            }
        }

        /// <summary>
        /// Немодальный показ протокола
        /// </summary>
        /// <param name="caption"></param>
        /// <param name="htmlResult"></param>
        /// <param name="allowIgnoring"></param>
        public IHtmlProtocol ShowProtocol(string caption, Core.DomainObjects.HtmlResult htmlResult, bool allowIgnoring)
        {
            // Modeless: the form is not disposed here but returned as the protocol, so the caller
            // owns its lifetime; it is minimizable and kept out of the taskbar.
            HtmlForm f = new HtmlForm(String.IsNullOrEmpty(caption) ? "Отчет" : caption, htmlResult.HtmlCode, allowIgnoring)
            {
                MinimizeBox = true, ShowInTaskbar = false
            };
            f.Show();
            return f;
        }

        /// <summary>
        /// Немодальный показ протокола
        /// </summary>
        /// <param name="caption"></param>
        /// <param name="fileName"></param>
        /// <param name="allowIgnoring"></param>
        public IHtmlProtocol ShowProtocol(string caption, string fileName, bool allowIgnoring)
        {
            // Same as the modeless HTML overload, with the content read from the file first.
            HtmlForm f = new HtmlForm(String.IsNullOrEmpty(caption) ? "Отчет" : caption, allowIgnoring)
            {
                MinimizeBox = true, ShowInTaskbar = false
            };
            f.OpenHtmlFile(fileName);
            f.Show();
            return f;
        }

        /// <summary>
        /// Отобразить форму ввода
        /// </summary>
        /// <param name="caption">Заголовок</param>
        /// <param name="initialValue">Исходное значение</param>
        /// <param name="dictionaryCode">Код документа-словаря</param>
        /// <param name="openCode">Код открытия</param>
        /// <param name="multiSelect"></param>
        public string ShowInputForm(string caption, string initialValue, string dictionaryCode, string openCode, bool multiSelect)
        {
            // Any result other than OK returns null, so callers can tell a cancel apart from an
            // empty selection.
            using (var f = new InputForm(dictionaryCode, openCode, null, multiSelect) { Text = caption})
            {
                f.SelectedText = initialValue;
                return f.ShowDialog(this) == MonoDialogResult.OK ? f.SelectedText : null;
            }
        }
        
        /// <summary>
        /// Hook with no behaviour in the base.
        /// </summary>
        public virtual void SetFilter() { }

        /// <summary>
        /// A view with no form controls has no control by code; the edit views give theirs.
        /// </summary>
        object IDocumentView.GetControlByCode(string objectCode)
        {
            return null;
        }

        /// <summary>
        /// Получить активную строку (для реализации установки режима доступа
        /// к кнопкам панели инструментов удаления и групповых операций. В базовой версии
        /// всегда возвращает 0)
        /// </summary>
        /// <returns></returns>
        public virtual int GetActiveRowIndex()
        {
            int tr = 0; return tr;
        }

        /// <summary>
        /// Не реализовано
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public virtual bool IsEnabledTool(Core.Tree.INode<INavigationItem> node)
        {
            // Enables every tool; UpdateToolbar applies this per node through the access mask.
            bool tr = true;
            return tr;
        }
        
        /// <summary>
        /// Добавить панель
        /// </summary>
        /// <param name="key">Ключ панели</param>
        /// <param name="style">Стиль панели</param>
        /// <returns></returns>
        public MonoStatusPanel AddStatusPanel(string key, MonoPanelStyle style)
        {
            // Without a status bar, null is returned instead of throwing.
            MonoStatusPanel tr = StatusBar == null ? null : StatusBar.Panels.Add(key, style);
            return tr;
        }

        /// <summary>Вставить панель</summary>
        public void InsertStatusPanel(int index, MonoStatusPanel panel)
        {
            if (StatusBar == null) return;
            StatusBar.Panels.Insert(index, panel);
        }

        /// <summary>Удалить панель</summary>
        public void RemoveStatusPanel(MonoStatusPanel panel)
        {
            if (StatusBar == null) return ;
            StatusBar.Panels.Remove(panel);
        }

        /// <summary>
        /// Получить панель
        /// </summary>
        /// <param name="key">Ключ панели</param>
        public MonoStatusPanel GetStatusPanel(string key)
        {
            // Checks Exists first so that the indexer is never used for a missing key; a missing
            // key gives null.
            MonoStatusPanel tr = StatusBar == null ? null : StatusBar.Panels.Exists(key) ? StatusBar.Panels[key] : null;
            return tr;
        }

        /// <summary>
        /// Метод отображения документа
        /// </summary>
        /// <param name="viewState"></param>
        public override void Draw(IViewState viewState)
        {
            // Base drawing runs first; without an embedded toolbar view nothing is subscribed.
            base.Draw(viewState);

            if (ToolbarView == null) return;
            
            ToolbarView.ToolClick += OnToolClick;
            // OutcomeInfo must be a DocumentOutcomeInfo here, otherwise the cast throws.
            ToolbarView.LoadProfile(((DocumentOutcomeInfo)OutcomeInfo).ObjectCode);
        }

        protected virtual void OnToolClick(object sender, ToolbarEventArgs e)
        {
            // The hook runs before subscribers, so derived views can prepare state for the click.
            OnBeforeToolClick();
            if (ToolClick != null)
                ToolClick(this, e);
        }

        protected virtual void OnBeforeToolClick()
        {}

        protected virtual void OnControlToolClick(object sender, ControlToolbarEventArgs e)
        {
            OnBeforeToolClick();
            if (ControlToolClick != null)
                ControlToolClick(this, e);
        }
        
        protected override void OnFormClosed(MonoFormClosedEventArgs e)
        {
            // Unsubscribes before disposing so that the disposed toolbar no longer calls back;
            // clearing the property makes a second close a no-op.
            base.OnFormClosed(e);
            if (ToolbarView == null) return;
            ToolbarView.ToolClick -= OnToolClick;
            ToolbarView.CloseView();
            ToolbarView.Dispose();
            ToolbarView = null;
        }

        protected override void OnKeyDown(MonoKeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (!(OutcomeInfo is DocumentOutcomeInfo)) return;
            // Only in debug mode, and only for Ctrl+]: control schemas are taken from the edit
            // outcome or the document schema, and for relational outcomes the pre-click hook runs.
            if (SmartApplication.Context.IsDebugMode && e.Control && e.KeyCode == MonoKeys.OemCloseBrackets)
            {
                ControlSchemasDictionary schemaDictionary = OutcomeInfo is DocumentEditOutcomeInfo
                    ? ((DocumentEditOutcomeInfo)OutcomeInfo).ControlSchemas
                    : ((DocumentOutcomeInfo)OutcomeInfo).DocumentSchema == null
                          ? null
                          : ((DocumentOutcomeInfo)OutcomeInfo).DocumentSchema.ControlSchemas;
                if (OutcomeInfo.Outcome is Core.Data.IRelationalOutcome)
                {
                    OnBeforeToolClick();
                }
            }
        }

        protected override void SaveProfile()
        {
            base.SaveProfile();
        }

        public virtual void SetCaption(string caption)
        {
            // Routes the assignment through Invoke with SetCaptionInvoke as the target rather than
            // setting Caption directly.
            Invoke(new Action<string>(SetCaptionInvoke), caption);
        }

        public void SetCaptionInvoke(string caption)
        {
            Caption = caption;
        }

        /// <summary>
        /// Обновить панель инструментов
        /// </summary>
        public bool UpdateToolbar()
        {
            // Without a manager there is nothing to update, and true is returned.
            if (ToolbarsManager == null)
            {
                return true;
            }
            try
            {
                // Any exception while applying the mask is logged and reported as false instead of
                // being thrown.
                Allabex.Core.MonoViews.Utils.ToolbarUtils.UseAccessMask(ToolbarsManager, IsEnabledTool);
            }
            catch(Exception ex)
            {
                ErrorHelper.LogError("Обновление панели инструментов", ex);
                return false;
            }
            return true;
        }
    }
}
