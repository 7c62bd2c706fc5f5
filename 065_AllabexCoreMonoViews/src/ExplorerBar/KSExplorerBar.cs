/*
 * Wraps an explorer bar whose groups each host one control in a container, and adds lookup,
 * activation, renaming, hiding and removal of groups by key or by header text. AddGroup builds
 * each group's container and makes the first group active. Removals go through the groups
 * collection, and OnGroupRemoved then stops any header animation, closes a nested form found in
 * the container, disposes the container and raises GroupClosed. The close button's look is built
 * in ResolveCloseButtonAppearance from a shared role plus pressed, hot-track and normal
 * appearances. MainExplorerBar saves and restores the active group's key through a profile and
 * removes its groups when the main form closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.ExplorerBar;
using Allabex.Core.MonoControls.MonoWinTabs;
using Allabex.Core.MonoControls.AppStyling;
using Allabex.Core.MonoViews.Abstract;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.Personalization;

namespace Allabex.Core.MonoViews.ExplorerBar
{
    /// <summary>
    /// Общий класс панели браузера
    /// </summary>
    public class KSExplorerBar: MonoExplorerBar
    {
        /// <summary>
        /// Static, so one role is shared by every bar. ResolveCloseButtonAppearance skips the role
        /// steps while it is null.
        /// </summary>
        private static MonoUIRole m_cachedCloseButtonRole;
        private readonly string m_key;
        /// <summary>
        /// The three holders wrap appearances. Only the pressed one is in use here, and it is
        /// created lazily by PressedCloseButtonAppearance.
        /// </summary>
        private MonoAppearanceHolder m_closeButtonAppearanceHolder;
        private MonoAppearanceHolder m_hotTrackCloseButtonAppearanceHolder;
        private MonoAppearanceHolder m_pressedCloseButtonAppearanceHolder;
        private MonoUIElementButtonStyle m_closeButtonStyle;
        private MonoAppearanceBase m_hotTrackCloseButtonAppearance;
        private MonoAppearanceBase m_closeButtonAppearance;
        private bool m_collapsedState;

        /// <summary>
        /// Sets the default close-button look: a gray glyph normally, and a vertical
        /// light-gray-to-red gradient with white foreground when hot-tracked. The pressed
        /// appearance is left to its lazy default.
        /// </summary>
        public KSExplorerBar(string key)
        {
            m_key = key;
            CloseButtonStyle = MonoUIElementButtonStyle.XPToolbarButton;
            var closeButtonAppearance =  new MonoAppearance {ForeColor = Color.Gray};
            CloseButtonAppearance = closeButtonAppearance;
            var hotTrackCloseButtonAppearance =  new MonoAppearance();
            hotTrackCloseButtonAppearance.BackColor = Color.FromArgb(224, 224, 224);
            hotTrackCloseButtonAppearance.BackColor2 = Color.Red;
            hotTrackCloseButtonAppearance.ForeColor = Color.White;
            hotTrackCloseButtonAppearance.BackGradientStyle = MonoGradientStyle.Vertical;
            HotTrackCloseButtonAppearance = hotTrackCloseButtonAppearance;
        }

        public MonoUIElementButtonStyle CloseButtonStyle
        {
            get { return m_closeButtonStyle; }
            set { m_closeButtonStyle = value; }
        }

        /// <summary>
        /// The getter creates the holder on first access and subscribes SubObjectPropChangeHandler,
        /// so reading the property never returns from a null holder.
        /// </summary>
        public MonoAppearanceBase PressedCloseButtonAppearance
        {
            get
            {
                if (m_pressedCloseButtonAppearanceHolder == null)
                {
                    m_pressedCloseButtonAppearanceHolder = new MonoAppearanceHolder();
                    m_pressedCloseButtonAppearanceHolder.SubObjectPropChanged += SubObjectPropChangeHandler;
                }
                return m_pressedCloseButtonAppearanceHolder.Appearance;
            }
            set
            {
                // Assignment is skipped only when a holder already exists, holds an appearance,
                // and that appearance is the same reference as the new value. Otherwise the holder
                // is created if needed and the value is stored.
                if (m_pressedCloseButtonAppearanceHolder == null ||
                    !m_pressedCloseButtonAppearanceHolder.HasAppearance || (object) value != (object) m_pressedCloseButtonAppearanceHolder.Appearance)
                {
                    if (m_pressedCloseButtonAppearanceHolder == null)
                    {
                        m_pressedCloseButtonAppearanceHolder = new MonoAppearanceHolder();
                        m_pressedCloseButtonAppearanceHolder.SubObjectPropChanged += SubObjectPropChangeHandler;
                    }
                    m_pressedCloseButtonAppearanceHolder.Appearance = value;
                }
            }
        }

        public MonoAppearanceBase HotTrackCloseButtonAppearance
        {
            get { return m_hotTrackCloseButtonAppearance; }
            set { m_hotTrackCloseButtonAppearance = value; }
        }

        public MonoAppearanceBase CloseButtonAppearance
        {
            get { return m_closeButtonAppearance; }
            set { m_closeButtonAppearance = value; }
        }

        public static MonoUIRole CachedCloseButtonRole
        {
            get
            {
                return m_cachedCloseButtonRole;
            }
        }

        public bool CollapsedState
        {
            get { return m_collapsedState; }
            set { m_collapsedState = value; }
        }

        public event GroupClosedEventHandler GroupClosed;

        /// <summary>
        /// After the base paint, advances the frame of each group header image whose Tag is a boxed
        /// true. Images with any other Tag are left on their current frame.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
            using (var enumerator = Groups.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    var current = enumerator.Current;
                    var image = current.Settings.AppearancesSmall.HeaderAppearance.Image;
                    if (image != null && image.Tag is bool && (bool) image.Tag)
                    {
                        ImageAnimator.UpdateFrames(image);
                    }
                }
            }
        }

        /// <summary>
        /// Animation callback that repaints the bar. Invoke marshals Invalidate onto the control's
        /// thread and needs a window handle, so the call is skipped until the handle exists.
        /// </summary>
        public void OnAnimateImage(object sender, EventArgs args)
        {
            if (IsHandleCreated)
            {
                Invoke(new Action(Invalidate));
            }
        }

        /// <summary>
        /// Copies one 11×11 cell from a bitmap embedded in MonoTabManager's assembly into the
        /// middle of rect. Black and lime pixels become the system control-text colour and magenta
        /// becomes transparent.
        /// </summary>
        public void DrawCloseImage(ref UIElementDrawParams drawParams, Rectangle rect, Point offset)
        {
            Color controlText = SystemColors.ControlText;
            Color transparent = Color.Transparent;
            Color controlText2 = SystemColors.ControlText;
            using (var attr = new ImageAttributes())
            {
                ColorMap[] pColorMap = {
                                           new ColorMap
                                               {OldColor = Color.Black, NewColor = controlText},
                                           new ColorMap
                                               {OldColor = Color.Lime, NewColor = controlText2},
                                           new ColorMap
                                               {
                                                   OldColor =
                                                       Color.Magenta,
                                                   NewColor =
                                                       transparent
                                               }
                                       };
                attr.SetRemapTable(pColorMap);
                var size = new Size(11, 11);
                // The source is the eighth cell of a strip of 11-pixel cells: x = 7 × 11 = 77, y =
                // 0.
                var source = new Rectangle(new Point(7 * size.Width, 0), size);
                // The destination is a cell-sized rectangle centred in the button rectangle, moved
                // by the offset when one is given.
                var destRect = new Rectangle(rect.X + (rect.Width - size.Width) / 2, rect.Y + (rect.Height - size.Height) / 2, size.Width, size.Height);
                if (!offset.IsEmpty)
                {
                    destRect.Offset(offset);
                }
                Type type = typeof(MonoTabManager);
                // The stream and the image are opened on every call and disposed once the cell has
                // been drawn.
                using (Stream manifestResourceStream = type.Assembly.GetManifestResourceStream("Infragistics.Win.Tabs.ButtonsImages.bmp"))
                using (var bitmap = Image.FromStream(manifestResourceStream))
                {
                    drawParams.DrawImage(bitmap, destRect, source, attr);
                }
            }
        }

        /// <summary>
        /// Returns StyleFirst whatever bar is passed.
        /// </summary>
        internal static MonoResolutionOrder GetResolutionOrder(KSExplorerBar explorerBar)
        {
            return MonoResolutionOrder.StyleFirst;
        }

        /// <summary>
        /// Fills the requested appearance properties in layers. The shared role goes before or
        /// after the control's own appearances, as the resolution order says. Among the control's
        /// own, the pressed appearance is used when the mouse is both down and over the button, the
        /// hot-track appearance when it is only over it, and the normal close-button appearance
        /// comes last in every case.
        /// </summary>
        public void ResolveCloseButtonAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps, ClosableExplorerBarGroup group, MonoUIElementButtonState buttonState)
        {
            var resolutionOrderInfo = new ResolutionOrderInfo(GetResolutionOrder(this));
            MonoUIRole cachedCloseButtonRole = CachedCloseButtonRole;
            if (cachedCloseButtonRole != null && resolutionOrderInfo.UseStyleBefore)
            {
                cachedCloseButtonRole.ResolveAppearance(ref appearance, ref requestedProps, MonoRoleState.Normal);
            }
            if (resolutionOrderInfo.UseControlInfo)
            {
                // Both flags must be set. MouseDown alone, such as after dragging off the button,
                // falls through to the normal appearance only.
                if ((buttonState & (MonoUIElementButtonState.MouseDown | MonoUIElementButtonState.MouseOver)) == (MonoUIElementButtonState.MouseDown | MonoUIElementButtonState.MouseOver))
                {
                    PressedCloseButtonAppearance.MergeData(ref appearance, ref requestedProps);
                }
                else if ((buttonState & MonoUIElementButtonState.MouseOver) != 0)
                {
                    HotTrackCloseButtonAppearance.MergeData(ref appearance, ref requestedProps);
                }
                CloseButtonAppearance.MergeData(ref appearance, ref requestedProps);
            }
            if (cachedCloseButtonRole != null && resolutionOrderInfo.UseStyleAfter)
            {
                cachedCloseButtonRole.ResolveAppearance(ref appearance, ref requestedProps, MonoRoleState.Normal);
            }
        }

        /// <summary>
        /// Добавление группы
        /// </summary>
        /// <param name="name">Заголовок</param>
        /// <returns>Добавленная группа</returns>
        public ClosableExplorerBarGroup AddGroup(string name, string key, MonoControl control)
        {
            return AddGroup(name, key, control, true);
        }

        /// <summary>
        /// Creates a group whose container's Tag points back to the group, docks the control to
        /// fill that container, and appends the group. Only the first group added is made active,
        /// and any exception from that activation is swallowed.
        /// </summary>
        public virtual ClosableExplorerBarGroup AddGroup(string name, string key, MonoControl control, bool closable)
        {
            try
            {
                var explorerBarGroup = new ClosableExplorerBarGroup(closable) {Text = name, Key = key};
                ClosableExplorerBarGroup mExplorerBarGroup = explorerBarGroup;
                var container = new MonoExplorerBarContainerControl();
                container.Tag = explorerBarGroup;
                mExplorerBarGroup.Container = container;
                // With a null control the group still gets a container, but the container is not
                // added to the bar's Controls.
                if (control != null)
                {
                    control.Dock = MonoDockStyle.Fill;
                    MonoControl.MonoControlCollection controls = Controls;
                    MonoControl tempVar = explorerBarGroup.Container;
                    control.Parent = tempVar;
                    controls.Add(tempVar);
                }
                Groups.Add(explorerBarGroup);
                if (Groups.Count == 1)
                {
                    try
                    {
                        explorerBarGroup.Active = true;
                    }
                    catch
                    {
                    }
                }
                return explorerBarGroup;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Активизация группы по Имени
        /// </summary>
        /// <param name="name">Имя группы</param>
        /// <returns>найденная группа</returns>
        public MonoExplorerBarGroup ActivateGroupByName(string name)
        {
            using (var enumerator = Groups.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    var current = enumerator.Current;
                    if (current.Text == name)
                    {
                        ActivateGroup(current);
                        return current;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Удаление группы по ключу
        /// </summary>
        /// <param name="key">Ключ удаляемой группы</param>
        public void RemoveGroupsByKey(string key)
        {
            // The matches are copied with ToArray before removal, so the groups collection is not
            // changed while it is being enumerated. Cast throws if any group is not a
            // ClosableExplorerBarGroup.
            var groups = Groups.Cast<ClosableExplorerBarGroup>().Where(explorerBarGroup => explorerBarGroup.Key == key).ToArray();
            try
            {
                foreach (var explorerBarGroup in groups)
                {
                    // The second argument asks for the group's container to be disposed, as
                    // RemoveGroup's disposeContainer does.
                    Groups.Remove(explorerBarGroup, true);
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// Удаление группы по ключу и dispose контроля
        /// </summary>
        /// <param name="key">Ключ удаляемой группы</param>
        public void RemoveGroup(string key)
        {
            RemoveGroup(key, true);
        }

        /// <summary>
        /// Удаление группы по ключу и dispose контроля при необходимости
        /// </summary>
        /// <param name="key">Ключ удаляемой группы</param>
        /// <param name="disposeContainer">dispose контроля при необходимости</param>
        public void RemoveGroup(string key, bool disposeContainer)
        {
            // An unknown key is silently ignored.
            if (Groups.Exists(key))
            {
                RemoveGroup(Groups[key], disposeContainer);
            }
        }

        /// <summary>
        /// Удаление группы и dispose контроля по условию
        /// </summary>
        /// <param name="group">Удаляемая группа</param>
        /// <param name="disposeContainer">Флаг задающий удалять или нет в группе контрол</param>
        internal void RemoveGroup(MonoExplorerBarGroup group, bool disposeContainer)
        {
            try
            {
                Groups.Remove(group, disposeContainer);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Группа существует по ключу
        /// </summary>
        /// <param name="key">Ключ проверяемой группы</param>
        /// <returns>Да/Нет</returns>
        public bool GroupExists(string key)
        {
            return Groups.Exists(key);
        }

        /// <summary>
        /// Visible is set outside the try, so only the collapse, expand and activate steps have
        /// their exceptions swallowed. Clearing CollapsedState marks the bar as expanded again.
        /// </summary>
        private void ActivateGroup(MonoExplorerBarGroup group)
        {
            group.Visible = true;
            try
            {
                CollapsedState = false;
                group.Expanded = true;
                group.Active = true;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Поиск и активизация группы по ключу
        /// </summary>
        /// <param name="key">Ключ группы</param>
        /// <returns>Активная группа или null</returns>
        public ClosableExplorerBarGroup ActivateGroup(string key)
        {
            // A missing key returns null before the cast. The group found must be a
            // ClosableExplorerBarGroup or the cast throws.
            if (Groups.IndexOf(key) < 0) return null;
            var group = (ClosableExplorerBarGroup) Groups[key];
            group.Visible = true;
            try
            {
                CollapsedState = false;
                group.Expanded = true;
                group.Active = true;
            }
            catch
            {
            }
            return group;
        }

        /// <summary>
        /// Удаление групп по имени
        /// </summary>
        /// <param name="name"> Имя группы</param>
        public void RemoveGroupsByName(string name)
        {
            // Same as RemoveGroupsByKey but matches header Text, so every group with that text is
            // removed and its container disposed.
            var groups = Groups.Cast<ClosableExplorerBarGroup>().Where(explorerBarGroup => explorerBarGroup.Text == name).ToArray();
            try
            {
                foreach (var explorerBarGroup in groups)
                {
                    Groups.Remove(explorerBarGroup, true);
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// Скрыть группу
        /// </summary>
        /// <param name="key">ключ скрываемой группы</param>
        public void HideGroup(string key)
        {
            Groups[key].Visible = false;
        }

        /// <summary>
        /// Показать группу
        /// </summary>
        /// <param name="key">ключь видимой группы</param>
        public void ShowGroup(string key)
        {
            Groups[key].Visible = true;
        }

        /// <summary>
        /// Renames every group with a matching Key, not just the first.
        /// </summary>
        public void RenameGroupByKey(string key, string name)
        {
            using (var enumerator = Groups.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    var current = enumerator.Current;
                    if (current.Key == key)
                    {
                        current.Text = name;
                    }
                }
            }
        }

        /// <summary>
        /// Переименование группы по ключу
        /// </summary>
        /// <param name="key">Ключ переименовываемой группы</param>
        /// <param name="name">Новое имя</param>
        public void RenameGroup(string key, string name)
        {
            var group = (ClosableExplorerBarGroup) Groups[key];
            // The null check only guards the case where the indexer returns null for the key.
            if (group != null) group.Text = name;
        }

        /// <summary>
        /// Despite the parameter name, key is compared with each group's Text, and every group with
        /// that text is renamed.
        /// </summary>
        public void RenameGroupMvp(string key, string name)
        {
            using (var enumerator = Groups.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    var current = enumerator.Current;
                    if (current.Text == key)
                        current.Text = name;
                }
            }
        }

        /// <summary>
        /// Stops after renaming the first group whose Text matches. Later groups with the same text
        /// keep their old name.
        /// </summary>
        public void RenameGroupByName(string nameOld, string nameNew)
        {
            using (var enumerator = Groups.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    var current = (ClosableExplorerBarGroup) enumerator.Current;
                    if (current.Text == nameOld)
                    {
                        current.Text = nameNew;
                        return;
                    }
                }
            }
        }

        internal void FireGroupClosed(MonoExplorerBarGroup group)
        {
            // The handler is copied to a local first, so an unsubscribe between the null check and
            // the call cannot leave a null delegate to invoke.
            GroupClosedEventHandler groupClosedDelegate = GroupClosed;
            if (groupClosedDelegate != null)
            {
                groupClosedDelegate(this, new MonoGroupEventArgs(group));
            }
        }

        /// <summary>
        /// Cleanup order: base handling, stop the header animation registered with OnAnimateImage,
        /// close any nested form in the container, dispose the container, then raise GroupClosed
        /// with the removed group.
        /// </summary>
        protected override void OnGroupRemoved(MonoGroupEventArgs e)
        {
            base.OnGroupRemoved(e);
            Image image = e.Group.Settings.AppearancesSmall.HeaderAppearance.Image;
            if (ImageAnimator.CanAnimate(image))
            {
                ImageAnimator.StopAnimate(image, OnAnimateImage);
            }
            MonoExplorerBarGroup group = e.Group;
            MonoExplorerBarContainerControl tag = group.Container;
            if (tag != null && !tag.IsDisposed)
            {
                // The nested form gets its closing suppressed and is detached from the container,
                // then closed on its own before the container is disposed.
                var nestedForm = (NestedForm)ControlUtils.FindControls(tag, c => c is NestedForm, true, true).FirstOrDefault();
                if (nestedForm != null)
                {
                    nestedForm.SuppressFormClosing = true;
                    nestedForm.Parent = null;
                    nestedForm.Close();
                }
                tag.Dispose();
            }
            FireGroupClosed(e.Group);
        }
    }

    /// <summary>
    /// ExplorerBar с одной группой закладок
    /// </summary>
    public class MainExplorerBar : KSExplorerBar
    {
        /// <summary>
        /// Key values for the standard groups of the main bar.
        /// </summary>
        public const string GROUP_CACHE = "Cache";
        public const string GROUP_TASKS = "Tasks";
        public const string GROUP_SCHEDULE = "Schedule";
        public const string GROUP_NAVIGATOR = "Navigator";
        private readonly Profile<Allabex.Core.DomainObjects.Settings.ExplorerBarSettings> m_profile = new Profile<Allabex.Core.DomainObjects.Settings.ExplorerBarSettings>();
        /// <summary>
        /// When the main form closes, every ClosableExplorerBarGroup is removed with
        /// disposeContainer false. The ToList snapshot keeps removal from changing the collection
        /// that is being iterated.
        /// </summary>
        public MainExplorerBar(string key) : base(key)
        {
            CommonUI.MainForm.FormClosed += (sender, e) =>
                                                {
                                                    MonoExplorerBarGroupsCollection groups = Groups;
                                                    if (groups != null)
                                                    {
                                                        foreach (ClosableExplorerBarGroup explorerBarGroup in groups.All.OfType<ClosableExplorerBarGroup>().ToList())
                                                        {
                                                            groups.Remove(explorerBarGroup, false);
                                                        }
                                                    }
                                                };
        }

        /// <summary>
        /// Stores only the active group's key, under "EXPLORER_0". Nothing is written when no group
        /// is active, so any earlier entry stays as it was.
        /// </summary>
        public void SaveProfile()
        {
            if (ActiveGroup != null)
                m_profile.Add(string.Format("EXPLORER_{0}", 0), new Allabex.Core.DomainObjects.Settings.ExplorerBarSettings
                                                                                          {
                                                                                              ActiveGroup = ActiveGroup.Key
                                                                                          });
        }

        /// <summary>
        /// Reads the same "EXPLORER_0" entry, reactivates the saved group and focuses the first
        /// control in its container. Any failure, such as a container with no controls, deletes the
        /// entry so the same failure is not met on the next load.
        /// </summary>
        public void LoadProfile()
        {
            var key = string.Format("EXPLORER_{0}", 0);
            try
            {
                Allabex.Core.DomainObjects.Settings.ExplorerBarSettings settings = m_profile.Get(key);
                if (settings != null)
                {
                    var group = ActivateGroup(settings.ActiveGroup);
                    if (group != null)
                        CommonUI.MainForm.ActiveControl = group.Container.Controls[0];
                }
            }
            catch (Exception)
            {
                m_profile.Remove(key);
            }
        }
    }
}
