// Stands in for Infragistics.Win.UIElement, UIElementsCollection and IUIElementCreationFilter (Infragistics
// WinForms, commercial, not available here): the elements a control is drawn from. A control asks its creation
// filter to add elements of its own to an element; the added elements are drawn over the control, and a grid's
// elements tell the row and cell under a point.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Infragistics.Win
{
    public class UIElement
    {
        private readonly List<UIElement> m_children = new List<UIElement>();
        private readonly Func<Type, object> m_context;

        public UIElement(UIElement parent)
            : this(parent, null)
        {
        }

        public UIElement(UIElement parent, Func<Type, object> context)
        {
            Parent = parent;
            m_context = context;
        }

        public UIElement Parent { get; private set; }

        public Rectangle Rect { get; set; }

        public List<UIElement> ChildElements { get { return m_children; } }

        /// <summary>The object of the given type this element shows (a grid row or cell), or null.</summary>
        public object GetContext(Type type)
        {
            var context = m_context == null ? null : m_context(type);
            if (context == null && Parent != null)
                return Parent.GetContext(type);
            return context;
        }

        public object GetContext()
        {
            return m_context == null ? null : m_context(null);
        }

        /// <summary>The item a click on the element selects (a grid row), or null.</summary>
        public object SelectableItem
        {
            get { return m_context == null ? null : m_context(null); }
        }

        /// <summary>The deepest element at the point (this one when no child is there).</summary>
        public virtual UIElement ElementFromPoint(Point point)
        {
            foreach (var child in m_children)
                if (child.Rect.Contains(point))
                    return child.ElementFromPoint(point);
            return Rect.Contains(point) ? this : null;
        }

        /// <summary>Draws the element and its children.</summary>
        public virtual void Draw(Graphics graphics)
        {
            foreach (var child in m_children)
                child.Draw(graphics);
        }
    }

    public interface IUIElementCreationFilter
    {
        void AfterCreateChildElements(UIElement parent);

        bool BeforeCreateChildElements(UIElement parent);
    }
}
