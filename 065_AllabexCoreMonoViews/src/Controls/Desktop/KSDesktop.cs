/*
 * Shows a desktop view inside a user control: an address combo box and a toolbar sit above one of
 * two icon-view desktop controls, which can carry a scaled wallpaper. Each constructor except the
 * parameterless one runs InitializeComponent to build the child controls and Initialize to tune
 * them. The bookmark and tree constructors then pick a toolbar layout and a desktop control.
 * UserDesktopBase holds whichever desktop control was created, and the wallpaper setter and resize
 * handler use it without a null check. SubscribeToViewEvents adds a toolbar for the main form's
 * MDI children and hooks style and MDI events, which Dispose unhooks again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Allabex.Core.DomainObjects.Bookmark;
using Allabex.Core.DomainObjects.Desktop;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoViews.ExplorerBar;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.ResourceProvider;
using Allabex.Core.MonoViews;

namespace Allabex.Core.MonoViews.Controls.Desktop
{
    public class KSDesktop : MonoUserControl
    {
        /// <summary>
        /// Resource key passed to ResourceProvider.LoadImage for the combo box image.
        /// </summary>
        private const string DESKTOP = "desktop";
        /// <summary>
        /// Key prefix for open-document tools; CreateButtonTool appends the form's hash code, and
        /// BuildToolBarDocuments matches tools by this prefix.
        /// </summary>
        private const string OPEN_DOCUMENT = "openDocument";

        /// <summary>
        /// GetOpenForms appends to this list, and nothing in this class removes entries.
        /// </summary>
        private readonly List<object> m_openForms = new List<object>();
        private UserDesktop m_userDesktop;
        private UserDesktop2 m_userDesktop2;
        private Image m_wallpaperImage;
        /// <summary>
        /// Set only by the bookmark constructor and null otherwise; the wallpaper setter and
        /// InitializeControls branch on it.
        /// </summary>
        private readonly DesktopBookmark m_mainDesktop;
        /// <summary>
        /// Set only by the tree constructor; InitializeControls2 reads it for the title.
        /// </summary>
        private readonly DesktopTreeOutcome m_mainDesktopTree;
        private string m_nameDesktop;
        /// <summary>
        /// The desktop control actually shown, either UserDesktop or UserDesktop2, depending on
        /// which InitializeControls variant ran.
        /// </summary>
        private MonoUserControl m_userDesktopBase;
        private DesktopExplorerBar m_desktopExplorerBar;
        private MonoImageList ilDesktop;
        private MonoLabel ultraLabel1;
        private MonoImageList ilDesktopSmall;
        private MonoPanel DesktopControl_Fill_Panel;
        private MonoPanel ultraGroupBox1;
        private ComboBoxTree comboBoxTree1;
        private ToolbarsManager utmDesktop;
        private ToolbarsDockArea _FormDesktop_Toolbars_Dock_Area_Left;
        private ToolbarsDockArea _FormDesktop_Toolbars_Dock_Area_Right;
        private ToolbarsDockArea _FormDesktop_Toolbars_Dock_Area_Bottom;
        private ToolbarsDockArea _FormDesktop_Toolbars_Dock_Area_Top;
        private System.ComponentModel.IContainer components = null;

        public string NameDesktop
        {
            get => m_nameDesktop;
            set => m_nameDesktop = value;
        }

        public delegate void ShortCutHandler(MonoKeyEventArgs e);

        public UserDesktop UserDesktop
        {
            get { return m_userDesktop; }
            set { m_userDesktop = value; }
        }

        public UserDesktop2 UserDesktop2
        {
            get { return m_userDesktop2; }
            set { m_userDesktop2 = value; }
        }

        public MonoUserControl UserDesktopBase
        {
            get => m_userDesktopBase;
            set => m_userDesktopBase = value;
        }

        public MonoImageList ImageList
        {
            get { return ilDesktop; }
        }

        public MonoImageList ImageListSmall
        {
            get { return ilDesktopSmall; }
        }

        public ToolbarsManager ToolbarsManager
        {
            get { return utmDesktop; }
        }

        public ComboBoxTree ComboBoxTree
        {
            get { return comboBoxTree1; }
        }

        public Image WallpaperImage
        {
            get { return m_wallpaperImage; }
            // With a bookmark whose WallpaperSize is nonzero, the image is redrawn at that size:
            // an 800x600 picture with a stored size of 400x300 becomes a 400x300 background.
            // Otherwise the image is used as-is.
            set
            {
                m_wallpaperImage = value;
                // Leaving BestFit means listView_SizeChanged, which acts only under BestFit, no
                // longer rescales this wallpaper on resize.
                UserDesktopBase.BackgroundImageLayout = MonoImageLayout.None;

                if (m_mainDesktop != null)
                {
                    // A zero size means the bookmark stores no wallpaper size, so the image keeps
                    // its own dimensions.
                    if (m_mainDesktop.WallpaperSize != new Size(0, 0))
                    {
                        Bitmap _Wallpaper = new Bitmap(m_wallpaperImage, m_mainDesktop.WallpaperSize);
                        UserDesktopBase.BackgroundImage = _Wallpaper;
                    }
                    else
                    {
                        UserDesktopBase.BackgroundImage = m_wallpaperImage;
                        // Setting the scroll minimum to the image size lets the control scroll to
                        // show the whole picture; the null check covers a cleared wallpaper.
                        if (UserDesktopBase.BackgroundImage != null)
                            UserDesktopBase.AutoScrollMinSize =
                                UserDesktopBase.BackgroundImage.Size;
                    }
                }
                else
                {
                    UserDesktopBase.BackgroundImage = m_wallpaperImage;
                }
            }
        }

        public DesktopExplorerBar DesktopExplorerBar
        {
            get => m_desktopExplorerBar;
            set => m_desktopExplorerBar = value;
        }

        public event ShortCutHandler ShortCut;

        public event EventHandler Save;

        /// <summary>
        /// Builds only the child controls, so no desktop control exists and UserDesktopBase stays
        /// null.
        /// </summary>
        public KSDesktop() => InitializeComponent();

        /// <summary>
        /// Sets the name and tunes the child controls, but creates no toolbar buttons and no
        /// desktop control.
        /// </summary>
        public KSDesktop(string name)
        {
            NameDesktop = name;

            InitializeComponent();
            Initialize();
        }

        public KSDesktop(DesktopBookmark desktopBookmark)
        {
            // Assigned before InitializeControls, which reads it for the title and the Refresh
            // button state.
            m_mainDesktop = desktopBookmark;
            NameDesktop = m_mainDesktop.Name;

            InitializeComponent();
            Initialize();
            InitializeControls();
        }

        public KSDesktop(DesktopTreeOutcome outcome)
        {
            // Assigned before InitializeControls2, which reads it for the title.
            m_mainDesktopTree = outcome;

            InitializeComponent();
            Initialize();
            InitializeControls2();
        }

        /// <summary>
        /// Must run after InitializeComponent: it overwrites the 8-bit colour depth and the
        /// writable address that the designer code set.
        /// </summary>
        private void Initialize()
        {
            SetStyle(
                MonoControlStyles.OptimizedDoubleBuffer |
                MonoControlStyles.AllPaintingInWmPaint,
                true);
            ImageList.ColorDepth = MonoColorDepth.Depth32Bit;
            ImageListSmall.ColorDepth = MonoColorDepth.Depth32Bit;

            ComboBoxTree.ComboImage = ResourceProvider.ResourceProvider.LoadImage(DESKTOP);
            ComboBoxTree.Imagelist = ImageListSmall;
            ComboBoxTree.Text = "Рабочий стол";
            ComboBoxTree.AddressReadOnly = true;
        }

        /// <summary>
        /// Builds the bookmark toolbar, then creates UserDesktop at y=26 so it sits below the
        /// address row inside the group panel. It also makes UserDesktop the UserDesktopBase.
        /// </summary>
        public void InitializeControls()
        {
            CreateToolbar();
            this.UserDesktop = new UserDesktop
            {
                AllowDrop = true,
                View = DesktopView.Icon,
                Size = new Size(464, 526),
                Location = new Point(0, 26),
                Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Bottom | MonoAnchorStyles.Left | MonoAnchorStyles.Right
            };
            UserDesktopBase = UserDesktop;
            
            // Removing before adding leaves exactly one subscription per handler on this instance.
            UserDesktop.Save -= m_userDesktop_Save;
            UserDesktop.Save += m_userDesktop_Save;
            UserDesktop.Selected -= m_userDesktop_Selected;
            UserDesktop.Selected += m_userDesktop_Selected;

            ultraGroupBox1.Controls.Add(UserDesktop);
            // BestFit starts wallpaper rescaling on resize through listView_SizeChanged.
            UserDesktop.BackgroundImageLayout =
                MonoImageLayout.BestFit;
            
            if (m_mainDesktop != null)
            {
                this.Text = !string.IsNullOrEmpty(m_mainDesktop.Name)
                                ? m_mainDesktop.Name
                                : "Рабочий стол";
                // Refresh is enabled only for a positive BaseLink; a BaseLink of 0 leaves it
                // disabled.
                ToolbarsManager.Tools["btnRefresh"].SharedProps.Enabled = m_mainDesktop.BaseLink > 0;
            }
        }

        /// <summary>
        /// Same steps as InitializeControls, but with the tree toolbar layout and UserDesktop2 at a
        /// slightly different size and position.
        /// </summary>
        public void InitializeControls2()
        {
            CreateToolbar2();
            this.UserDesktop2 = new UserDesktop2
            {
                AllowDrop = true,
                View = DesktopView.Icon,
                Size = new Size(444, 326),
                Location = new Point(1, 26),
                Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Bottom | MonoAnchorStyles.Left | MonoAnchorStyles.Right
            };
            UserDesktopBase = UserDesktop2;

            UserDesktop2.Save -= m_userDesktop_Save;
            UserDesktop2.Save += m_userDesktop_Save;
            UserDesktop2.Selected -= m_userDesktop_Selected;
            UserDesktop2.Selected += m_userDesktop_Selected;
            

            ultraGroupBox1.Controls.Add(UserDesktop2);
            UserDesktop2.BackgroundImageLayout =
                MonoImageLayout.BestFit;

            if (m_mainDesktopTree != null)
            {
                // Falls back to the default desktop caption when VisibleName is null or empty.
                this.Text = !string.IsNullOrEmpty(m_mainDesktopTree.VisibleName)
                                ? m_mainDesktopTree.VisibleName
                                : "Рабочий стол";
            }
        }

        private void m_userDesktop_Selected(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Re-raises the child desktop's Save with the original sender; with no subscribers nothing
        /// happens.
        /// </summary>
        private void m_userDesktop_Save(object sender, EventArgs e)
        {
            if (Save != null) Save(sender, e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
        }

        /// <summary>
        /// Needs CommonUI.MainForm to be non-null, because it reads the form's MDI children and
        /// subscribes to its MdiChildActivate.
        /// </summary>
        public void SubscribeToViewEvents()
        {
            GetOpenForms();

            Dock = MonoDockStyle.Fill;

            // Both blocks attach the same handler to UserDesktopBase, and the remove-then-add
            // pairs keep it to one subscription.
            if (UserDesktop != null)
            {
                UserDesktopBase.SizeChanged -= listView_SizeChanged;
                UserDesktopBase.SizeChanged += listView_SizeChanged;
            }

            if (UserDesktopBase != null)
            {
                UserDesktopBase.SizeChanged -= listView_SizeChanged;
                UserDesktopBase.SizeChanged += listView_SizeChanged;
            }

            // Dispose removes this subscription again, so this control stays referenced by the
            // style manager until it is disposed.
            StyleManager.ToolbarsImagesSizeChanged -= WinViewsToolbarsImagesSizeChanged;
            StyleManager.ToolbarsImagesSizeChanged += WinViewsToolbarsImagesSizeChanged;

            CommonUI.MainForm.MdiChildActivate -= MainFormMdiChildActivate;
            CommonUI.MainForm.MdiChildActivate += MainFormMdiChildActivate;
        }

        /// <summary>
        /// Redraws the wallpaper stretched to the desktop control's current size, so a 1024x768
        /// image on a 464x526 control is drawn at exactly 464x526 and its aspect ratio changes.
        /// </summary>
        private void listView_SizeChanged(object sender, EventArgs e)
        {
            if (m_wallpaperImage != null &&
                UserDesktopBase.BackgroundImageLayout == MonoImageLayout.BestFit)
            {
                Bitmap _Wallpaper = new Bitmap(m_wallpaperImage, UserDesktopBase.Size);
                UserDesktopBase.BackgroundImage = _Wallpaper;
            }
        }

        /// <summary>
        /// Index 0 is the toolBarDesktop toolbar added in InitializeComponent; the global style
        /// setting decides large or small images.
        /// </summary>
        private void WinViewsToolbarsImagesSizeChanged(object sender, StyleManager.ToolbarsImagesSizeEventArgs e)
        {
            ToolbarsManager.Toolbars[0].Settings.UseLargeImages = e.UseLargeImages
                                                                      ? MonoDefaultableBoolean.True
                                                                      : MonoDefaultableBoolean.False;
        }

        private void MainFormMdiChildActivate(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Copies the main form's MDI children into m_openForms and builds the documents toolbar
        /// from the whole list.
        /// </summary>
        private void GetOpenForms()
        {
            MonoForm[] _forms = CommonUI.MainForm.MdiChildren;
            foreach (MonoForm _form in _forms)
            {
                m_openForms.Add(_form);
            }

            BuildToolBarDocuments(m_openForms);
        }

        /// <summary>
        /// Each call adds a new toolbar named utmDocuments, which stays hidden when the list is
        /// empty. Every entry in forms must be a MonoForm, because the loop below casts each one.
        /// </summary>
        public void BuildToolBarDocuments(List<object> forms)
        {
            Toolbar _toolbar = new Toolbar("utmDocuments");
            utmDesktop.Toolbars.Add(_toolbar);

            if (forms.Count == 0)
            {
                _toolbar.Visible = false;
            }
            else
            {
                _toolbar.Visible = true;

                foreach (ToolBase _tool in _toolbar.ToolbarsManager.Tools)
                {
                    // Tools are matched to forms by their Tag, which CreateButtonTool sets to the
                    // form.
                    if (_tool.Key.StartsWith(OPEN_DOCUMENT))
                    {
                        if (!forms.Contains(_tool.SharedProps.Tag))
                        {
                            _toolbar.ToolbarsManager.Tools.Remove(_tool);
                        }
                    }
                }

                foreach (MonoForm _form in forms)
                {
                    // The key is the prefix plus the form's hash code, the same scheme
                    // CreateButtonTool uses.
                    if (!_toolbar.ToolbarsManager.Tools.Exists(OPEN_DOCUMENT + _form.GetHashCode()))
                    {
                    }
                }
                RefreshCheckedDocument();
            }
        }
        /// <summary>
        /// Builds a text-only state button keyed like "openDocument12345" for a form whose hash
        /// code is 12345. The form's Icon must be non-null for ToBitmap, and the Tag keeps the form
        /// for later lookups.
        /// </summary>
        private ToolBase[] CreateButtonTool(MonoForm form, bool check)
        {
            StateButtonTool _tool = new StateButtonTool(OPEN_DOCUMENT + form.GetHashCode());
            _tool.SharedProps.Caption = form.Text;
            _tool.SharedProps.ToolTipText = form.Text;
            _tool.Image = form.Icon.ToBitmap();
            _tool.SharedProps.Tag = form;
            _tool.SharedProps.DisplayStyle = ToolDisplayStyle.TextOnlyAlways;
            
            return new ToolBase[] {_tool};
        }

        /// <summary>
        /// The handler unsubscribes itself first, so only the first title change after subscribing
        /// is copied to the tool. It finds the tool by reference equality on Tag and stops at the
        /// first match.
        /// </summary>
        private void form_TextChanged(object sender, EventArgs e)
        {
            ((MonoForm) sender).TextChanged -= form_TextChanged;

            // Requires BuildToolBarDocuments to have added the utmDocuments toolbar already.
            Toolbar _cw = ToolbarsManager.Toolbars["utmDocuments"];

            foreach (ToolBase _tool in _cw.ToolbarsManager.Tools)
            {
                if (_tool.SharedProps.Tag == sender)
                {
                    _tool.SharedProps.Caption = ((MonoForm) sender).Text;
                    _tool.SharedProps.ToolTipText = ((MonoForm) sender).Text;
                    break;
                }
            }
        }

        private void RefreshCheckedDocument()
        {
        }

        /// <summary>
        /// Clicking an open-document tool collapses the explorer bar, so DesktopExplorerBar must be
        /// set before such a click.
        /// </summary>
        private void UltraToolbarsManagerToolClick(object sender, ToolClickEventArgs e)
        {
            if (e.Tool.Key.StartsWith(OPEN_DOCUMENT))
            {
                RefreshCheckedDocument();
                DesktopExplorerBar.CollapsedState = true;
            }
        }

        /// <summary>
        /// Bookmark layout: six plain buttons with separators before Refresh and Lock. Lock is
        /// visible only to administrators, and Up and Delete start disabled.
        /// </summary>
        private void CreateToolbar()
        {
            ToolbarUtils.Configure(ToolbarsManager, "Рабочий стол");
            CreateTool("btnUp", "Вверх", "folder_up", null);
            CreateTool("btnDelete", "Удалить", "delete", null);
            CreateTool("btnRefresh", "Обновить из базы",
                       "database_refresh", null);
            CreateTool("btnSaveBase", "Сохранить в базу", "save_to_server", null);
            CreateTool("btnSaveBaseUsers", "Назначить пользователям",
                       "save_to_server_user", null);
            CreateTool("btnLock", "Пользовательский", "lock",
                       null);
            // CreateSeparator looks tools up on Toolbars[0], so it must follow the CreateTool
            // calls that place them there.
            CreateSeparator("btnRefresh");
            CreateSeparator("btnLock");

            ToolbarsManager.Tools["btnLock"].SharedProps.Visible = ApplicationContext.Current.ConnectionSettings.UserIsAdmin;
            ToolbarsManager.Tools["btnUp"].SharedProps.Enabled = false;
            ToolbarsManager.Tools["btnDelete"].SharedProps.Enabled = false;
        }

        /// <summary>
        /// Tree layout: desktop, owner and users popup menus, with plain buttons between them. The
        /// owner and users menus are visible only to administrators.
        /// </summary>
        private void CreateToolbar2()
        {
            ToolbarUtils.Configure(ToolbarsManager, "Рабочий стол");
            // The "new" image keeps the drop-down arrow. The two items below have no image and are
            // placed inside this menu rather than on the toolbar.
            PopupMenuTool _t = PopupMenuTool("btnDesk", "Рабочий стол", "new", null);
            CreateTool("btnNew", "Новый рабочий стол", null, _t);
            CreateTool("btnManager", "Управление рабочими столами...", null, _t);
            CreateTool("btnDelete", "Удалить", "delete", null);
            CreateTool("btnUp", "Вверх", "folder_up", null);

            // In this layout the btnRefresh key carries the save-to-database caption and image.
            CreateTool("btnRefresh", "Сохранить в базу", "save_to_server",
                       null);

            PopupMenuTool _tOwner = PopupMenuTool("btnSetOwner", "Сменить пользователя",
                                                  "user",
                                                  null);
            CreateTool("btnResetOwner", "Сделать системным", null, _tOwner);

            PopupMenuTool _tUsers = PopupMenuTool("btnSetUsers", "Назначить пользователей",
                                                  "users",
                                                  null);
            CreateTool("btnResetUsers", "Снять доступность для всех", null, _tUsers);

            CreateSeparator("btnSetOwner");

            ToolbarsManager.Tools["btnSetOwner"].SharedProps.Visible =
                ApplicationContext.Current.ConnectionSettings.UserIsAdmin;
            ToolbarsManager.Tools["btnSetUsers"].SharedProps.Visible =
                ApplicationContext.Current.ConnectionSettings.UserIsAdmin;
            ToolbarsManager.Tools["btnUp"].SharedProps.Enabled = false;
            ToolbarsManager.Tools["btnDelete"].SharedProps.Enabled = false;
        }

        /// <summary>
        /// Registers the button in the manager's tool collection first, then puts it either into
        /// the given menu or onto toolBarDesktop. The image is applied afterwards through the
        /// manager's collection by key.
        /// </summary>
        private void CreateTool(string code, string caption, string image, PopupMenuTool menuTool)
        {
            ButtonTool _tool = new ButtonTool(code);
            _tool.SharedProps.Caption = caption;
            _tool.SharedProps.ToolTipText = caption;
            utmDesktop.Tools.Add(_tool);

            if (menuTool != null)
            {
                menuTool.Tools.Add(_tool);
            }
            else
            {
                utmDesktop.Toolbars["toolBarDesktop"].Tools.AddRange(new ToolBase[] {_tool});
            }

            if (!string.IsNullOrEmpty(image))
            {
                utmDesktop.Tools[code].Image = ResourceProvider.ResourceProvider.LoadImage(image);
            }
        }

        /// <summary>
        /// Both branches register the menu in the manager's collection; only a top-level menu is
        /// also placed on toolBarDesktop.
        /// </summary>
        private PopupMenuTool PopupMenuTool(string code, string caption, string image, PopupMenuTool menuToolParent)
        {
            PopupMenuTool _tool = new PopupMenuTool(code);
            _tool.SharedProps.DisplayStyle = ToolDisplayStyle.ImageAndText;
            _tool.DropDownArrowStyle = DropDownArrowStyle.Always;
            _tool.SharedProps.Caption = caption;
            _tool.SharedProps.ToolTipText = caption;

            if (menuToolParent != null)
            {
                utmDesktop.Tools.Add(_tool);
                menuToolParent.Tools.Add(_tool);
            }
            else
            {
                utmDesktop.Tools.Add(_tool);
                utmDesktop.Toolbars["toolBarDesktop"].Tools.AddRange(new ToolBase[] {_tool});
            }

            if (!string.IsNullOrEmpty(image))
            {
                utmDesktop.Tools[code].Image = ResourceProvider.ResourceProvider.LoadImage(image);
            }
            else
            {
                // Without an image the menu falls back to text only with no arrow, overriding the
                // defaults set above.
                _tool.DropDownArrowStyle = DropDownArrowStyle.None;
                _tool.SharedProps.DisplayStyle = ToolDisplayStyle.TextOnlyAlways;
            }

            return _tool;
        }

        private void CreateSeparator(string code)
        {
            // Marking the tool first in its group draws a separator before it on the first
            // toolbar.
            var _tool = utmDesktop.Toolbars[0].Tools[code];
            _tool.InstanceProps.IsFirstInGroup = true;
        }

        /// <summary>
        /// Passes key events to ShortCut subscribers; nothing is raised when there are none.
        /// </summary>
        private void TrappedKeyDown(MonoKeyEventArgs e)
        {
            if (ShortCut != null) ShortCut(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                StyleManager.ToolbarsImagesSizeChanged -= WinViewsToolbarsImagesSizeChanged;
                // MainForm is checked for null here, while SubscribeToViewEvents uses it without a
                // check.
                if (CommonUI.MainForm != null)
                    CommonUI.MainForm.MdiChildActivate -= MainFormMdiChildActivate;
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the child controls and the toolBarDesktop toolbar that CreateTool, PopupMenuTool
        /// and CreateSeparator expect to find, wrapping the toolbar manager setup in
        /// BeginInit/EndInit and layout in Suspend/ResumeLayout.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var _t = new Toolbar("toolBarDesktop");
            ilDesktop = new MonoImageList(components);
            ultraLabel1 = new MonoLabel();
            ilDesktopSmall = new MonoImageList(components);
            DesktopControl_Fill_Panel = new MonoPanel();
            ultraGroupBox1 = new MonoPanel();
            comboBoxTree1 = new ComboBoxTree();
            _FormDesktop_Toolbars_Dock_Area_Top = new ToolbarsDockArea();
            utmDesktop = new ToolbarsManager(components);
            _FormDesktop_Toolbars_Dock_Area_Bottom = new ToolbarsDockArea();
            _FormDesktop_Toolbars_Dock_Area_Left = new ToolbarsDockArea();
            _FormDesktop_Toolbars_Dock_Area_Right = new ToolbarsDockArea();
            ((System.ComponentModel.ISupportInitialize) (utmDesktop)).BeginInit();
            SuspendLayout();
            // 
            // ilDesktop
            // 
            ilDesktop.ColorDepth = MonoColorDepth.Depth8Bit;
            ilDesktop.ImageSize = new Size(32, 32);
            ilDesktop.TransparentColor = Color.Transparent;
            // 
            // ultraLabel1
            // 
            ultraLabel1.BackColor = SystemColors.Control;
            ultraLabel1.Location = new Point(5, 3);
            ultraLabel1.Name = "ultraLabel1";
            ultraLabel1.Size = new Size(42, 16);
            ultraLabel1.TabIndex = 8;
            ultraLabel1.Text = "Адрес:";
            // 
            // ilDesktopSmall
            // 
            ilDesktopSmall.ColorDepth = MonoColorDepth.Depth8Bit;
            ilDesktopSmall.ImageSize = new Size(16, 16);
            ilDesktopSmall.TransparentColor = Color.Transparent;

            // 
            // DesktopControl_Fill_Panel
            // 
            DesktopControl_Fill_Panel.Controls.Add(ultraGroupBox1);
            DesktopControl_Fill_Panel.Cursor = MonoCursors.Default;
            DesktopControl_Fill_Panel.Dock = MonoDockStyle.Fill;
            DesktopControl_Fill_Panel.Location = new Point(0, 23);
            DesktopControl_Fill_Panel.Name = "DesktopControl_Fill_Panel";
            DesktopControl_Fill_Panel.Size = new Size(447, 360);
            DesktopControl_Fill_Panel.TabIndex = 13;

            // 
            // ultraGroupBox1
            // 
            ultraGroupBox1.Controls.Add(ultraLabel1);
            ultraGroupBox1.Controls.Add(comboBoxTree1);
            ultraGroupBox1.Dock = MonoDockStyle.Fill;
            ultraGroupBox1.Location = new Point(0, 0);
            ultraGroupBox1.Name = "ultraGroupBox1";
            ultraGroupBox1.Size = new Size(447, 360);
            ultraGroupBox1.TabIndex = 13;
            // 
            // comboBoxTree1
            // 
            comboBoxTree1.AbsoluteChildrenSelectableOnly = true;
            comboBoxTree1.AddressEnabled = true;
            comboBoxTree1.AddressReadOnly = false;
            comboBoxTree1.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
            comboBoxTree1.BranchSeparator = "\\";
            comboBoxTree1.Imagelist = null;
            comboBoxTree1.Location = new Point(53, 3);
            comboBoxTree1.Name = "comboBoxTree1";
            comboBoxTree1.Size = new Size(390, 25);
            comboBoxTree1.TabIndex = 5;
            // 
            // _FormDesktop_Toolbars_Dock_Area_Top
            // 
            _FormDesktop_Toolbars_Dock_Area_Top.DockedPosition = DockedPosition.Top;
            _FormDesktop_Toolbars_Dock_Area_Top.ForeColor = SystemColors.ControlText;
            _FormDesktop_Toolbars_Dock_Area_Top.Location = new Point(0, 0);
            _FormDesktop_Toolbars_Dock_Area_Top.Name = "_FormDesktop_Toolbars_Dock_Area_Top";
            _FormDesktop_Toolbars_Dock_Area_Top.Size = new Size(447, 23);
            _FormDesktop_Toolbars_Dock_Area_Top.ToolbarsManager = utmDesktop;
            utmDesktop.Toolbars.AddRange(new Toolbar[] {_t});
            // 
            // _FormDesktop_Toolbars_Dock_Area_Bottom
            // 
            _FormDesktop_Toolbars_Dock_Area_Bottom.DockedPosition = DockedPosition.Bottom;
            _FormDesktop_Toolbars_Dock_Area_Bottom.ForeColor = SystemColors.ControlText;
            _FormDesktop_Toolbars_Dock_Area_Bottom.Location = new Point(0, 383);
            _FormDesktop_Toolbars_Dock_Area_Bottom.Name = "_FormDesktop_Toolbars_Dock_Area_Bottom";
            _FormDesktop_Toolbars_Dock_Area_Bottom.Size = new Size(447, 0);
            _FormDesktop_Toolbars_Dock_Area_Bottom.ToolbarsManager = utmDesktop;
            // 
            // _FormDesktop_Toolbars_Dock_Area_Left
            // 
            _FormDesktop_Toolbars_Dock_Area_Left.DockedPosition = DockedPosition.Left;
            _FormDesktop_Toolbars_Dock_Area_Left.ForeColor = SystemColors.ControlText;
            _FormDesktop_Toolbars_Dock_Area_Left.Location = new Point(0, 23);
            _FormDesktop_Toolbars_Dock_Area_Left.Name = "_FormDesktop_Toolbars_Dock_Area_Left";
            _FormDesktop_Toolbars_Dock_Area_Left.Size = new Size(0, 360);
            _FormDesktop_Toolbars_Dock_Area_Left.ToolbarsManager = utmDesktop;
            // 
            // _FormDesktop_Toolbars_Dock_Area_Right
            // 
            _FormDesktop_Toolbars_Dock_Area_Right.DockedPosition = DockedPosition.Right;
            _FormDesktop_Toolbars_Dock_Area_Right.ForeColor = SystemColors.ControlText;
            _FormDesktop_Toolbars_Dock_Area_Right.Location = new Point(447, 23);
            _FormDesktop_Toolbars_Dock_Area_Right.Name = "_FormDesktop_Toolbars_Dock_Area_Right";
            _FormDesktop_Toolbars_Dock_Area_Right.Size = new Size(0, 360);
            _FormDesktop_Toolbars_Dock_Area_Right.ToolbarsManager = utmDesktop;
            // 
            // KSDesktop
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(DesktopControl_Fill_Panel);
            Controls.Add(_FormDesktop_Toolbars_Dock_Area_Left);
            Controls.Add(_FormDesktop_Toolbars_Dock_Area_Right);
            Controls.Add(_FormDesktop_Toolbars_Dock_Area_Bottom);
            Controls.Add(_FormDesktop_Toolbars_Dock_Area_Top);
            Name = "KSDesktop";
            Size = new Size(447, 426);
            DesktopControl_Fill_Panel.ResumeLayout(false);
            ultraGroupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize) (utmDesktop)).EndInit();
            ResumeLayout(false);
        }
    }
}
