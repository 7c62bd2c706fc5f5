/*
 * Loads either an object's document list or one document's form in the background, opens the
 * matching view and answers the view's open, reload, toolbar and save requests. Load chooses the
 * path by the identifier's type: both paths read the object's settings first, a list then reads
 * its rows, and a form also builds its layout with BuildSchema and reads the document's tables.
 * When a list row is opened, a second presenter is created for that document with this one as its
 * ListPresenter, so saving the document reloads the list as well. Reload merges freshly read
 * tables into the DataSet the view already holds rather than handing the view a new one.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Allabex.Core;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Multithreading;
using Allabex.Core.Plugins;
using Allabex.Core.Tree;
using Allabex.Core.Utils;
using Allabex.Core.Views;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI;
using Allabex.Core.Views.ViewStates;
using Allabex.DbClient;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.Views;
using Allabex.Meta.Views.Objects;
using ControlSchema2 = Allabex.Meta.DomainObjects.ControlSchema2;

namespace Allabex.Meta.DomainControllers.Presenters
{
    /// <summary>
    /// The presenter of a document view; the document tasks get it with the view's outcome. For a
    /// <see cref="DocumentListIdentifier"/> it shows the object's list (its list procedure, dbo.sys_objects),
    /// a row opened showing its document; for a <see cref="DocumentEditIdentifier"/> the document's form,
    /// built from the object's controls (dbo.sys_object_controls) over the tables of its edit procedure,
    /// with the object's toolbar (dbo.toolbar_get), a button running the task it names with the presenter
    /// (Meta.Document.Save: <see cref="Save"/>).
    /// </summary>
    public class DocumentPresenter : SimplePresenter, ITaskArgumentsProvider
    {
        /// <summary>
        /// Set in Open; Reload, Save, GetArgumentValue and the event handlers read it, so they
        /// depend on Opened having run first.
        /// </summary>
        private DocumentOutcomeInfo m_outcomeInfo;

        public DocumentPresenter()
        {
            SimpleModel.Title = "Открытие документа";
            SimpleModel.BackgroundCommand = Load;
        }

        /// <summary>The view shown (<see cref="IDocumentListView"/> or <see cref="IDocumentEditView"/>).</summary>
        public IDocumentView View { get; private set; }

        /// <summary>The list the document was opened from (null: none); it is read again when the document is saved.</summary>
        public DocumentPresenter ListPresenter { get; set; }

        /// <summary>The document has been saved since its form opened.</summary>
        public bool IsSaved { get; private set; }

        private DataSource SourceOf()
        {
            return Parent as DataSource ?? ApplicationContext.Current.MainDataSource;
        }

        private AdapterContext Context()
        {
            // Each call builds a new context over the same data source.
            return new AdapterContext(SourceOf(), new DbAccessProvider());
        }

        private bool Load(IBackgroundHandler bghandler, out object result, params object[] arguments)
        {
            // Any identifier that is not a list identifier is cast to an edit identifier; an
            // identifier of another type throws here during the background load.
            result = Identifier is DocumentListIdentifier ? LoadList((DocumentListIdentifier)Identifier) : LoadDocument((DocumentEditIdentifier)Identifier);
            return true;
        }

        private DocumentListOutcomeInfo LoadList(DocumentListIdentifier identifier)
        {
            var context = Context();
            var settingsAdapter = new DocumentSettingsAdapter(context);
            // The async adapter calls are waited on synchronously inside the background command.
            // Settings are read first because their title names the list and the list adapter
            // reuses the same settings adapter.
            var settings = settingsAdapter.LoadOutcomeAsync(new DocumentSchemaIdentifier(identifier.ObjectCode)).GetAwaiter().GetResult();
            return new DocumentListOutcomeInfo
            {
                ObjectCode = identifier.ObjectCode,
                OutcomeIdentifier = identifier,
                DataSource = OwnDataSource(),
                DocumentSettings = settings,
                DocumentSchema = new DocumentSchemaOutcome2 { ObjectCode = identifier.ObjectCode, Title = settings.Title },
                Outcome = new DocumentListAdapter(context, settingsAdapter).LoadOutcomeAsync(identifier).GetAwaiter().GetResult()
            };
        }

        private DocumentEditOutcomeInfo LoadDocument(DocumentEditIdentifier identifier)
        {
            var context = Context();
            var settingsAdapter = new DocumentSettingsAdapter(context);
            var settings = settingsAdapter.LoadOutcomeAsync(new DocumentSchemaIdentifier(identifier.ObjectCode)).GetAwaiter().GetResult();
            // The form's layout needs both this control schema and the settings read just before;
            // BuildSchema combines them below.
            var form = new DocumentEditSchemaAdapter(context).LoadOutcomeAsync(new DocumentSchemaIdentifier(identifier.ObjectCode)).GetAwaiter().GetResult();
            return new DocumentEditOutcomeInfo
            {
                ObjectCode = identifier.ObjectCode,
                OutcomeIdentifier = identifier,
                DataSource = OwnDataSource(),
                DocumentSettings = settings,
                DocumentSchema = BuildSchema(form, settings),
                Outcome = new DocumentEditAdapter(context, settingsAdapter).LoadOutcomeAsync(identifier).GetAwaiter().GetResult()
            };
        }

        // Views name the data source in their caption; the main one goes unnamed.
        private DataSource OwnDataSource()
        {
            // Null when the parent is not a DataSource and also when it is the main source; only
            // some other DataSource is returned.
            return Parent as DataSource == null || ReferenceEquals(Parent, ApplicationContext.Current.MainDataSource) ? null : (DataSource)Parent;
        }

        /// <summary>
        /// The form of the document from the object's controls, in their order, one under another: a control's
        /// kind by its asptype (text, date, number, check, label, grid; the "gc_" prefix left out), the columns of a
        /// grid's table its columns, a link field (key_column, dict_code) opening the object's dictionary
        /// (getDict with cDict), the control's attributes given over its own.
        /// </summary>
        public static DocumentSchemaOutcome2 BuildSchema(DocumentEditSchemaOutcome form, DocumentSettingsOutcome settings)
        {
            // One row step is 28: a field 22 high (28 - 6) plus a 6 gap. A grid is 160 high and
            // spans the label column plus the field width (440).
            const int ROW_HEIGHT = 28, LABEL_WIDTH = 140, FIELD_WIDTH = 300, GRID_HEIGHT = 160;
            var schema = new DocumentSchemaOutcome2 { ObjectCode = form.ObjectCode, Title = settings.Title };
            // Controls are laid out in order of Orders; OrderBy is stable, so controls with equal
            // orders keep the order of the dictionary's values.
            var controls = form.ControlSchemas.Values.OrderBy(control => control.Orders).ToList();
            // Names of the tables that some grid shows, compared without regard to case; fields
            // bound to these tables become grid columns instead of separate rows.
            var gridTables = new HashSet<string>(controls.Where(control => KindOf(control) == ControlType.Grid).Select(control => control.TableName), StringComparer.OrdinalIgnoreCase);
            var top = 0;
            foreach (var control in controls)
            {
                var kind = KindOf(control);
                // The alias supplies the table's order; with no aliases or no matching alias, the
                // order is 0.
                var alias = settings.ObjectAliases == null ? null : settings.ObjectAliases.GetAliasByName(control.TableName);
                var item = new ControlSchema2
                {
                    ObjectCode = control.Name,
                    Name = control.Name,
                    Title = control.Caption,
                    TableName = control.TableName,
                    TableOrder = alias == null ? 0 : alias.Order,
                    ColumnName = control.ColumnName,
                    KeyColumnName = control.KeyColumnName,
                    DictionaryCode = control.DictionaryCode,
                    TabOrder = control.Orders,
                    DocumentSchema = schema
                };
                // A non-grid control bound to a grid's table becomes MapSimple: it gets no
                // position attributes and takes no vertical space.
                if (kind != ControlType.Grid && control.TableName != null && gridTables.Contains(control.TableName))
                {
                    item.Type = ControlType.MapSimple;
                }
                else
                {
                    item.Type = kind;
                    // Example: a text control, a date control and then a grid give the text top 0,
                    // left 140, width 300, height 22; the date top 28; the grid top 56, left 0,
                    // width 440, height 160; the next control would start at top 222.
                    var height = kind == ControlType.Grid ? GRID_HEIGHT : ROW_HEIGHT - 6;
                    var left = kind == ControlType.Grid || kind == ControlType.Label ? 0 : LABEL_WIDTH;
                    item.Attributes["left"] = left.ToString();
                    item.Attributes["top"] = top.ToString();
                    item.Attributes["width"] = (kind == ControlType.Grid ? LABEL_WIDTH + FIELD_WIDTH : FIELD_WIDTH).ToString();
                    item.Attributes["height"] = height.ToString();
                    // Only controls placed to the right of the label column and having a caption
                    // get label coordinates; grids and labels sit at left 0 and get none.
                    if (left > 0 && !string.IsNullOrEmpty(control.Caption))
                    {
                        item.LabelAttributes["left"] = "0";
                        item.LabelAttributes["top"] = top.ToString();
                    }
                    top += height + 6;
                }
                if (!string.IsNullOrEmpty(control.DictionaryCode))
                {
                    item.ControlDictionaryMethod = new Functions
                    {
                        Items = new[] { new FunctionsFunction { Name = "getDict", Param = new[] { new FunctionsFunctionParam { Name = "cDict", Type = "string", Value = control.DictionaryCode } } } }
                    };
                }
                // The control's own attributes are applied last, so they replace the computed
                // left, top, width or height where they name the same keys.
                foreach (var attribute in control.Attributes)
                    item.Attributes[attribute.Key] = attribute.Value;
                // Items are keyed by control name, so a later control with the same name replaces
                // the earlier one.
                schema.ControlSchemas[item.ObjectCode] = item;
            }
            return schema;
        }

        private static ControlType KindOf(Core.DomainObjects.ControlSchema2 control)
        {
            // A null AspType becomes empty and falls to TextBoxEdit; matching ignores case, and
            // "gc_Date" is treated like "date".
            var type = (control.AspType ?? string.Empty).ToLowerInvariant();
            if (type.StartsWith("gc_"))
                type = type.Substring(3);
            switch (type)
            {
                case "date":
                    return ControlType.DateTimeDate;
                case "number":
                    return ControlType.NumericUpDown;
                case "check":
                case "checkbox":
                    return ControlType.CheckBox;
                case "label":
                    return ControlType.Label;
                case "grid":
                    return ControlType.Grid;
                default:
                    return ControlType.TextBoxEdit;
            }
        }

        public override void Opened(object result)
        {
            base.Opened(result);
            try
            {
                // A failure while building the view is shown as an error instead of escaping from
                // Opened.
                Open((DocumentOutcomeInfo)result);
            }
            catch (Exception ex)
            {
                ErrorHelper.ShowError("Ошибка при построении", ex);
            }
        }

        private void Open(DocumentOutcomeInfo outcomeInfo)
        {
            m_outcomeInfo = outcomeInfo;
            // Only a form gets the object's toolbar, and only a list subscribes to the row-open
            // event.
            if (m_outcomeInfo is DocumentEditOutcomeInfo)
            {
                var view = ViewProvider.ResolveView<IDocumentEditView>();
                m_outcomeInfo.View = view;
                view.OutcomeInfo = m_outcomeInfo;
                View = view;
                EmbedToolbar();
            }
            else
            {
                var view = ViewProvider.ResolveView<IDocumentListView>();
                m_outcomeInfo.View = view;
                view.OutcomeInfo = m_outcomeInfo;
                view.DocumentOpen += OnDocumentOpen;
                View = view;
            }
            View.ViewOutcomeEvent += OnViewOutcome;
            // the frame takes the form's own size and place, as the user interface keeps them for its type
            var frameContext = ViewContext as Core.Views.Abstract.ViewContext.FrameContext;
            // Frame info is filled only for a frame context that does not have any yet.
            if (frameContext != null && frameContext.FrameInfo == null)
                frameContext.FrameInfo = Core.Views.Abstract.Frame.FrameProvider.GetViewFrameInfo(View.GetType(),
                    new Core.Views.Abstract.Frame.FrameKey(0, null, Identifier, new Core.Views.Abstract.Frame.FrameContextIdentifier { FrameType = frameContext.FrameType }), true);
            Core.Views.Abstract.DesktopViewExtender.Open(View, ViewContext);
        }

        // The object's toolbar, its buttons as the desktop toolbars take them.
        private void EmbedToolbar()
        {
            // When the object defines no top-level buttons, no toolbar view is created.
            var toolbar = new ToolbarAdapter(Context()).LoadOutcomeAsync(new ToolbarIdentifier { ObjectCode = m_outcomeInfo.ObjectCode }).GetAwaiter().GetResult();
            if (toolbar.Tree.DirectChildren.Count == 0)
                return;
            var tree = NodeTree<INavigationItem>.Provider.NewTree();
            foreach (var node in toolbar.Tree.DirectChildren.Nodes)
                AddTool(tree.Root, node);
            var toolbarView = ViewProvider.ResolveView<IToolbarView>();
            toolbarView.LoadView(new ToolbarViewState { ToolbarOutcome = new TreeOutcome<INavigationItem> { Tree = tree }, HostView = View, ObjectCode = m_outcomeInfo.ObjectCode });
            toolbarView.ToolClick += OnToolClick;
        }

        /// <summary>
        /// Copies the tree recursively; a node with children becomes a popup menu and a leaf
        /// becomes a simple button.
        /// </summary>
        private static void AddTool(INode<INavigationItem> parent, INode<INavigationItem> node)
        {
            var item = node.Data;
            var added = parent.AddChild(new ToolbarNode
            {
                Code = item.Code,
                Name = item.Name,
                Image = item.Image,
                HotKey = item.HotKey,
                PluginName = item.PluginName,
                PluginParams = item.PluginParams,
                NodeStyle = node.HasChild ? UINodeStyle.PopupMenu : UINodeStyle.SimpleButton
            });
            foreach (var child in node.DirectChildren.Nodes)
                AddTool(added, child);
        }

        private void OnToolClick(object sender, ToolbarEventArgs e)
        {
            var item = e.NavigationItem;
            // Items without a plugin name, such as popup parents, do nothing when clicked.
            if (item == null || string.IsNullOrEmpty(item.PluginName))
                return;
            try
            {
                // The task receives this presenter, which also supplies the task's argument values
                // through GetArgumentValue.
                PluginHandler.ExecuteTask(this, new BasePluginEventArgs(item.PluginName));
            }
            catch (Exception ex)
            {
                ErrorHelper.ShowAndLogError(string.Format("Ошибка при выполнении команды \"{0}\"", item.Name), ex);
            }
        }

        /// <summary>
        /// Values of the document tasks' parameters: the presenter, the view's outcome, its view and data source.
        /// </summary>
        public object GetArgumentValue(string argumentKey)
        {
            // Any key not listed here returns null.
            switch (argumentKey)
            {
                case "presenter":
                    return this;
                case "outcomeInfo":
                    return m_outcomeInfo;
                case "view":
                    return View;
                case "dataSource":
                    return SourceOf();
                default:
                    return null;
            }
        }

        // A row of the list opened: its document's form, in a window of its own.
        private void OnDocumentOpen(IDocumentListView sender, ViewEventArgs e)
        {
            // ActiveLink is the row chosen in the list view; when there is no row or its link is
            // empty, nothing opens.
            var link = m_outcomeInfo.ActiveLink;
            if (link == null || string.IsNullOrEmpty(link.Link))
                return;
            // The new presenter gets the same parent and so the same data source; the document
            // opens in its own MDI window.
            var presenter = DomainProvider.ResolvePresenter<DocumentPresenter>(Parent, new DocumentEditIdentifier(m_outcomeInfo.ObjectCode, link.Link),
                new Core.Views.Abstract.ViewContext.FrameContext(Core.Views.Abstract.Frame.FrameType.Mdi));
            presenter.ListPresenter = this;
            presenter.BeginOpen();
        }

        private void OnViewOutcome(Core.Views.UI.Abstract.IBaseView sender, ViewEventArgs e)
        {
            // Only reload events are handled; all other view outcomes are ignored.
            if (e is ReloadingViewEventArgs)
                Reload();
        }

        /// <summary>
        /// Reads the list's rows or the document's tables again into the tables the view shows.
        /// </summary>
        public void Reload()
        {
            // The whole load runs again, including settings and schema, but only the fresh tables
            // are used below.
            var fresh = (DocumentOutcomeInfo)(m_outcomeInfo is DocumentListOutcomeInfo
                ? (object)LoadList((DocumentListIdentifier)Identifier)
                : LoadDocument((DocumentEditIdentifier)Identifier));
            // Clearing and merging keeps the DataSet instance the view is bound to. Tables it does
            // not already contain are skipped, and extra columns are dropped by
            // MissingSchemaAction.Ignore.
            var data = ((RelationalOutcome)m_outcomeInfo.Outcome).Data;
            data.Clear();
            foreach (DataTable table in ((RelationalOutcome)fresh.Outcome).Data.Tables)
                if (data.Tables.Contains(table.TableName))
                    data.Tables[table.TableName].Merge(table, false, MissingSchemaAction.Ignore);
            // Marks the merged rows as unchanged, so the next save starts from a clean state.
            data.AcceptChanges();
            View.RefreshView(null);
        }

        /// <summary>
        /// Saves the document of the form: a field found wrong by the form, or a refusal of the object's
        /// control procedure, is shown as a protocol beside the form and nothing is saved; else the save
        /// procedure writes it, the document is read again and the list it came from too.
        /// </summary>
        public void Save()
        {
            // Both casts assume this presenter shows a form; calling Save on a list presenter
            // throws InvalidCastException.
            var view = (IBaseDocumentEditView)View;
            var outcomeInfo = (DocumentEditOutcomeInfo)m_outcomeInfo;
            string message;
            // A true result means the form found a field wrong; its message is shown as the
            // protocol and nothing is saved.
            if (view.PrimaryControl(out message))
            {
                ShowProtocol(view, new HtmlResult(message));
                return;
            }
            var identifier = (DocumentEditIdentifier)Identifier;
            var saveIdentifier = new DocumentSaveIdentifier(identifier.ObjectCode, identifier.Link) { DocumentEditOutcome = outcomeInfo.Outcome };
            try
            {
                var adapter = new SaveDocumentAdapter(Context());
                // The object's control procedure runs before the save; an error result is shown as
                // the protocol and the save does not run.
                var control = adapter.ControlDocumentAsync(saveIdentifier).GetAwaiter().GetResult();
                if (control.Result == HtmlResultTypes.Error)
                {
                    ShowProtocol(view, control);
                    return;
                }
                var saved = adapter.SaveDocumentAsync(saveIdentifier).GetAwaiter().GetResult();
                // When the save returns a link (for example, for a new document), both the
                // identifier and the outcome take it, so the Reload below reads the saved
                // document.
                if (!string.IsNullOrEmpty(saved.Link))
                    identifier.Link = outcomeInfo.Outcome.Link = saved.Link;
            }
            catch (Exception ex)
            {
                // On failure the error is shown, IsSaved keeps its earlier value and nothing is
                // reloaded.
                ErrorHelper.ShowAndLogError("Ошибка при сохранении документа", ex);
                return;
            }
            IsSaved = true;
            Reload();
            view.UpdateOnDataAccepted(null);
            // The source list is reloaded only if its view was actually opened.
            if (ListPresenter != null && ListPresenter.View != null)
                ListPresenter.Reload();
        }

        private static void ShowProtocol(IBaseDocumentEditView view, HtmlResult result)
        {
            // The protocol is stored on the view and cleared when it closes, so the view does not
            // keep a reference to a closed protocol.
            var protocol = view.ShowProtocol("Сохранение документа", result, false);
            view.Protocol = protocol;
            if (protocol != null)
                protocol.ProtocolClosed += (sender, e) => view.Protocol = null;
        }
    }
}
