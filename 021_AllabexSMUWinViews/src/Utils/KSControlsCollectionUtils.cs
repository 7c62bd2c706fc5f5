/*
 * Searches a KSControlsCollection tree for controls that match a predicate. FindKSControls walks
 * each top-level control through SelectManyControls and collects the matches into a list.
 * FindKSControl returns the first match in that depth-first order, or null when nothing matches.
 */
using Allabex.Meta.Views.Controls;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Allabex.SMU.WinViews.Utils
{
    public static class KSControlsCollectionUtils
    {
        public static IKSControl FindKSControl(this KSControlsCollection collection, Predicate<IKSControl> predicate)
        {
            return collection.FindKSControls(predicate).FirstOrDefault();
        }

        public static IEnumerable<IKSControl> FindKSControls(this KSControlsCollection collection, Predicate<IKSControl> predicate)
        {
            return collection.Values.Cast<IKSControl>().SelectMany(control => control.SelectManyControls(predicate)).ToList();
        }

        /// <summary>
        /// A matching control is returned on its own and its children are not searched. A control
        /// that does not match recurses into its KSControls, and one without children gives an
        /// empty list.
        /// </summary>
        private static IEnumerable<IKSControl> SelectManyControls(this IKSControl control, Predicate<IKSControl> predicate)
        {
            if (predicate.Invoke(control))
            {
                return new List<IKSControl> { control };
            }
            if (control.KSControls != null)
            {
                return control.KSControls.Values.Cast<IKSControl>().SelectMany(ksControl => ksControl.SelectManyControls(predicate));
            }
            return new List<IKSControl>();
        }
    }
}
