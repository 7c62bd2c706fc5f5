/*
 * Keeps one MonoHostContainerStyle per FrameType in a static array that every collection instance
 * shares, and creates each style from its FrameType on first access. Both the indexer and the
 * enumerator fill empty slots lazily, so enumerating creates a style for every frame type.
 */
using Allabex.Core.Views.Abstract.Frame;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Allabex.Core.MonoViews.Abstract.MonoHostContainer
{
	public class MonoHostContainerStylesCollection : IEnumerable<MonoHostContainerStyle>
	{
		#region Constants

		/// <summary>
		/// Количество стилей в коллекции - количество элементов в перечислении FrameType
		/// </summary>
		private static readonly MonoHostContainerStyle[] m_styles = new MonoHostContainerStyle[Enum.GetValues(typeof(FrameType)).Length];

		#endregion // Constants


		#region Methods

		/// <summary>
		/// Возвращает <see cref="MonoHostContainerStyle"/> по <see cref="FrameType"/> .
		/// Если <see cref="MonoHostContainerStyle"/> еще не создавался, он будет создан 
		/// с дефолтным набором значений, соответствующим <see cref="FrameType"/> .
		/// </summary>
		/// <param name="frameType"><see cref="FrameType"/></param>
		public MonoHostContainerStyle this[FrameType frameType]
		{
			get { return m_styles[Convert.ToInt32(frameType)] ?? (m_styles[Convert.ToInt32(frameType)] = new MonoHostContainerStyle(frameType)); }
			// Storing null empties the slot, and the next read builds a fresh default style.
			set { m_styles[Convert.ToInt32(frameType)] = value; }
		}

		#endregion // Methods
		
		
		#region IEnumerable implementation
		
		public IEnumerator<MonoHostContainerStyle> GetEnumerator()
		{
			return new WinHostContainerStylesEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		#endregion // IEnumerable
		
		#region Enumerator
		
		protected class WinHostContainerStylesEnumerator : IEnumerator<MonoHostContainerStyle>
		{
			#region IEnumerator implementation
			
			public WinHostContainerStylesEnumerator() : base()
			{
				Reset();
			}
			
			public MonoHostContainerStyle Current
			{
				get { return m_styles[m_currentIndex] ?? (m_styles[m_currentIndex] = new MonoHostContainerStyle((FrameType)Enum.ToObject(typeof(FrameType), m_currentIndex))); }
			}

			object IEnumerator.Current
			{
				get { return this.Current; }
			}

			public void Dispose()
			{}

			public bool MoveNext()
			{
				// The index starts at -1 and is pre-incremented, so with three frame types
				// MoveNext returns true for 0, 1 and 2 and false at 3.
				return (++m_currentIndex) < m_styles.Length;
			}

			public void Reset()
			{
				m_currentIndex = -1;
			}

			#endregion // IEnumerator

			private int m_currentIndex;
		}
		
		#endregion // Enumerator
	}
}
