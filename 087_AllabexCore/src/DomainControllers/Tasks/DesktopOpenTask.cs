using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Allabex.Core.DomainObjects.Desktop;
using Allabex.Core.Tasks;

namespace Allabex.Core.DomainControllers.Tasks
{
    /// <summary>
    /// Puts documents on the user's open desktop: an open desktop registers how it takes documents
    /// into a folder; with none or more than one open, there is no desktop to take them.
    /// </summary>
    public class DesktopOpenTask
    {
        private readonly List<Func<object, string, List<DesktopGroupNode>, Task>> m_desktops = new List<Func<object, string, List<DesktopGroupNode>, Task>>();

        public void RegisterDesktop(Func<object, string, List<DesktopGroupNode>, Task> addNodes)
        {
            lock (m_desktops)
                m_desktops.Add(addNodes);
        }

        public void UnregisterDesktop(Func<object, string, List<DesktopGroupNode>, Task> addNodes)
        {
            lock (m_desktops)
                m_desktops.Remove(addNodes);
        }

        /// <summary>
        /// Puts <paramref name="nodes"/> into the folder <paramref name="folderName"/> of the open desktop.
        /// </summary>
        public Task GetDocNameAsync(object parent, string folderName, List<DesktopGroupNode> nodes)
        {
            Func<object, string, List<DesktopGroupNode>, Task> desktop;
            lock (m_desktops)
            {
                if (m_desktops.Count != 1)
                    throw new TaskNotFoundException("Desktop: " + m_desktops.Count + " open");
                desktop = m_desktops[0];
            }
            return desktop(parent, folderName, nodes);
        }
    }
}
