/*
 * Internal layout contract for an element that has bounds, a display rectangle, a container and
 * child elements. It reports a preferred size for a proposed size, runs layout for an affected
 * element and property, and takes new bounds together with a mask of the parts that are specified.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace Allabex.Core.MonoControls
{
    internal interface IMonoArrangedElement : IComponent, IDisposable
    {
        Rectangle Bounds { get; }
        MonoArrangedElementCollection Children { get; }
        IMonoArrangedElement Container { get; }
        Rectangle DisplayRectangle { get; }
        bool ParticipatesInLayout { get; }
        Allabex.Core.MonoControls.Binding.MonoPropertyStore Properties { get; }

        Size GetPreferredSize(Size proposedSize);
        void PerformLayout(IMonoArrangedElement affectedElement, string propertyName);
        void SetBounds(Rectangle bounds, MonoBoundsSpecified specified);
    }
}
