/*
 * Changes private fields of the settings object that a MonoMdiTab holds, using reflection, for
 * border style, minimum size, maximum size and auto-scroll minimum size. The settings object is
 * read from the tab's non-public "formSettings" field. Its field descriptors are looked up by name
 * on a type loaded from the tab's assembly and cached. After the minimum size or auto-scroll
 * minimum size changes, CorrectAutoScrollMinSize recomputes the child form's AutoScrollMinSize
 * from both stored sizes. A null tab or a missing settings object makes every setter do nothing.
 */
using System;
using System.Drawing;
using System.Reflection;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Mdi;
using Allabex.Core.Reflection;

namespace Allabex.Core.MonoViews.Utils
{
    public static class MdiChildSettings
    {
        private const BindingFlags BINDING_FLAGS = BindingFlags.NonPublic | BindingFlags.Instance;
        /// <summary>
        /// Built once when the class is first used. It reads the tab's non-public "formSettings"
        /// field as an object.
        /// </summary>
        private static readonly Func<MonoMdiTab,object> FormSettingsGetter = typeof(MonoMdiTab).GetField("formSettings", BINDING_FLAGS).AsGetter<MonoMdiTab, object>();
        private static readonly Type MdiChildSettingsType = Assembly.GetAssembly(typeof (MonoMdiTab))
            .GetType("Infragistics.Win.UltraWinTabbedMdi.MdiChildSettings");
        /// <summary>
        /// Maps field names to FieldInfo so each field is looked up by reflection only once. The
        /// wrapper is synchronized.
        /// </summary>
        private static readonly System.Collections.Hashtable FieldsInfo = System.Collections.Hashtable.Synchronized(new System.Collections.Hashtable());

        public static void SetFormBorderStyle(this MonoMdiTab mdiTab, MonoFormBorderStyle formBorderStyle)
        {
            SetMdiChildSettings(mdiTab, "formBorderStyle", formBorderStyle);            
        }

        public static void SetMinimumSize(this MonoMdiTab mdiTab, Size minimumSize)
        {
            SetMdiChildSettings(mdiTab, "minimumSize", minimumSize);
            // The stored minimum changed, so the form's AutoScrollMinSize is recomputed from it.
            CorrectAutoScrollMinSize(mdiTab);
        }

        public static void SetMaximumSize(this MonoMdiTab mdiTab, Size maximumSize)
        {
            SetMdiChildSettings(mdiTab, "maximumSize", maximumSize);
        }

        public static void SetAutoScrollMinSize(this MonoMdiTab mdiTab, Size autoScrollMinSize)
        {
            SetMdiChildSettings(mdiTab, "autoScrollMinSize", autoScrollMinSize);
            CorrectAutoScrollMinSize(mdiTab);
        }

        private static void SetMdiChildSettings(MonoMdiTab mdiTab, string fieldName, object value)
        {
            if (mdiTab == null || string.IsNullOrEmpty(fieldName))
                return;
            object mdiChildSettings = FormSettingsGetter(mdiTab);
            if (mdiChildSettings == null)
                return;
            FieldInfo fieldInfo = GetFieldInfo(fieldName);
            fieldInfo.SetValue(mdiChildSettings, value);
        }

        private static void CorrectAutoScrollMinSize(MonoMdiTab mdiTab)
        {
            if (mdiTab == null)
                return;
            object mdiChildSettings = FormSettingsGetter(mdiTab);
            if (mdiChildSettings == null)
                return;
            // The settings object keeps its child form in a non-public "form" field. Without a
            // form there is nothing to adjust.
            MonoForm mdiChild = (MonoForm)GetFieldInfo("form").GetValue(mdiChildSettings);
            if (mdiChild == null)
                return;

            Size autoScrollMinSize = (Size)GetFieldInfo("autoScrollMinSize").GetValue(mdiChildSettings);
            Size minimumSize = (Size)GetFieldInfo("minimumSize").GetValue(mdiChildSettings);

            minimumSize.Width -= mdiChild.Width - mdiChild.Size.Width;
            minimumSize.Height -= mdiChild.Height - mdiChild.Size.Height;
            // Negative sizes are clamped to zero.
            minimumSize.Width = Math.Max(0, minimumSize.Width);
            minimumSize.Height = Math.Max(0, minimumSize.Height);
            // A zero minimum in both directions leaves AutoScrollMinSize untouched. With a minimum
            // of 400x300 and an auto-scroll size of 500x200 the result is 400x200. With an empty
            // auto-scroll size the result is 400x300.
            if (minimumSize.Height > 0 || minimumSize.Width > 0)
            {
                Size autoScrollMinSizeNew = !autoScrollMinSize.IsEmpty 
                    ? new Size(Math.Min(minimumSize.Width, autoScrollMinSize.Width),
                    Math.Min(minimumSize.Height, autoScrollMinSize.Height))
                    : minimumSize;
                mdiChild.AutoScrollMinSize = autoScrollMinSizeNew;
            }
        }

        static FieldInfo GetFieldInfo(string fieldName)
        {
            if (!FieldsInfo.ContainsKey(fieldName))
            {
                // Looks up non-public instance fields on the settings type. Whatever the lookup
                // returns is cached under the name.
                FieldInfo fieldInfo = MdiChildSettingsType.GetField(fieldName, BindingFlags.Instance | BindingFlags.NonPublic);
                FieldsInfo.Add(fieldName, fieldInfo);
            }
            return (FieldInfo)FieldsInfo[fieldName];
        }

    }
}
