/*
 * Builds a navigation pane out of three stacked parts: a caption header with a collapse-style
 * button, a content area that hosts each group's panel, and a bottom navigation area with large
 * and small group buttons plus a customise menu. ExplorerBarWidget keeps the ordered group list
 * and forwards every AddGroup and RemoveGroup call to both the navigation and content containers,
 * so the three stay in step. The nested containers hold a back-reference to the widget so they can
 * read that list. Clicking a group button marks it selected and makes its group the only active
 * one. Dragging the sizing strip moves groups between the large-button column and the small-button
 * row. Most visuals are painted in expose handlers with Cairo gradients and GDK outlines, drawn
 * after the default drawing.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Linq;
using Gdk;
using GLib;
using Gtk;
using Allabex.Core.MonoControls.Utils;
using Pango;
using Cairo;
using Color = Gdk.Color;
using Rectangle = Gdk.Rectangle;
using Window = Gdk.Window;
using GC = Gdk.GC;
using Image = Gtk.Image;
using Layout = Pango.Layout;
using Alignment = Pango.Alignment;
using WrapMode = Pango.WrapMode;
using CairoHelper = Gdk.CairoHelper;

namespace Allabex.Core.MonoControls.ExplorerBar
{ 
    /// <summary>
    /// Top-level event box that owns the group list. The order of m_groups is the order that both
    /// the sizing drag and the customise menu work through.
    /// </summary>
    internal class ExplorerBarWidget : EventBox
    {
        private readonly HeaderContainer m_headerBox;
        private readonly ContentContainer m_contentBox;
        private readonly NavigationContainer m_navigationBox;
        private readonly VBox m_mainVbox;
        /// <summary>
        /// AddGroup skips a group that is already present, so while the list changes only through
        /// AddGroup and RemoveGroup it holds no duplicates.
        /// </summary>
        private readonly List<MonoExplorerBarGroup> m_groups;

        /// <summary>
        /// Returns the live list rather than a copy. The nested containers iterate it directly, so
        /// it must not be modified while one of their loops is running.
        /// </summary>
        internal List<MonoExplorerBarGroup> Groups
        {
            get { return m_groups; }
        }

        /// <summary>
        /// Reads and writes the header label's text, which the header's own expose handler then
        /// draws as the caption.
        /// </summary>
        public String Caption
        {
            get
            {
                return m_headerBox.Text;
            }
            set
            {
                m_headerBox.Text = value;
            }
        }

        /// <summary>
        /// Only the content box is packed with expand set, so extra height goes to it while the
        /// header and navigation areas keep their requested heights. ShowAll runs last so every
        /// child created here becomes visible.
        /// </summary>
        public ExplorerBarWidget()
        {
            m_mainVbox = new VBox(false, 0);
            m_groups = new List<MonoExplorerBarGroup>();

            m_headerBox = new HeaderContainer { BorderWidth = 1 };
            m_contentBox = new ContentContainer(this) { BorderWidth = 1 };
            m_navigationBox = new NavigationContainer(this) { BorderWidth = 1 };

            m_mainVbox.PackStart(m_headerBox, false, true, 0);
            m_mainVbox.PackStart(m_contentBox, true, true, 0);
            m_mainVbox.PackStart(m_navigationBox, false, true, 0);

            Add(m_mainVbox);

            // Uses the same background colour as the header and the navigation panels.
            ModifyBg(StateType.Normal, new Color(195, 221, 255));
            
            ShowAll();
        }

        /// <summary>
        /// Contains compares with Equals, so a group that is already listed is ignored. Otherwise
        /// the group is appended, gets its main and mini buttons in the navigation area, and gets
        /// its panel in the content area.
        /// </summary>
        public void AddGroup(MonoExplorerBarGroup group)
        {
            if (!m_groups.Contains(group))
            {
                m_groups.Add(group);
                m_navigationBox.Add(group);
                m_contentBox.Add(group);
            }
        }

        /// <summary>
        /// Detaches the group from the list and from both containers without checking membership
        /// first. The content container deactivates the group if it was active.
        /// </summary>
        public void RemoveGroup(MonoExplorerBarGroup group)
        {
            m_groups.Remove(group);
            m_navigationBox.Remove(group);
            m_contentBox.Remove(group);
        }

        public void RemoveAllGroups()
        {
            // Iterates a snapshot because RemoveGroup removes items from m_groups. Looping over
            // the list itself would throw InvalidOperationException after the first removal.
            var groups = m_groups.ToArray();
            foreach (var monoExplorerBarGroup in groups)
            {
                RemoveGroup(monoExplorerBarGroup);
            }
        }

        /// <summary>
        /// Lets the base class draw first, then draws a one-pixel outline on top. Width and height
        /// are reduced by one because a GDK outline rectangle spans width+1 by height+1 pixels. For
        /// a 200x400 allocation the outline covers x 0..199 and y 0..399.
        /// </summary>
        protected override bool OnExposeEvent(EventExpose evnt)
        {
            var fun = base.OnExposeEvent(evnt);
            
            using (GC gc = new GC(GdkWindow))
            {
                gc.RgbFgColor = new Color(101, 147, 207);
                GdkWindow.DrawRectangle(gc, false, 0,0, Allocation.Width - 1 , Allocation.Height - 1);
            }

            return fun;
        }

        /// <summary>
        /// Container for bottom-left panel with buttons
        /// </summary>
        private class NavigationContainer : VBox
        {
            /// <summary>
            /// Shared by all instances. The sizing strip and the navigation panel use the same
            /// fill, and the decorator colour is the strip's outline.
            /// </summary>
            private static readonly Color ColorSizingPanel = new Color(195, 221, 255);
            private static readonly Color ColorSizingPanelDecorator = new Color(101, 147, 207);
            private static readonly Color ColorNavigationPanel = new Color(195, 221, 255);

            private readonly EventBox m_sizingPanel;
            private readonly VBox m_mainButtonsPanel;
            private readonly HBox m_miniButtonsPanel;
            private readonly EventBox m_menuButton;
            /// <summary>
            /// m_startY is the pointer's root-window Y captured on a left-button press. m_resizing
            /// is true from that press until the next release and gates OnSizeMotion.
            /// </summary>
            private int m_startY;
            private bool m_resizing;
            /// <summary>
            /// Loaded once from an embedded resource. It is used both as the menu button's Image
            /// child and by MenuButtonExposeEvent, which paints it directly.
            /// </summary>
            private Pixbuf customizeImage;
            private readonly ExplorerBarWidget m_owner;
            /// <summary>
            /// Holds the last options dialog opened from the menu. OptionsOkClicked reads its
            /// selection, and the field is replaced each time the options item is chosen.
            /// </summary>
            private MonoExplorerBarOptions m_navigationOptions;

            public NavigationContainer(ExplorerBarWidget owner) : base(false, 0)
            {
                m_owner = owner;
                customizeImage = Pixbuf.LoadFromResource("Allabex.Core.MonoControls.ExplorerBar.Images.NavigationOverflowQuickCustomize.ico");

                m_menuButton = new EventBox
                {
                    new Image
                    { 
                        Pixbuf = customizeImage,
                        Visible = true
                    }
                };
                // The button's expose handler paints a gradient and the icon itself. The button
                // never takes focus and opens the popup menu on a press of any mouse button.
                m_menuButton.ExposeEvent += MenuButtonExposeEvent;
                m_menuButton.CanFocus = false;
                m_menuButton.ButtonPressEvent += MenuButtonClicked;

                
                // A 7-pixel strip at the top of the navigation area that acts as the drag handle
                // for moving groups between the two button rows.
                m_sizingPanel = new EventBox { HeightRequest = 7 };
                var image3 = new Image 
                    { 
                        Pixbuf = Pixbuf.LoadFromResource("Allabex.Core.MonoControls.ExplorerBar.Images.sizingPanelImage.png")
                    };
                m_sizingPanel.Add(image3);
                m_sizingPanel.ModifyBg(StateType.Normal, ColorSizingPanel);
                

                // A cursor can only be set once the strip has a GdkWindow, which exists only after
                // realization; that is why this is done in the Realized handler.
                m_sizingPanel.Realized += (a, b) => 
                { 
                    m_sizingPanel.GdkWindow.Cursor = new Cursor(CursorType.DoubleArrow); 
                };

                m_sizingPanel.ExposeEvent += delegate
                {
                    using (GC gc = new GC(m_sizingPanel.GdkWindow))
                    {
                        gc.RgbFgColor = ColorSizingPanelDecorator;
                        // The outline starts at x=1 and is width-3 wide, leaving one pixel clear
                        // on each side. On a 200-pixel strip it spans x 1..198.
                        m_sizingPanel.GdkWindow.DrawRectangle(gc, false, 1, 0, m_sizingPanel.Allocation.Width - 3, m_sizingPanel.Allocation.Height - 1);
                    }
                };

                // The press handler records the start position, the motion handler turns distance
                // into group moves, and the release handler stops the drag. The three handlers
                // share m_startY and m_resizing.
                m_sizingPanel.ButtonPressEvent += OnSizeButtonPress;
                m_sizingPanel.ButtonReleaseEvent += OnSizeButtonRelease;
                m_sizingPanel.MotionNotifyEvent += OnSizeMotion;

                m_mainButtonsPanel = new VBox(false, 0);
                m_miniButtonsPanel = new HBox(false, 0);

                EventBox evButtonsPanel = new EventBox();
                evButtonsPanel.ExposeEvent += NavigationPanelExposeEvent;

                // The expanding spacer pushes the mini buttons and the menu button to the right
                // edge of the row.
                HBox hPanel = new HBox(false, 0);
                HBox spacer = new HBox(false, 0);
                hPanel.PackStart(spacer, true, true, 0);
                hPanel.PackStart(m_miniButtonsPanel, false, false, 0);
                hPanel.PackStart(m_menuButton, false, false, 0);
                hPanel.BorderWidth = 1;

                evButtonsPanel.ModifyBg(StateType.Normal, ColorNavigationPanel);
                evButtonsPanel.HeightRequest = 30;
                evButtonsPanel.Add(hPanel);

                // The single-argument PackStart uses expand and fill, so the strip, the main
                // buttons and the button row all share any extra height.
                PackStart(m_sizingPanel);
                PackStart(m_mainButtonsPanel);
                PackStart(evButtonsPanel);
            }

            /// <summary>
            /// Fills the button's allocation with a vertical gradient. The stops at 0.3 and 0.31
            /// form a sharp step about a third of the way down, near y=9 on a 30-pixel button. The
            /// handler then paints customizeImage on top at x 0, y 4.
            /// </summary>
            private void MenuButtonExposeEvent(object sender, ExposeEventArgs args)
            {
                Rectangle alloc = ((Widget)sender).Allocation;
                using (var cr = CairoHelper.Create(args.Event.Window))
                {
                    using (var gradient = new LinearGradient(0, 0, 0, alloc.Height))
                    {
                        gradient.AddColorStop(0, new Cairo.Color(0.96, 0.97, 1, 1));
                        gradient.AddColorStop(0.3, new Cairo.Color(0.76, 0.86, 1, 1));
                        gradient.AddColorStop(0.31, new Cairo.Color(0.67, 0.81, 1, 1));
                        gradient.AddColorStop(1, new Cairo.Color(0.75, 0.85, 1, 1));

                        cr.Rectangle(0, 0, alloc.Width, alloc.Height);
                        cr.Pattern = gradient;
                        cr.Fill();
                    }
                    CairoHelper.SetSourcePixbuf(cr, customizeImage, 0, 4);
                    cr.Paint();
                }
            }

            /// <summary>
            /// Paints the same stepped gradient as the menu button, but only while this container,
            /// not the sender, is in Normal state. The outline is drawn in every state with the
            /// GC's default foreground. Width and height are reduced by one for the same reason as
            /// the widget border.
            /// </summary>
            private void NavigationPanelExposeEvent(object sender, ExposeEventArgs args)
            {
                Rectangle alloc = ((Widget)sender).Allocation;

                using (GC tinyGc = new GC(args.Event.Window))
                {
                    if (State == StateType.Normal)
                    {
                        using (var cr = CairoHelper.Create(args.Event.Window))
                        {
                            using (var gradient = new LinearGradient(0, 0, 0, alloc.Height))
                            {
                                gradient.AddColorStop(0, new Cairo.Color(0.96, 0.97, 1, 1));
                                gradient.AddColorStop(0.3, new Cairo.Color(0.76, 0.86, 1, 1));
                                gradient.AddColorStop(0.31, new Cairo.Color(0.67, 0.81, 1, 1));
                                gradient.AddColorStop(1, new Cairo.Color(0.75, 0.85, 1, 1));

                                cr.Rectangle(0, 0, alloc.Width, alloc.Height);
                                cr.Pattern = gradient;
                                cr.Fill();
                            }
                        }
                    }
                    args.Event.Window.DrawRectangle(tinyGc, false, 0, 0, alloc.Width -1, alloc.Height -1);
                }
            }

            private void MenuButtonClicked(object sender, EventArgs e)
            {
                ShowMenu();
            }

            /// <summary>
            /// Packs the main button into the vertical column and the mini button into the
            /// horizontal row, and routes presses on both to GroupButtonClicked. Remove undoes each
            /// of these steps.
            /// </summary>
            public void Add(MonoExplorerBarGroup group)
            {
                m_mainButtonsPanel.PackStart(group.MainButton, false, true, 0);
                m_miniButtonsPanel.PackStart(group.MiniButton, false, false, 1);

                group.MainButton.ButtonPressEvent += GroupButtonClicked;
                group.MiniButton.ButtonPressEvent += GroupButtonClicked;
            }

            /// <summary>
            /// Works for either button because both of them reach the pair through Group. Every
            /// child of both panels is cast to MonoGroupButton, so only such buttons may be packed
            /// into them.
            /// </summary>
            private void GroupButtonClicked(object sender, EventArgs e)
            {
                var button = (MonoGroupButton)sender;
                var miniButton = button.Group.MiniButton;
                var mainButton = button.Group.MainButton;

                // Selection is cleared on all buttons first, so afterwards exactly the clicked
                // pair shows as Selected.
                foreach (MonoGroupButton b in m_miniButtonsPanel.Children)
                {
                    b.State = StateType.Normal;
                }

                miniButton.State = StateType.Selected;

                foreach (MonoGroupButton b in m_mainButtonsPanel.Children)
                {
                    b.State = StateType.Normal;
                }

                mainButton.State = StateType.Selected;

                // Deactivates every other group before activating the clicked one. The comparison
                // uses the mini button's group, which is the same group the clicked button points
                // to.
                foreach (MonoExplorerBarGroup group in m_owner.Groups)
                {
                    if (group != miniButton.Group)
                    {
                        group.Active = false;
                    }
                }

                button.Group.Active = true;
            }

            /// <summary>
            /// Unpacks both buttons and detaches the click handler, so a group that is later
            /// re-added is not subscribed twice.
            /// </summary>
            public void Remove(MonoExplorerBarGroup group)
            {
                m_mainButtonsPanel.Remove(group.MainButton);
                m_miniButtonsPanel.Remove(group.MiniButton);

                group.MainButton.ButtonPressEvent -= GroupButtonClicked;
                group.MiniButton.ButtonPressEvent -= GroupButtonClicked;
            }

            /// <summary>
            /// Only mouse button 1 starts a drag. The pointer is read in root-window coordinates,
            /// so later distances are measured on screen and do not shift as the panel re-lays
            /// itself out during the drag.
            /// </summary>
            private void OnSizeButtonPress(object ob, ButtonPressEventArgs args)
            {
                if (args.Event.Button == 1)
                {
                    int x, y;
                    ModifierType mask;
                    RootWindow.GetPointer(out x, out y, out mask);
                    Console.WriteLine("Click n={0}, newPos={1}", x, y);

                    m_startY = y;
                    m_resizing = true;
                }
            }

            /// <summary>
            /// A release of any button ends the drag.
            /// </summary>
            private void OnSizeButtonRelease(object o, ButtonReleaseEventArgs args)
            {
                m_resizing = false;
            }

            /// <summary>
            /// Turns the total vertical distance since the press into a group count, at 30 pixels
            /// per group, clamped to the number of groups. m_startY is not updated while dragging,
            /// so the count is cumulative. Example: a start of 500 and a pointer at 435 give 65/30
            /// = 2, so groups 0 and 1 are moved up to main buttons.
            /// </summary>
            private void OnSizeMotion(object ob, MotionNotifyEventArgs args)
            {
                try
                {
                    if (m_resizing)
                    {
                        int newY, x;
                        ModifierType mask;
                        List<MonoExplorerBarGroup> groups = m_owner.Groups.ToList();
                        
                        RootWindow.GetPointer(out x, out newY, out mask);
                        if (newY <= m_startY)
                        {
                            // Если поднимаем вверх
                            int diff = (m_startY - newY) / 30;
                            // The clamp keeps the loop index inside the list when the drag is
                            // longer than 30 pixels times the group count.
                            if (diff >= groups.Count) diff = groups.Count;
                            for (int i = 0; i < diff; i++)
                            {
                                // A main button with NoShowAll set means the group is currently
                                // shown only as a mini button. Swapping the flags and Visible
                                // moves it to the main column, and groups already there are left
                                // unchanged.
                                if (groups[i].MainButton.NoShowAll)
                                {
                                    groups[i].MainButton.NoShowAll = false;
                                    groups[i].MainButton.Visible = true;
                                    groups[i].MiniButton.Visible = false;
                                    groups[i].MiniButton.NoShowAll = true;
                                }
                            }
                        }
                        else
                        {
                            // Если поднимаем вниз
                            int diff = (newY - m_startY) /  30;
                            if (diff >= groups.Count) diff = groups.Count;
                            // Moving down converts the last diff groups. With 5 groups and a
                            // pointer 61 pixels below the start, diff is 2, so groups 3 and 4 are
                            // moved to mini buttons.
                            for (int i = groups.Count - diff; i < groups.Count; i++)
                            {
                                if (groups[i].MiniButton.NoShowAll)
                                {
                                    groups[i].MiniButton.NoShowAll = false;
                                    groups[i].MiniButton.Visible = true;
                                    groups[i].MainButton.Visible = false;
                                    groups[i].MainButton.NoShowAll = true;
                                }
                            }
                        }
                    }
                }
                catch (Exception exc)
                {
                    exc.ToString();
                }
            }

            /// <summary>
            /// Builds a new menu on each call. It has an item to show one more button, an item to
            /// hide one, an options item, and a submenu with one entry per group.
            /// </summary>
            private void ShowMenu()
            {
                Gtk.Menu menu = new Gtk.Menu();
                Gtk.Menu miniGroupsSubmenu = new Gtk.Menu();

                foreach (var g in m_owner.Groups)
                {
                    // The suffix is chosen by the group's Visible flag, so hidden and visible
                    // groups get different labels.
                    string s = g.Text + ((g.Visible == false) ? " [добавить]" : " [удалить]");

                    // The entry icon is the group's small header image, converted to a pixbuf
                    // through PNG.
                    var miniItem = new ImageMenuItem(s) { Image = new Image(ImageUtils.ImageToPixbuf(g.Settings.AppearancesSmall.HeaderAppearance.Image, ImageFormat.Png)) };
                    // The group itself is stored on the item's Data under the key
                    // ExplorerBarGroup.
                    miniItem.Data.Add("ExplorerBarGroup", g);
                    miniGroupsSubmenu.Append(miniItem);
                }

                bool atLeastOneButtonHidden = false;
                // The show item is enabled when any mini button is currently visible, that is,
                // when at least one group could move up to the main column.
                if (m_miniButtonsPanel.Cast<MonoGroupButton>().Any(button => button.Visible))
                {
                    atLeastOneButtonHidden = true;
                }

                var showButtonsItem = new ImageMenuItem("Показать дополнительные кнопки")
                {
                    Image = new Image(Stock.GoUp, IconSize.Menu),
                    Sensitive = atLeastOneButtonHidden
                };
                showButtonsItem.ButtonReleaseEvent += ShowAdditionalButtons;
                menu.Append(showButtonsItem);

                atLeastOneButtonHidden = false;
                // The hide item is enabled when any main button is visible.
                if (m_mainButtonsPanel.Cast<MonoGroupButton>().Any(button => button.Visible))
                {
                    atLeastOneButtonHidden = true;
                }

                var hideButtonsItem = new ImageMenuItem("Скрыть дополнительные кнопки")
                {
                    Image = new Image(Stock.GoDown, IconSize.Menu),
                    Sensitive = atLeastOneButtonHidden
                };
                hideButtonsItem.ButtonReleaseEvent += HideAdditionalButtons;
                menu.Append(hideButtonsItem);


                var navigationOptionsItem = new ImageMenuItem("Параметры панели навигации...");
                navigationOptionsItem.ButtonReleaseEvent += MenuOptionsButtonReleaseEvent;
                menu.Append(navigationOptionsItem);

                var addOrRemoveItem = new ImageMenuItem("Добавить или удалить кнопки") {Submenu = miniGroupsSubmenu};
                menu.Append(addOrRemoveItem);

                menu.ShowAll();
                menu.Popup();
            }

            private void MenuOptionsButtonReleaseEvent(object o, ButtonReleaseEventArgs args)
            {
                // Opens a fresh modal dialog over the current group list; only its OK button is
                // wired here.
                m_navigationOptions = new MonoExplorerBarOptions(this.m_owner.Groups) { Modal = true };
                m_navigationOptions.ButtonOk.Clicked += OptionsOkClicked;
                m_navigationOptions.SetDefaultSize(320, 220);
                m_navigationOptions.ShowAll();
            }

            /// <summary>
            /// Rebuilds the groups in the order the dialog's LGroups lists them. All current groups
            /// are removed, then each entry's Obj is cast back and re-added, so AddGroup appends
            /// them in that order. If the first re-added group has a content panel, it becomes
            /// active, because ContentContainer activates a group when it is the only one stored.
            /// </summary>
            private void OptionsOkClicked(object sender, EventArgs e)
            {
                if (m_navigationOptions != null)
                {
                    m_owner.RemoveAllGroups();
                    foreach (GroupOption groupOption in m_navigationOptions.Chs.LGroups)
                    {
                        m_owner.AddGroup((MonoExplorerBarGroup)groupOption.Obj);
                    }
                }
            }

            /// <summary>
            /// Walks the main buttons from last to first and moves only the first group found
            /// without NoShowAll to the mini row. Each use therefore hides one button, the last one
            /// packed.
            /// </summary>
            private void HideAdditionalButtons(object o, ButtonReleaseEventArgs args)
            {
                foreach (MonoGroupButton miniButton in m_mainButtonsPanel.Children.Reverse())
                {
                    if (!miniButton.NoShowAll)
                    {
                        var group = miniButton.Group;
                        group.MiniButton.NoShowAll = false;
                        group.MiniButton.Visible = true;
                        group.MainButton.Visible = false;
                        group.MainButton.NoShowAll = true;
                        break;
                    }
                }
            }

            /// <summary>
            /// Walks the mini row from left to right and moves the first group whose mini button
            /// lacks NoShowAll back to the main column, one group per use.
            /// </summary>
            private void ShowAdditionalButtons(object o, ButtonReleaseEventArgs args)
            {
                foreach (MonoGroupButton miniButton in m_miniButtonsPanel.Children)
                {
                    if (!miniButton.NoShowAll)
                    {
                        var group = miniButton.Group;
                        group.MainButton.NoShowAll = false;
                        group.MainButton.Visible = true;
                        group.MiniButton.Visible = false;
                        group.MiniButton.NoShowAll = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Container for top-left panel
        /// </summary>
        private class ContentContainer : VBox
        {
            private ExplorerBarWidget m_owner; 
            /// <summary>
            /// Groups are keyed by GetHashCode. Add ignores a group whose hash matches one already
            /// stored, and Remove looks the group up by the same hash.
            /// </summary>
            private readonly Dictionary<int, MonoExplorerBarGroup> m_groups;

            internal Dictionary<int, MonoExplorerBarGroup> Groups
            {
                get { return m_groups; }
            }

            public ContentContainer(ExplorerBarWidget owner) : base(false, 0)
            {
                m_owner = owner;
                m_groups = new Dictionary<int, MonoExplorerBarGroup>();
            }

            /// <summary>
            /// The panel is packed only if the group already has a Container. ContainerChange is
            /// subscribed either way, so a panel is packed when it is assigned later. A group
            /// stored when the dictionary was empty becomes active.
            /// </summary>
            public void Add(MonoExplorerBarGroup egroup)
            {
                var hash = egroup.GetHashCode();
                if (!m_groups.ContainsKey(hash))
                {
                    m_groups.Add(hash, egroup);
                    if (egroup.Container != null)
                    {
                        if (m_groups.Count == 1) egroup.Active = true;
                        PackStart(egroup.Container.Bin, true, true, 0);
                    }
                    egroup.ContainerChange += GroupContainerChange;
                }
            }

            /// <summary>
            /// Packs the group's current panel with expand and fill. The group is activated only
            /// when it is the sole stored group.
            /// </summary>
            private void GroupContainerChange(object sender, EventArgs e)
            {
                MonoExplorerBarGroup egroup = (MonoExplorerBarGroup) sender;
                if (m_groups.Count == 1) egroup.Active = true;
                PackStart(egroup.Container.Bin, true, true, 0);
            }

            public void Remove(MonoExplorerBarGroup group)
            {
                // The group is deactivated if it is active or the last one stored, before it is
                // dropped by hash, unsubscribed and has its panel unpacked.
                if (m_groups.Count == 1 || group.Active)
                {
                    group.Active = false;
                    
                }
                m_groups.Remove(group.GetHashCode());
                group.ContainerChange -= GroupContainerChange;
                if (group.Container != null) Remove(group.Container.Bin);
            }
        }

        /// <summary>
        /// Container for Header
        /// </summary>
        private class HeaderContainer : EventBox
        {
            #region Private Fields

            private readonly Label m_label;
            private readonly EventBox m_button;
            private readonly HBox m_mainContainer;
            private readonly Image m_buttonImage;
            /// <summary>
            /// Both chevron images are loaded from embedded resources when the header is
            /// constructed.
            /// </summary>
            private readonly Pixbuf m_chevronLeft = Pixbuf.LoadFromResource("Allabex.Core.MonoControls.ExplorerBar.Images.chevron_left.bmp");
            private readonly Pixbuf m_chevronRight = Pixbuf.LoadFromResource("Allabex.Core.MonoControls.ExplorerBar.Images.chevron_right.bmp");

            #endregion

            public HeaderContainer()
            {
                // Left-aligned with 5 pixels of padding and centred vertically.
                m_label = new Label("Header") { Xpad = 5, Xalign = 0.0f, Yalign = 0.5f, Visible = true};
                m_label.ModifyFont(FontDescription.FromString("Tahoma bold 12"));

                // The button starts with the left chevron image, and its expose handler draws
                // chevron lines of its own on top.
                m_buttonImage = new Image(m_chevronLeft) { Xalign = 0.5f, Yalign = 0.5f };
                m_button = new EventBox { m_buttonImage };
                m_button.TooltipText = "Свернуть панель навигации";
                // Enter and leave switch the button between Prelight and Normal. The expose
                // handler reads that state to choose its colours.
                m_button.EnterNotifyEvent += m_button_EnterNotifyEvent;
                m_button.LeaveNotifyEvent += m_button_LeaveNotifyEvent;
                m_button.ExposeEvent += m_button_ExposeEvent;
                // The fixed 24x24 size matches the hand-drawn chevron coordinates, which fall
                // between x 6 and 14 and y 8 and 16.
                m_button.WidthRequest = 24;
                m_button.HeightRequest = 24;
                m_button.Visible = true;
                m_button.CanFocus = false;

                m_mainContainer = new HBox(false, 0);
                m_mainContainer.PackStart(m_label, true, true, 0);
                m_mainContainer.PackStart(m_button, false, true, 0);

                Add(m_mainContainer);
                ModifyBg(StateType.Normal, new Color(195, 221, 255));
            }

            public String Text
            {
                get
                {
                    return m_label.LabelProp;
                }
                set
                {
                    m_label.LabelProp = value;
                }
            }

            void m_button_LeaveNotifyEvent(object o, LeaveNotifyEventArgs args)
            {
                // A null cursor makes the window fall back to its parent's cursor.
                m_button.GdkWindow.Cursor = null;
                m_button.State = StateType.Normal;
            }

            void m_button_EnterNotifyEvent(object o, EnterNotifyEventArgs args)
            {
                m_button.GdkWindow.Cursor = new Cursor(CursorType.Hand1);
                m_button.State = StateType.Prelight;
            }
            
            /// <summary>
            /// Uses a warm gradient while hovered and a blue one otherwise. It then draws two
            /// nested left-pointing chevrons: the dark line pairs meet at x 7 and x 11 on row 12
            /// and are each two pixels thick. Lighter lines one pixel further out, with tips at x 6
            /// and x 10, form a highlight whose colour also follows the hover state.
            /// </summary>
            void m_button_ExposeEvent(object sender, ExposeEventArgs args)
            {
                Rectangle alloc = ((Widget)sender).Allocation;
                
                using (var cr = CairoHelper.Create (args.Event.Window)) {
                    using (var gradient = new LinearGradient (0, 0, 0, alloc.Height)) {
                        
                        if (m_button.State == StateType.Prelight)
                        {
                            gradient.AddColorStop (0, new Cairo.Color (1, 0.98, 0.83, 1));
                            gradient.AddColorStop (1, new Cairo.Color (0.97, 0.78, 0.38, 1));
                        }
                        else
                        {
                            gradient.AddColorStop (0, new Cairo.Color (0.88, 0.93, 1, 1));
                            gradient.AddColorStop (1, new Cairo.Color (0.7, 0.83, 1, 1));
                        }

                        cr.Rectangle (0, 0, alloc.Width, alloc.Height);
                        cr.Pattern = gradient;
                        cr.Fill ();
                    }

                    using (GC tineGc = new GC(args.Event.Window))
                    {
                        tineGc.RgbFgColor = new Color(86, 125, 177);

                        Window win = args.Event.Window;
                        win.DrawLine(tineGc, 10, 9, 7, 12);
                        win.DrawLine(tineGc, 10, 10, 8, 12);
                        win.DrawLine(tineGc, 7, 12, 10, 15);
                        win.DrawLine(tineGc, 8, 12, 10, 14);

                        win.DrawLine(tineGc, 14, 9, 11, 12);
                        win.DrawLine(tineGc, 14, 10, 12, 12);
                        win.DrawLine(tineGc, 11, 12, 14, 15);
                        win.DrawLine(tineGc, 12, 12, 14, 14);

                        tineGc.RgbFgColor = m_button.State != StateType.Prelight ? new Color(228, 239, 255) : new Color(254, 244, 211);
                        win.DrawLine(tineGc, 10, 8, 6, 12);
                        win.DrawLine(tineGc, 6, 12, 10, 16);

                        win.DrawLine(tineGc, 14, 8, 10, 12);
                        win.DrawLine(tineGc, 10, 12, 14, 16);
                    }
                    
                }
            }

            /// <summary>
            /// After the base pass, and only in Normal state, paints a gradient over the whole
            /// allocation and draws the caption with a Pango layout. Anything the base pass drew
            /// into this window inside that rectangle is covered.
            /// </summary>
            protected override bool OnExposeEvent(EventExpose evnt)
            {
                bool fun = base.OnExposeEvent(evnt);

                if (this.State == StateType.Normal)
                {
                    using (var cr = CairoHelper.Create(evnt.Window))
                    {
                        using (var gradient = new LinearGradient (0, 0, 0, Allocation.Height))
                        {
                            gradient.AddColorStop(0, new Cairo.Color(0.88, 0.93, 1, 1));
                            gradient.AddColorStop(1, new Cairo.Color(0.7, 0.83, 1, 1));

                            cr.Rectangle(0, 0, Allocation.Width, Allocation.Height);
                            cr.Pattern = gradient;
                            cr.Fill();
                        }
                    }
                    // Word wrap and centre alignment are set, but the layout has no width, so the
                    // caption is laid out on a single line at its natural width.
                    using (Pango.Layout l = new Pango.Layout(CreatePangoContext())
                    {
                        Wrap = WrapMode.Word,
                        FontDescription = new FontDescription(),
                        Alignment = Alignment.Center
                    })
                    {
                        // The System.Drawing font exists only for the conversion and is disposed
                        // right after it; the layout keeps the converted description.
                        using (var font = new System.Drawing.Font("Arial", 12, System.Drawing.FontStyle.Bold))
                        {
                            l.FontDescription = FontUtils.WinFontToMonoFont(font);
                        }
                        // Text returns the label's current caption, so the layout draws whatever
                        // Caption was last set to.
                        l.SetText(Text);   
                        
                        int wdth, hght;
                        l.GetPixelSize(out wdth, out hght);
                        using (GC gc = new GC(evnt.Window))
                        {
                            gc.RgbFgColor = new Color(8, 55, 114);
                            // Centres the text vertically. Example: allocation height 30 and text
                            // height 16 give y = 15 - 8 = 7. X is offset 5 px from the left
                            // edge.
                            GdkWindow.DrawLayout(gc, 5, Allocation.Height / 2 - (hght / 2), l);
                        }
                    }

                }
                return fun;
            }
        }

        
    }
}
