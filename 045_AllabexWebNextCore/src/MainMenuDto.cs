/*
 * Carries the main menu navigation tree with a not-modified flag and a modification time.
 */
using System;
using System.Collections.Generic;
using TreeNavigation;

namespace Allabex.WebNext.Core
{
    public class MainMenuDto
    {
        public List<Allabex.WebNext.Core.TreeNavigation.WebAccessNode> Tree;
        public bool IsNotModified;
        public DateTime ModificationTime;
    }
}
