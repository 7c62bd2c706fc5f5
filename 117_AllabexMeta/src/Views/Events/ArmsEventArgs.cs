using System;
using System.Collections.Generic;

namespace Allabex.Meta.Views.Events
{
    /// <summary>
    /// An action on ARMs (workplace profiles): the links of the ARMs it takes, or the ARM set for the
    /// users (its link; -1: none).
    /// </summary>
    public class ArmsEventArgs : EventArgs
    {
        public ArmsEventArgs()
        {
        }

        public ArmsEventArgs(int armLink)
        {
            ArmLink = armLink;
        }

        public int ArmLink { get; private set; }

        public List<int> Links { get; set; }
    }
}
