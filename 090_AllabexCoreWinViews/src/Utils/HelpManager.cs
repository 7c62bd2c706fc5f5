using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Allabex.Core.Logging;

namespace Allabex.Core.WinViews.Utils
{
    /// <summary>
    /// Context help of the windows: each window is given its topic (a page, a topic id or the
    /// contents) in the application's help file, and ShowHelp opens it there.
    /// </summary>
    public static class HelpManager
    {
        private static string s_helpFile;
        private static readonly Dictionary<Control, KeyValuePair<HelpNavigator, string>> s_topics = new Dictionary<Control, KeyValuePair<HelpNavigator, string>>();

        /// <summary>
        /// The help file; by default the "Help" file (.chm) beside the program named after it.
        /// </summary>
        public static string HelpFile
        {
            get { return s_helpFile ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Path.GetFileNameWithoutExtension(AppDomain.CurrentDomain.FriendlyName) + ".chm"); }
            set { s_helpFile = value; }
        }

        public static void SetShowHelpTopic(Control control, string helpTopic)
        {
            SetShowHelp(control, helpTopic, HelpNavigator.Topic);
        }

        public static void SetShowHelpId(Control control, string helpTopicId)
        {
            SetShowHelp(control, helpTopicId, HelpNavigator.TopicId);
        }

        public static void SetShowHelpContents(Control control, string helpContents)
        {
            SetShowHelp(control, helpContents, HelpNavigator.TableOfContents);
        }

        /// <summary>
        /// Opens the help of the control (or of the nearest parent that has some); false when there is
        /// no topic or no help file.
        /// </summary>
        public static bool ShowHelp(Control control)
        {
            var owner = control;
            while (owner != null && !s_topics.ContainsKey(owner))
                owner = owner.Parent;
            if (owner == null)
                return false;
            var file = HelpFile;
            if (!File.Exists(file))
            {
                Loggers.Main.Warn(string.Format("Файл справки {0} не найден", file));
                return false;
            }
            var topic = s_topics[owner];
            Help.ShowHelp(owner, file, topic.Key, topic.Value);
            return true;
        }

        private static void SetShowHelp(Control control, string topic, HelpNavigator navigator)
        {
            if (control == null)
                throw new ArgumentException("Не указан элемент управления для привязки контекстной справки!", "control");
            if (string.IsNullOrEmpty(topic))
                throw new ArgumentException("Не указан раздел справки!", "topic");
            if (!s_topics.ContainsKey(control))
                control.Disposed += (s, e) => s_topics.Remove(control);
            s_topics[control] = new KeyValuePair<HelpNavigator, string>(navigator, topic);
        }
    }
}
