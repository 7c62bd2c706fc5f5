/*
 * Binds controls to topics in one help file and opens that file on request. Initialize stores the
 * file path. SetShowHelp, and the wrappers that pick a navigator, keep one provider per control in
 * a static dictionary. Each provider carries the control's keyword and navigator. SetShowHelp also
 * hooks the control's Disposed event, so the entry is dropped and its provider disposed when the
 * control goes away. ShowHelp finds the control's provider and opens that provider's help file as
 * a document. If Initialize has not set a non-empty path, SetShowHelp only logs a warning and
 * registers nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Allabex.Core.Logging;
using Allabex.Core.Utils;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoViews.Controls;

namespace Allabex.Core.MonoViews.Utils
{
    public static class HelpManager
    {
        /// <summary>
        /// New providers copy this path into HelpNamespace. A provider made before a later
        /// Initialize call keeps the path it was created with.
        /// </summary>
        static string m_helpFile;
        /// <summary>
        /// Keyed by control. A control gets an entry in SetShowHelp, and control_Disposed removes
        /// it.
        /// </summary>
        private static readonly Dictionary<MonoControl, HelpProvider> m_helpProviders = new Dictionary<MonoControl, HelpProvider>();

        public static void Initialize(string helpFile)
        {
            // The path is stored even when the file is missing, and only a warning is logged.
            // Later calls still use this path.
            m_helpFile = helpFile;
            if (!File.Exists(helpFile))
            {
                Loggers.Main.WarnFormat("Указанный файл справки {0} не существует!", helpFile);
            }
        }

        public static void SetShowHelpId(this MonoControl control, string helpTopicId)
        {
            SetShowHelp(control, helpTopicId, HelpNavigator.TopicId);
        }

        public static void SetShowHelpTopic(this MonoControl control, string helpTopic)
        {
            SetShowHelp(control, helpTopic, HelpNavigator.Topic);
        }
        
        public static void SetShowHelpContents(MonoControl control, string helpContents)
        {
            SetShowHelp(control, helpContents, HelpNavigator.TableOfContents);
        }

        public static void SetShowHelp(MonoControl control, string topic, HelpNavigator helpNavigator)
        {
            // This check comes before argument validation. Without a help file, even a null
            // control or topic returns quietly instead of throwing.
            if (string.IsNullOrEmpty(m_helpFile))
            {
                Loggers.Main.Warn("Не инициализирован файл справки!");
                return;
            }
            if (control == null)
            {
                throw new ArgumentException("Не указан элемент управления для привязки контекстной справки!", "control");
            }
            if (string.IsNullOrEmpty(topic))
            {
                throw new ArgumentException("Не указан раздел справки!", "topic");
            }
            // An existing provider is reused, so calling again for the same control replaces its
            // keyword and navigator instead of adding a second provider.
            HelpProvider helpProvider = m_helpProviders.ContainsKey(control) ? m_helpProviders[control] : new HelpProvider { HelpNamespace = m_helpFile };
            helpProvider.SetHelpKeyword(control, topic);
            helpProvider.SetHelpNavigator(control, helpNavigator);
            helpProvider.SetShowHelp(control, false);
            m_helpProviders[control] = helpProvider;
            // Removing the handler before adding it keeps exactly one Disposed handler, however
            // often SetShowHelp runs for the control.
            control.Disposed -= control_Disposed;
            control.Disposed += control_Disposed;
        }

        /// <summary>
        /// Returns false for a control with no help set or with an empty help file path; otherwise
        /// opens the help file with the program the system gives it and returns true.
        /// </summary>
        public static bool ShowHelp(this MonoControl parent)
        {
            if (!m_helpProviders.ContainsKey(parent))
                return false;
            HelpProvider helpProvider = m_helpProviders[parent];
            if (string.IsNullOrEmpty(helpProvider.HelpNamespace))
            {
                Loggers.Main.Warn("Не инициализирован файл справки!");
                return false;
            }
            // The whole help file is opened by its path. The keyword and navigator stored for the
            // control are not passed on here.
            Win32.ShowDocument(helpProvider.HelpNamespace);
            return true;
        }

        static void control_Disposed(object sender, EventArgs e)
        {
            // The handler detaches itself, then disposes and forgets the provider, so the
            // dictionary does not keep disposed controls alive.
            MonoControl control = (MonoControl)sender;
            control.Disposed -= control_Disposed;
            if (m_helpProviders.ContainsKey(control))
            {
                m_helpProviders[control].Dispose();
                m_helpProviders.Remove(control);
            }
        }

        static void control_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            if (ShowHelp((MonoControl) sender))
            {
                hlpevent.Handled = true;
            }
        }
    }
}
