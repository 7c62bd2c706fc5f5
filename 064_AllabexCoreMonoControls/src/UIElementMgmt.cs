using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.AppStyling;

using Rectangle = System.Drawing.Rectangle;

namespace Allabex.Core.MonoControls
{
    /// <summary>
    /// Event data carrying the element the event concerns. It is never null.
    /// </summary>
    public class MonoUIElementEventArgs : EventArgs
    {
        private MonoUIElement el;

        public MonoUIElement Element
        {
            get { return this.el; }
            private set { this.el = value; }
        }

        /// <summary>
        /// Constructs the event args with the specified element.
        /// </summary>
        /// <param name="element">The element with the event.</param>
        public MonoUIElementEventArgs( MonoUIElement element)
        {
            if (element == null)
                throw new ArgumentNullException();

            this.Element = element;
        }
    }

    
    /// <summary>
    /// ArrayList restricted to MonoUIElement through the overridden Add and Insert. It also exposes
    /// a typed enumerator for foreach.
    /// </summary>
    public class MonoUIElementsCollection : ArrayList, IEnumerable<MonoUIElement>
    {
        /// <summary>
        /// A UIElement.
        /// </summary>
        /// <param name="index">An integer specifying the element index.</param>
        /// <returns>UIElement at the specified index.</returns>
        public new MonoUIElement this[int index]
        {
            get
            {
                // The cast throws InvalidCastException if a non-element got into the list.
                return (MonoUIElement)base[index];
            }

            set 
            {
                base[index] = value;
            }
        }

        /// <summary>
        /// Constructor that accepts the initial capacity of the elements collection.
        /// </summary>
        /// <param name="initialCapacity">The initial size of the collection.</param>
        public MonoUIElementsCollection( int initialCapacity ) : base( initialCapacity )
        {
        }

        /// <summary>
        /// Adds an element to the end of the element collection.
        /// </summary>
        /// <param name="element">The element to be added to the end of the collection.</param>
        /// <returns>An int representing the index of the inserted element.</returns>
        public int Add(MonoUIElement element)
        {
            return base.Add(element);
        }

        /// <summary>
        /// Adds an element to the end of the element collection.
        /// </summary>
        /// <param name="value">The element to be added to the end of the collection.</param>
        /// <returns>An int representing the index of the inserted element.</returns>
        public override int Add (object value)
        {
            // The as cast yields null for both null and non-element values, so both are rejected.
            MonoUIElement el = value as MonoUIElement;
            if (el == null)
                throw new ArgumentException("LER_ArgumentException_133");

            
            // Rejects an element that owns this very collection as its children, which would make
            // the element its own child.
            if (el.HasChildElementsCollection && this == el.ChildElements)
                throw new ArgumentException("LE_ArgumentException_19");

            return base.Add (value);
        }

        /// <summary>
        /// Inserts an element into the element collection at the specified index.
        /// </summary>
        /// <param name="index">The index at which to insert the element.</param>
        /// <param name="element">The element to insert.</param>
        new public void Insert(int index, MonoUIElement element)
        {
            base.Insert(index, element);
        }

        /// <summary>
        /// Inserts an element into the element collection at the specified index.
        /// </summary>
        /// <param name="index">The index at which to insert the element.</param>
        /// <param name="value">The element to insert.</param>
        public override void Insert(int index, object value)
        {
            // The is test is false for null, so null cannot be inserted either.
            if ( !(value is MonoUIElement) )
                throw new ArgumentException("LE_ArgumentException_20");

            base.Insert(index, value);
        }

        /// <summary>
        /// Copies the contents of the elements collection to an array.
        /// </summary>
        /// <param name="elementArray">An element array to hold the copied elements.</param>
        /// <param name="arrayIndex">An integer for the index where the contents of this collection should be copied into the array.</param>
        public void CopyTo(MonoUIElement[] elementArray, int arrayIndex)
        {
            base.CopyTo(elementArray, arrayIndex);
        }

        /// <summary>
        /// Removes the specified element from the element collection.
        /// </summary>
        /// <param name="element">The element to be removed from the element collection.</param>
        new public void Remove(MonoUIElement element)
        {
            base.Remove(element);
        }

        /// <summary>
        /// Gets the index of the specified element within the element collection.
        /// </summary>
        /// <param name="element">The element to get the index for.</param>
        /// <returns>An integer for the index of that element.</returns>
        public int IndexOf(MonoUIElement element)
        {
            return base.IndexOf(element);
        }

        /// <summary>
        /// Determines whether or not the specified element is found in the element collection.
        /// </summary>
        /// <param name="element">The element to search for.</param>
        /// <returns>A bool for whether or not the specified element is in the element collection.</returns>
        public bool Contains(MonoUIElement element)
        {
            return base.Contains(element);
        }

        /// <summary>
        /// Disposes the elements contained in this collection.
        /// </summary>
        public void DisposeElements()
        {
            // Count is read once, so elements Dispose adds to this list are not visited. Null
            // slots are skipped. Clear runs afterward so no disposed element stays reachable.
            for (int i = 0, count = this.Count; i < count; ++i)
            {
                MonoUIElement element = this[i];
                if (element != null)
                    element.Dispose();
            }

            this.Clear();
        }

        /// <summary>
        /// Returns a type-safe GetEnumerator that wraps GetEnumerator.
        /// </summary>
        /// <returns></returns>
        new public UIElementEnumerator GetEnumerator()
        {
            return new UIElementEnumerator(this);
        }

        IEnumerator<MonoUIElement> IEnumerable<MonoUIElement>.GetEnumerator()
        {
            // foreach here binds to the typed UIElementEnumerator returned by the new
            // GetEnumerator.
            foreach (MonoUIElement element in this)
                yield return element;
        }

        /// <summary>
        /// Defines a wrapper for UIElementsCollection's GetEnumerator that's strongly typed.
        /// </summary>
        public class UIElementEnumerator : IEnumerator
        {
            private MonoUIElementsCollection elements;
            /// <summary>
            /// -1 is before the first item. Reading Current there throws from the indexer.
            /// </summary>
            private int position = -1;

            internal UIElementEnumerator(MonoUIElementsCollection elements)
            {
                this.elements = elements;
            }

            /// <summary>
            /// Moves the enumerator position to the next item in the collection.
            /// </summary>
            /// <returns>True if there is another item. False if no more items.</returns>
            public bool MoveNext()
            {
                // Once the last index is reached, later calls keep returning false without moving.
                // There is no version check, so changing the list mid-enumeration is not detected.
                if (this.position >= elements.Count - 1)
                    return false;

                position++;
                return true;
            }

            object IEnumerator.Current
            {
                get { return this.elements[position]; }
            }

            /// <summary>
            /// Gets the enumerator for the elements collection.
            /// </summary>
            public MonoUIElement Current
            {
                get { return this.elements[this.position]; }
            }

            /// <summary>
            /// Resets the enumerator position back to invalid.
            /// </summary>
            public void Reset()
            {
                this.position = -1;
            }
        }
    }
}
