/*
 * Extension and helper methods for trees of MonoControl: deriving a scaling factor from font
 * measurements and resizing controls by it, searching children and ancestors by predicate,
 * building tab order from on-screen position and moving focus along it, and attaching data
 * bindings and moving their current position. Scaling compares CustomSettings.Config.Font against
 * the fixed Verdana reference from StandardFont. Tab navigation first runs GetAllTabControls to
 * collect eligible descendants, which also clears TabStop on the rest. It then sorts them with
 * TabOrderComparer, top to bottom and left to right, and both BuildTabOrder and GetNextControl
 * depend on that sort. Predicates are created lazily and cached in static fields.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Security;
using System.Threading;
using Allabex.Core.Configuration;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Binding;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoControls.MonoWinTabControl;
using Allabex.Core.Utils;

namespace Allabex.Core.MonoViews.Utils
{
    public static class ControlUtils
    {
        /// <summary>
        /// Reflection handle for the non-public instance field named state on MonoControl, looked
        /// up once when the class is first used; GetState reads it as an int bit set.
        /// </summary>
        static readonly FieldInfo m_controlStateField =
            typeof(MonoControl).GetField("state", BindingFlags.NonPublic | BindingFlags.Instance);

        /// <summary>
        /// Returns font for Verdana 8.25pt - standard font for using in OEM-solutions
        /// In case if some exception will be raised - standard system font will be applied
        /// </summary>
        public static Font StandardFont
        {
            // A new Font is created on each read, so each caller gets its own instance, while the
            // fallback hands back the shared SystemFonts.DefaultFont instead.
            get
            {
                try
                {
                    return new Font("Verdana", 8.25f);
                }
                catch (Exception e)
                {
                    // The failure is logged and not rethrown, so GetScalingFactor still receives a
                    // font to measure against.
                    ErrorHelper.LogError("Ошибка при создании эталонного шрифта Verdana", e);
                    return SystemFonts.DefaultFont;
                }
            }
        }

        public static Bitmap CaptureBitmap(this MonoControl control)
        {
            return control.MakeFogedScreenShot();
        }

        public static bool GetState(this MonoControl control, int flag)
        {
            // The field value is unboxed as an int and tested against the mask; with a multi-bit
            // mask the result is true when any of its bits is set, e.g. state 0b0100 with flag
            // 0b0110 gives true.
            int status = (int) m_controlStateField.GetValue(control);
            return ((status & flag) != 0);
        }

        /// <summary>
        /// Returns the average width of one character in the configured font, in whole pixels.
        /// </summary>
        public static int GetLetterWidth()
        {
            // A throwaway label supplies a Graphics object for measuring; the using blocks dispose
            // both.
            using (MonoLabel sampleLabel = new MonoLabel())
            {
                using (Graphics graphics = sampleLabel.CreateGraphics())
                {
                    // The sample holds 38 characters, 28 letters and 10 digits, which is why the
                    // width is divided by 38.
                    var sz = graphics.MeasureString("АБВГДЕЖЗИКЛМНОПРСТУФХЦЧЩЪЭЮЯ0123456789", CustomSettings.Config.Font);
                    // Both steps truncate: a measured width of 380.7 becomes 380, and 380 / 38
                    // gives 10 by integer division.
                    return ((int) sz.Width)/38;
                }
            }
        }

        /// <summary>
        /// Measures through a temporary label for callers with no control at hand; the label is
        /// disposed once the factor is computed.
        /// </summary>
        public static SizeF GetScalingFactor()
        {
            using (MonoLabel sampleLabel = new MonoLabel())
            {
                return GetScalingFactor(sampleLabel);
            }
        }

        /// <summary>
        /// Returns how much larger the configured font draws than the Verdana reference, separately
        /// for width and height, using the same sample text for both.
        /// </summary>
        public static SizeF GetScalingFactor(this MonoControl control)
        {
            SizeF standardSize;
            SizeF controlSize;
            using (var graphics = control.CreateGraphics())
            {
                standardSize = graphics.MeasureString("Счет на оплату", StandardFont);
                controlSize = graphics.MeasureString("Счет на оплату", CustomSettings.Config.Font);
                // Only the configured font's size is multiplied by the DPI ratio against 96. At 96
                // DPI a configured width of 100 against a reference of 80 gives 1.25; at 120 DPI
                // it gives 100 × 1.25 / 80 = 1.5625.
                controlSize.Width *= (graphics.DpiX/96);
                controlSize.Height *= (graphics.DpiY/96);
            }

            float scalingFactorW = controlSize.Width/standardSize.Width;
            float scalingFactorH = controlSize.Height/standardSize.Height;
            return new SizeF(scalingFactorW, scalingFactorH);
        }

        public static void Scale2(this MonoControl control, SizeF scaleFactor)
        {
            // Size and position are both scaled, so controls scaled with the same factor keep
            // their places relative to each other.
            control.Width = ScaleX(control.Width, scaleFactor);
            control.Height = ScaleY(control.Height, scaleFactor);
            control.Left = ScaleX(control.Left, scaleFactor);
            control.Top = ScaleY(control.Top, scaleFactor);
        }

        public static int ScaleX(int x, SizeF scaleFactor)
        {
            // Math.Round rounds midpoints to the even neighbour by default: 10 × 1.25 = 12.5 gives
            // 12, while 11 × 1.25 = 13.75 gives 14.
            return (int) Math.Round(x*scaleFactor.Width);
        }

        public static int ScaleY(int y, SizeF scaleFactor)
        {
            return (int) Math.Round(y*scaleFactor.Height);
        }

        public static void ScaleControls(MonoControl panelControl)
        {
            var controls = panelControl.Controls;
            // The factor comes from a temporary label, not from panelControl, and is measured
            // again on every recursive call for a nested panel.
            SizeF scalingFactor = GetScalingFactor();
            
            foreach (MonoControl control in controls)
            {
                Scale2(control,scalingFactor );
                // Each child is scaled first, and only MonoPanel children are then descended into,
                // so the children of any other kind of container keep their sizes and positions.
                if (control is MonoPanel)
                {
                    ScaleControls(control);
                }
            }
            
        }

        /// <summary>
        /// Search all controls on the specific control with predicate satisfaiction
        /// </summary>
        /// <param name="control">Control for look in</param>
        /// <param name="findPredicate">Predicate to filter controls</param>
        /// <param name="searchAllChildren">Search both direct and inderect children</param>
        /// <param name="exceptFoundChildren">In case if child already passed predicate then it will not be searched deeper</param>
        /// <returns>Array of MonoControl</returns>
        public static MonoControl[] FindControls(
            this MonoControl control,
            Predicate<MonoControl> findPredicate,
            bool searchAllChildren,
            bool exceptFoundChildren)
        {
            if (findPredicate == null)
            {
                throw new ArgumentNullException("findPredicate", @"Параметр не может быть null");
            }
            // Matches are gathered in an untyped ArrayList and copied into a typed array; the
            // search starts from the children, so the control itself is never in the result.
            var o = FindInternal(findPredicate, searchAllChildren, exceptFoundChildren, control.Controls,
                                 new System.Collections.ArrayList());
            var res = new MonoControl[o.Count];

            o.CopyTo(res, 0);
            return res;
        }

    
        static System.Collections.ArrayList FindInternal(Predicate<MonoControl> findPredicate, bool searchAllChildren,
                                                 bool exceptFoundChildren,
                                                 MonoControl.MonoControlCollection controlsToLookIn, System.Collections.ArrayList foundControls)
        {
            // A null collection or list yields null rather than an empty list.
            if ((controlsToLookIn == null) || (foundControls == null))
            {
                return null;
            }
            try
            {
                // All matches at one level are added before any child is searched. For children A,
                // which matches, and B, a container whose child C matches, the result is A then C.
                foreach (MonoControl control in controlsToLookIn)
                {
                    if ((control != null) && findPredicate(control))
                    {
                        foundControls.Add(control);
                    }
                }
                // Without searchAllChildren only the direct children are examined.
                if (!searchAllChildren)
                {
                    return foundControls;
                }
                foreach (MonoControl control2 in controlsToLookIn)
                {
                    // With exceptFoundChildren a child that matched is not descended into, so
                    // matches nested inside a match are left out.
                    if (((control2 != null) && (control2.Controls.Count > 0)) &&
                        (!exceptFoundChildren || !foundControls.Contains(control2)))
                    {
                        foundControls = FindInternal(findPredicate, true,
                                                        exceptFoundChildren, control2.Controls, foundControls);
                    }
                }
            }
            catch (Exception exception)
            {
                // Exceptions of these listed kinds are rethrown; any other exception is swallowed,
                // and the controls found up to that point are returned.
                if ((((exception is SecurityException) ||
                      (exception is NullReferenceException)) ||
                     ((exception is StackOverflowException) ||
                      (exception is OutOfMemoryException))) ||
                    ((exception is ThreadAbortException) || (exception is ExecutionEngineException)) ||
                    ((exception is IndexOutOfRangeException) || (exception is AccessViolationException)))
                {
                    throw;
                }
            }
            return foundControls;
        }

        /// <summary>
        /// Найти форму, содержащую этот контрол
        /// </summary>
        /// <param name="control">Текущий контрол</param>
        /// <param name="findPredicate">Условие, которому должна удовлетворять форма. Если условие не задано, метод найдет первую попавшуюся родительскую форму.</param>
        /// <returns>Найденная форма или null, если формы не существует</returns>
        static public MonoForm FindForm(this MonoControl control, Predicate<MonoForm> findPredicate)
        {
            // The walk starts at the control itself, so a form passed in is its own first
            // candidate. A form that fails the predicate is passed over in favour of its
            // ancestors, and without a predicate the nearest form is returned.
            for (MonoControl p = control; p != null; p = p.Parent)
            {
                var form = p as MonoForm;

                if (form != null)
                {
                    if (findPredicate != null)
                    {
                        if (findPredicate(form))
                            return form;
                    }
                    else
                    {
                        return form;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Найти родительский контрол для данного.
        /// </summary>
        /// <param name="control">Текущий контрол</param>
        /// <param name="findPredicate">Условие, которому должен удовлетворять родитель. Если условие не задано, метод найдет первого попавшегося родителя.</param>
        /// <returns>Найденный родитель или null, если родителя не существует</returns>
        static public MonoControl FindParent(this MonoControl control, Predicate<MonoControl> findPredicate)
        {
            // As in FindForm, the walk includes the control itself, so with no predicate the
            // control is returned unchanged rather than its parent, and a control that satisfies
            // the predicate returns itself.
            for (MonoControl p = control; p != null; p = p.Parent)
            {
                if (findPredicate != null)
                {
                    if (findPredicate(p))
                        return p;
                }
                else
                {
                    return p;
                }
            }
            return null;

        }

        /// <summary>
        /// Predicate matching MDI child forms, created on first use and reused by later calls.
        /// </summary>
        static Predicate<MonoForm> m_mdiChildPredicate;

        /// <summary>
        /// Ищет mdi-child форму, содержащую контрол
        /// </summary>
        static public void ActivateMdiForm(this MonoControl control)
        {
            if (m_mdiChildPredicate == null)
                m_mdiChildPredicate = (f => f.IsMdiChild);
            var form = (FindForm(control, m_mdiChildPredicate));

            if (form != null)
            {
            }
        }

        /// <summary>
        /// Устанавливает свойству TabIndex каждого контрола номер по порядку (сверху вниз, слева направо).
        /// Нужно для правильного обхода контролов по клавише Tab
        /// </summary>
        /// <param name="control">Контрол, детей которого нужно переупорядочить</param>
        public static void BuildTabOrder(this MonoControl control)
        {
            // Controls from every nesting level go into one list and are numbered 1 to n by
            // TabOrderComparer, comparing their own Top and Left values whichever container holds
            // them.
            var comparer = new TabOrderComparer();
            var controls = new List<MonoControl>();
            control.GetAllTabControls(controls);
            controls.Sort(comparer);
            for (int i = 0; i < controls.Count; i++)
            {
                controls[i].TabIndex = (i + 1);
            }
        }

        public static void GetAllTabControls(this MonoControl control, ICollection<MonoControl> allControls)
        {
            if (control.HasChildren)
            {
                foreach (MonoControl control2 in control.Controls)
                {
                    //Для контролов,которые при установленом свойтве ReadOnly становятся недоступным к редактированию,
                    //но при этом остаются доступными для перехода с помощью клавиатуры TAB, сделаем
                    // недоступным при условии ReadOnly=true
                    var t = control2.GetType();
                    // A public instance property named readonly in any letter case, such as
                    // ReadOnly, marks an editable control; its value is cast to bool, which throws
                    // if the property has another type.
                    PropertyInfo p = t.GetProperty("readonly",
                                                   BindingFlags.Public | BindingFlags.IgnoreCase |
                                                    BindingFlags.Instance | BindingFlags.SetField);

                    if (p != null)
                    {
                        var isReadOnly = (bool) p.GetValue(control2, null);
                        // A read-only control stays in the tab order only when it is a
                        // MonoTextEditor with exactly one right-side button. A kept control is
                        // added when its TabStop is set, and its children are searched either way.
                        if (!isReadOnly || ((control2 is MonoTextEditor) && (((MonoTextEditor) control2).ButtonsRight.Count == 1))) //панель с кнопками!
                        {
                            if (control2.TabStop)
                            {
                                allControls.Add(control2);
                            }
                            GetAllTabControls(control2, allControls);    
                        }
                        else
                        {
                            // Any other read-only control is taken out of keyboard navigation, and
                            // its children are not visited.
                            control2.TabStop = false;
                        }
                        continue;
                    }

                    // Grids and check editors without such a property are kept and searched in the
                    // same way.
                    if ((control2 is MonoGridControl) ||
                        (control2 is MonoCheckEditor))
                    {
                        if (control2.TabStop)
                        {
                            allControls.Add(control2);
                        }
                        GetAllTabControls(control2, allControls);
                        continue;
                    }

                    // Every remaining child is taken out of tab navigation, and its children are
                    // not visited.
                    control2.TabStop = false;
                }
            }
        }

        /// <summary>
        /// Predicate matching tab pages, created on first use and reused by later calls.
        /// </summary>
        static Predicate<MonoControl> m_tabPagePredicate;

        /// <summary>
        /// Установка фокуса на указанный контрол.
        /// </summary>
        /// <remarks>
        /// Если контрол находится на закладке, то перед установкой фокуса эта закладка делается активной.
        /// </remarks>
        public static void SetFocus(this MonoControl control)
        {
            if (m_tabPagePredicate == null)
                m_tabPagePredicate = (p => p is MonoTabPageControl);
            // FindParent includes the control itself, so a tab page passed in counts as its own
            // page.
            MonoControl parent = control.FindParent(m_tabPagePredicate);
            // The page's tab is made active in its tab control before Focus is called; a page
            // whose parent is not a MonoTabControl is left as it is.
            if (parent is MonoTabPageControl && ((MonoTabPageControl)parent).Parent is MonoTabControl)
            {
                ((MonoTabControl) ((MonoTabPageControl) parent).Parent).ActiveTab = ((MonoTabPageControl) parent).Tab;
            }
            control.Focus();
        }

        public static MonoControl GetActiveControl(MonoControl activeControl)
        {
            // Descends through nested containers by their ActiveControl until it reaches a
            // non-container; a null ActiveControl ends the loop and null is returned.
            while (activeControl is IMonoContainerControl)
            {
                activeControl = ((IMonoContainerControl) activeControl).ActiveControl;
            }
            return activeControl;
        }

        public static MonoControl GetNextControl(MonoControl control, MonoControl activeControl, bool direction)
        {
            var nextControls = new List<MonoControl>();
            // Collecting also clears TabStop on excluded children, as in BuildTabOrder.
            control.GetAllTabControls(nextControls);
            var comparer = new TabOrderComparer();
            nextControls.Sort(comparer);
            // BinarySearch depends on the position sort above. A control that is not in the list
            // stands between its neighbours by position, and the order wraps at either end.
            int index = (nextControls.BinarySearch(activeControl, comparer));
            // With sorted controls A, B, C, an active control found at index 1 gives C forward ((1
            // + 1) % 3 = 2) and A backward ((1 - 1 + 3) % 3 = 0). An active control outside the
            // list lying between A and B gets ~1 = -2, which becomes 0 and then 1 (B) forward, or
            // 1 and then 0 (A) backward.
            if (index < 0) index = (direction ? ~index - 1 : ~index);
            // With an empty list the modulo divides by zero and throws.
            index = (direction ? index + 1 : index - 1 + nextControls.Count) % nextControls.Count;
            return nextControls[index];
        }

        /// <summary>
        /// Переместить фокус на следующий контрол.
        /// </summary>
        /// <remarks>
        /// Если контрол единственный у родителя, то фокус перемещается на контрол, следующий за родителем.
        /// Если контрол не имеет родителя, то фокус устанавливается на сам контрол
        /// </remarks>
        public static void FocusNextControl(this MonoControl control)
        {
            if (control.Parent != null)
            {
                // A sole child passes the move up to its parent, recursively, so focus leaves the
                // whole chain of single-child containers.
                if (control.Parent.Controls.Count == 1)
                {
                    FocusNextControl(control.Parent);
                    return;
                }
                control.Parent.SelectNextControl(control, true, true, true, true);
                return;
            }
            control.Focus();
        }

        /// <summary>
        /// Binds the property to the data member, at the first position.
        /// </summary>
        public static void BindData(this MonoControl control, string propertyName, object dataSource, string dataMember)
        {
            BindData(control, propertyName, dataSource, dataMember, 0);
        }

        public static void BindData(
            this MonoControl control,
            string propertyName,
            object dataSource,
            string dataMember,
            int position)
        {
            try
            {
                // The binding writes to the data source on every property change. A failure while
                // adding is swallowed, and the position change below still runs.
                control.DataBindings.Add(propertyName, dataSource, dataMember).DataSourceUpdateMode =
                    MonoDataSourceUpdateMode.OnPropertyChanged;
            }
            catch (Exception)
            {
            }
            // ChangeBindingPosition acts on the control's first binding, which is the one just
            // added only when the control had none before.
            ChangeBindingPosition(control, position);
        }

        /// <summary>
        /// Change BindingContext.Position for the controlBinding to be changed
        /// </summary>
        /// <param name="control"></param>
        /// <param name="position"></param>
        public static void ChangeBindingPosition(this MonoControl control, int position)
        {
            // Nothing happens when the control has no binding or no BindingContext.
            if (control.DataBindings.Count == 0 || control.BindingContext == null) return;

            var binding = control.DataBindings[0];
            // The binding's own manager is preferred; otherwise it is looked up in the
            // BindingContext by the binding's data source and member.
            var bindingManager = binding.BindingManagerBase ??
                                 control.BindingContext[binding.DataSource, binding.BindingMemberInfo.BindingMember];
            bindingManager.Position = position;
        }

        /// <summary>
        /// Gets current position for this control
        /// </summary>
        /// <param name="control"></param>
        public static int GetBindingPosition(this MonoControl control)
        {
            // Returns 0 when there is no binding or context, which callers cannot tell apart from
            // a real position of 0.
            if (control.DataBindings.Count == 0 || control.BindingContext == null) return 0;

            var binding = control.DataBindings[0];
            var bindingManager = binding.BindingManagerBase ??
                                 control.BindingContext[binding.DataSource, binding.BindingMemberInfo.BindingMember];
            return bindingManager.Position;
        }

        /// <summary>
        /// Orders controls by TabIndex with null first; equal TabIndex values compare as equal.
        /// </summary>
        public class TabOrderComparer2 : IComparer<MonoControl>
        {
            #region IComparer<MonoControl> Members

            public int Compare(MonoControl x, MonoControl y)
            {
                // The same reference, or two nulls, compare equal before the null checks run.
                if (x == (MonoControl) y) return 0;
                if (x == null) return -1;
                if (y == null) return 1;
                if (x.TabIndex < y.TabIndex) return -1;
                return (x.TabIndex > y.TabIndex) ? 1 : 0;
            }

            #endregion
        }

        //Сравниваем 2 контрола по положению: сначала тот, который выше,
        //при равной высоте - тот, который левее
        internal class TabOrderComparer : IComparer<MonoControl>
        {
            #region IComparer<MonoControl> Members

            /// <summary>
            /// Controls with identical Top and Left compare equal. List.Sort is not stable and may
            /// place them in either order, and BinarySearch in GetNextControl may land on either
            /// one.
            /// </summary>
            public int Compare(MonoControl x, MonoControl y)
            {
                if (x == (MonoControl) y) return 0;
                if (x == null) return -1;
                if (y == null) return 1;
                if (x.Top < y.Top) return -1;
                if (x.Top > y.Top) return 1;
                if (x.Left < y.Left) return -1;
                return (x.Left > y.Left) ? 1 : 0;
            }

            #endregion
        }
    }
}
