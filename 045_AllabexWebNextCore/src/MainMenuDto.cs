using System;
using System.Collections.Generic;
using TreeNavigation;

namespace Allabex.WebNext.Core
{
    public class MainMenuDto
    {
        public List<WebAccessNode> Tree;
        public bool IsNotModified;
        public DateTime ModificationTime;
    }
}
