// Stands in for ICSharpCode.TextEditor.Document.HighlightingManager, SyntaxMode and ISyntaxModeFileProvider
// (SharpDevelop's text editor, not served by the package registry): the syntax modes come from providers (an
// index of modes, each with its XSHD file); FindHighlighter reads the mode's file into keyword, span (comment,
// string) rules.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;

namespace ICSharpCode.TextEditor.Document
{
    public interface ISyntaxModeFileProvider
    {
        ICollection<SyntaxMode> SyntaxModes { get; }

        XmlTextReader GetSyntaxModeFile(SyntaxMode syntaxMode);

        void UpdateSyntaxModeList();
    }

    public class SyntaxMode
    {
        public SyntaxMode(string fileName, string name, string[] extensions)
        {
            FileName = fileName;
            Name = name;
            Extensions = extensions;
        }

        public string FileName { get; set; }

        public string Name { get; set; }

        public string[] Extensions { get; set; }

        /// <summary>Reads a SyntaxModes.xml index: &lt;Mode file="..." name="..." extensions=".a;.b"/&gt;.</summary>
        public static List<SyntaxMode> GetSyntaxModes(Stream xmlSyntaxModeStream)
        {
            var modes = new List<SyntaxMode>();
            using (var reader = new XmlTextReader(xmlSyntaxModeStream))
            {
                while (reader.Read())
                {
                    if (reader.NodeType != XmlNodeType.Element || reader.Name != "Mode")
                        continue;
                    var extensions = reader.GetAttribute("extensions");
                    modes.Add(new SyntaxMode(reader.GetAttribute("file"), reader.GetAttribute("name"),
                        string.IsNullOrEmpty(extensions) ? new string[0] : extensions.Split(';', '|')));
                }
            }
            return modes;
        }
    }

    public class HighlightingManager
    {
        private static readonly HighlightingManager s_manager = new HighlightingManager();
        private readonly List<ISyntaxModeFileProvider> m_providers = new List<ISyntaxModeFileProvider>();
        private readonly Dictionary<string, IHighlightingStrategy> m_strategies = new Dictionary<string, IHighlightingStrategy>(StringComparer.OrdinalIgnoreCase);

        public static HighlightingManager Manager { get { return s_manager; } }

        public void AddSyntaxModeFileProvider(ISyntaxModeFileProvider syntaxModeFileProvider)
        {
            lock (m_providers)
                m_providers.Add(syntaxModeFileProvider);
        }

        /// <summary>The highlighter of the mode of that name; null when no provider has it.</summary>
        public IHighlightingStrategy FindHighlighter(string name)
        {
            lock (m_providers)
            {
                IHighlightingStrategy strategy;
                if (m_strategies.TryGetValue(name, out strategy))
                    return strategy;
                foreach (var provider in m_providers)
                {
                    foreach (var mode in provider.SyntaxModes)
                    {
                        if (!string.Equals(mode.Name, name, StringComparison.OrdinalIgnoreCase))
                            continue;
                        using (var reader = provider.GetSyntaxModeFile(mode))
                            strategy = Load(mode, reader);
                        m_strategies[name] = strategy;
                        return strategy;
                    }
                }
                // An unknown name gives null in this stub, unlike the real HighlightingManager,
                // which falls back to its default highlighting.
                return null;
            }
        }

        private static IHighlightingStrategy Load(SyntaxMode mode, XmlTextReader reader)
        {
            var strategy = new DefaultHighlightingStrategy(mode.Name, mode.Extensions);
            var document = new XmlDocument();
            document.Load(reader);
            var ignoreCase = false;
            // Only the first RuleSet's ignorecase is read, and the KeyWords and Spans of every
            // rule set, nested ones included, are applied to the whole text. The real strategy
            // switches to a span's own rule set inside that span.
            var ruleSet = document.SelectSingleNode("//RuleSet") as XmlElement;
            if (ruleSet != null)
                ignoreCase = string.Equals(ruleSet.GetAttribute("ignorecase"), "true", StringComparison.OrdinalIgnoreCase);
            var options = RegexOptions.Compiled | (ignoreCase ? RegexOptions.IgnoreCase : RegexOptions.None);
            foreach (XmlElement keyWords in document.SelectNodes("//KeyWords"))
            {
                var words = new List<string>();
                foreach (XmlElement key in keyWords.SelectNodes("Key"))
                    words.Add(Regex.Escape(key.GetAttribute("word")));
                if (words.Count > 0)
                    strategy.Rules.Add(new HighlightingRule(new Regex(@"\b(?:" + string.Join("|", words.ToArray()) + @")\b", options), ColorOf(keyWords)));
            }
            foreach (XmlElement span in document.SelectNodes("//Span"))
            {
                var begin = span.SelectSingleNode("Begin");
                if (begin == null)
                    continue;
                var end = span.SelectSingleNode("End");
                var stopAtEol = string.Equals(span.GetAttribute("stopateol"), "true", StringComparison.OrdinalIgnoreCase);
                // The escapecharacter attribute and the bold and italic attributes are not read,
                // so a string span ends at the first end mark even after an escape character. The
                // real highlighter honours escapes and font styles.
                var pattern = Regex.Escape(begin.InnerText) + (stopAtEol || end == null ? @"[^\r\n]*" : @"[\s\S]*?(?:" + Regex.Escape(end.InnerText) + "|$)");
                strategy.Rules.Add(new HighlightingRule(new Regex(pattern, RegexOptions.Compiled), ColorOf(span)));
            }
            return strategy;
        }

        private static Color ColorOf(XmlElement element)
        {
            var name = element.GetAttribute("color");
            if (string.IsNullOrEmpty(name))
                return SystemColors.WindowText;
            try
            {
                return ColorTranslator.FromHtml(name);
            }
            catch (Exception)
            {
                return Color.FromName(name);
            }
        }
    }
}
