using System.Collections.Generic;

namespace TreeNavigation
{
    /// <summary>
    /// A node of the main menu tree as the web client draws it.
    /// </summary>
    public class WebAccessNode
    {
        public string id;
        public string text;
        public bool leaf;
        public bool expanded;
        public string iconCls;
        public string objCode;
        public List<WebAccessNode> children;
    }
}
