/*
 * Paint arguments that carry either a caller-supplied Graphics or a device-context handle from
 * which a Graphics is created on first access. Only that created Graphics is owned and disposed
 * here.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Allabex.Core.MonoControls
{
	public class PaintEventArgs : EventArgs, IDisposable
	{
		private readonly Rectangle m_clipRect;

		private readonly IntPtr m_dc = IntPtr.Zero;

		private Graphics m_graphics;

		private IntPtr m_oldPal = IntPtr.Zero;

		private System.Drawing.Drawing2D.GraphicsState m_savedGraphicsState;

		public Rectangle ClipRectangle => m_clipRect;

		public Graphics Graphics
		{
			get
			{
				// Created from the handle only on first access, with pixel units, and its state is
				// saved so ResetGraphics can restore it.
				if (m_graphics == null && m_dc != IntPtr.Zero)
				{
					m_graphics = Graphics.FromHdcInternal(m_dc);
					m_graphics.PageUnit = GraphicsUnit.Pixel;
					m_savedGraphicsState = m_graphics.Save();
				}
				return m_graphics;
			}
		}

		internal IntPtr HDC
		{
			get
			{
				// The raw handle is exposed only until a Graphics has been made from it; after
				// that this returns IntPtr.Zero.
				if (m_graphics == null)
				{
					return m_dc;
				}
				return IntPtr.Zero;
			}
		}

		public PaintEventArgs(Graphics graphics, Rectangle clipRect)
		{
			if (graphics == null)
			{
				throw new ArgumentNullException("graphics");
			}
			m_graphics = graphics;
			m_clipRect = clipRect;
		}

		internal PaintEventArgs(IntPtr dc, Rectangle clipRect)
		{
			m_dc = dc;
			m_clipRect = clipRect;
		}

		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			// A non-zero handle means the Graphics was created here, so a caller-supplied Graphics
			// is never disposed.
			if (disposing && m_graphics != null && m_dc != IntPtr.Zero)
			{
				m_graphics.Dispose();
			}
			if (m_oldPal != IntPtr.Zero && m_dc != IntPtr.Zero)
			{
				m_oldPal = IntPtr.Zero;
			}
		}

		~PaintEventArgs()
		{
			Dispose(disposing: false);
		}

		internal void ResetGraphics()
		{
			// Restores the state saved at creation once, then clears it so a second call does
			// nothing.
			if (m_graphics != null && m_savedGraphicsState != null)
			{
				m_graphics.Restore(m_savedGraphicsState);
				m_savedGraphicsState = null;
			}
		}
	}
}
