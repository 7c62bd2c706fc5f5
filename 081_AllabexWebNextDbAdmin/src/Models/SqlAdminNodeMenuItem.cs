/*
 * Menu entry for a tree node, with a name, a plugin, a style, nested children, an optional checked
 * state, a disabled flag and an optional code.
 */
#nullable enable
namespace Allabex.WebNext.DbAdmin.Models
{
    using Allabex.Core.DomainObjects.Nodes;
    public class SqlAdminNodeMenuItem
    {
        public string Name = string.Empty;

        public string PluginName = string.Empty;

        public UINodeStyle NodeStyle;

        public SqlAdminNodeMenuItem[] Children;

        public bool? Checked;

        public bool Disabled;

        public string? Code;
    }
}
