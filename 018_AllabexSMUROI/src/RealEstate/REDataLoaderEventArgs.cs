/*
 * Event data that carries a load state and a float progress value, both set in the constructor and
 * read-only afterwards.
 */
using System;

namespace Allabex.SMU.ROI.RealEstate
{
    public class REDataLoaderEventArgs : EventArgs
    {
        public RELoadState State { get; private set; }
        public float Percent { get; private set; }

        public REDataLoaderEventArgs(RELoadState state, float percent)
        {
            State = state;
            Percent = percent;
        }
    }
}
