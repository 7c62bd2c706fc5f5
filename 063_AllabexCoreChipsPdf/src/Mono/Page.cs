using Allabex.Core.Chips.Pdf;
using System;
using System.Drawing;
using System.Runtime.InteropServices;


namespace Allabex.Core.Chips.Pdf.Mono {
	/// <summary>
	/// Page object class.
	/// </summary>
	public class Page : DisposableObject {
		/// <summary>
		/// Each zoom step multiplies or divides by 4/3, e.g. 1.0, 1.333, 1.778.
		/// </summary>
		private const float ZOOM_FACTOR = 1.3333334f;

		#region Private Fields

		private readonly Allabex.Core.MonoControls.PictureView m_pictureBox;
		private Bitmap m_bmp;
		private readonly PDFViewerCtrl m_owner;	/*< Owner object			*/
		private int m_index;					/*< Page index in document	*/
		private int m_rotation;					/*< Page rotation degree	*/
		private float m_zoomX = 1.0f;			/*< Horizontal zoom ratio	*/
		private float m_zoomY = 1.0f;			/*< Vertical zoom ratio		*/
		private readonly IntPtr m_doc = IntPtr.Zero;		/*< Document pointer		*/
		private readonly IntPtr m_ctx = IntPtr.Zero;		/*< Context pointer			*/

		#endregion

		#region Constructor and Destructor

		/// <summary>
		/// Initializes a new instance of the <see cref="Page"/> class.
		/// </summary>
		/// <param name="owner">The owner pdf viewer control.</param>
		/// <param name="document">The document instance pointer.</param>
		/// <param name="context">The context instance pointer.</param>
		/// <param name="index">The page index.</param>
		public Page(PDFViewerCtrl owner, IntPtr document, IntPtr context, int index) {
			m_owner = owner;
			m_doc = document;
			m_ctx = context;
			m_index = index;
			m_pictureBox = new Allabex.Core.MonoControls.PictureView { Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill };
			owner.Panel.Controls.Add(m_pictureBox);
		}

		/// <summary>
		/// Finalizes an instance of the <see cref="Page"/> class.
		/// </summary>
		~Page() {
			Dispose(false);
		}
		/// <summary>
		/// Cleans the up managed resources.
		/// </summary>
		protected override void CleanUpManagedResources() {
			try {
				if (m_pictureBox != null) {
					// Detach the image before Clean disposes the bitmap, so the view no longer
					// holds a reference to it.
					m_owner.Panel.Controls.Remove(m_pictureBox);
					m_pictureBox.Image = null;
					m_pictureBox.Dispose();
				}
				Clean();
			} finally {
				base.CleanUpManagedResources();
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Gets or sets the horizontal zoom ratio.
		/// </summary>
		/// <value>
		/// The horizontal zoom ratio.
		/// </value>
		public float ZoomX {
			get { return m_zoomX; }
			set {
				if (value != m_zoomX) {
					// Values outside the open range 0.3 to 5.0 are ignored and keep the old zoom.
					if (value > 0.3 && value < 5.0) {
						m_zoomX = value;

					}
				}
			}
		}
		/// <summary>
		/// Gets or sets the vertical zoom ratio.
		/// </summary>
		/// <value>
		/// The vertical zoom ratio.
		/// </value>
		public float ZoomY {
			get { return m_zoomY; }
			set {
				if (value != m_zoomY) {
					if (value > 0.3 && value < 5.0) {
						m_zoomY = value;
					}
				}
			}
		}
		/// <summary>
		/// Gets the size of the bitmap.
		/// </summary>
		public Size BitmapSize {
			get { return m_bmp == null ? new Size(0, 0) : m_bmp.Size; }
		}
		/// <summary>
		/// Gets the index number of this page in document.
		/// </summary>
		/// <value>
		/// The index.
		/// </value>
		public int Index {
			get { return m_index; }
		}

		/// <summary>
		/// Zooms the in.
		/// </summary>
		public void ZoomIn() {
			// The step is taken only if both axes stay inside the limits, so the two zooms keep
			// their ratio.
			if (m_zoomX * ZOOM_FACTOR < 5.0 && m_zoomY * ZOOM_FACTOR < 5.0) {
				m_zoomX *= ZOOM_FACTOR;
				m_zoomY *= ZOOM_FACTOR;
			}
		}

		/// <summary>
		/// Zooms the out.
		/// </summary>
		public void ZoomOut() {
			if (m_zoomX / ZOOM_FACTOR > 0.3 && m_zoomY / ZOOM_FACTOR > 0.3) {
				m_zoomX /= ZOOM_FACTOR;
				m_zoomY /= ZOOM_FACTOR;
			}
		}
		/// <summary>
		/// Rotates the left.
		/// </summary>
		public void RotateLeft() {
			// Adding 270 turns left by a quarter turn without a negative result, so the rotation
			// is always 0, 90, 180 or 270.
			m_rotation = (m_rotation + 270) % 360;
		}

		/// <summary>
		/// Rotates the right.
		/// </summary>
		public void RotateRight() {
			m_rotation = (m_rotation + 90) % 360;
		}
		/// <summary>
		/// Fits the size by width.
		/// </summary>
		public void FitByWidth() {
			if (m_bmp == null)
				return;
			// Dividing by the zoom gives the unzoomed width, e.g. a viewer 800 wide and a bitmap
			// 918 wide at 1.5 gives 780 / 612, about 1.27. Fields are set directly, so the 0.3 to
			// 5.0 limits do not apply here.
			m_zoomX = (m_owner.Size.Width - 20.0f) / (m_bmp.Width / m_zoomX);
			m_zoomY = m_zoomX;
		}

		/// <summary>
		/// Fits the size by height.
		/// </summary>
		public void FitByHeight() {
			if (m_bmp == null)
				return;
			m_zoomY = (m_owner.Size.Height - 20.0f) / (m_bmp.Height / m_zoomY);
			m_zoomX = m_zoomY;
		}
		#endregion

		#region Rendering Methods
		/// <summary>
		/// Cleans the bitmap resources.
		/// </summary>
		public void Clean() {
			if (m_bmp != null) {
				m_bmp.Dispose();
				m_bmp = null;
			}
		}
		/// <summary>
		/// Loads this instance.
		/// </summary>
		public void Load() {
			// The native page must be freed on every path, so it is released in the finally block.
			var page = NativeMethods.LoadPage(m_doc, Index);
			try {
				var nativeStructure = (MuStruct.NativePage)Marshal.PtrToStructure(page, typeof(MuStruct.NativePage));
				MuStruct.Rectangle pageSize;
				var ctm = MuStruct.Matrix.Identity;
				// The page's own rotation is applied to the bounds, and the user's quarter turns
				// are then applied to the finished bitmap.
				ctm = ctm.RotateTo(nativeStructure.Rotate);
				pageSize = ctm.Transform(nativeStructure.MediaBox);
				// The old bitmap is disposed before it is replaced.
				Clean();
				m_bmp = MuPdf.RenderPage(m_ctx, m_doc, page, pageSize, m_zoomX, m_zoomY);
				if (m_rotation != 0) {
					switch (m_rotation) {
						case 90:
							m_bmp.RotateFlip(RotateFlipType.Rotate90FlipNone);
							break;

						case 180:
							m_bmp.RotateFlip(RotateFlipType.Rotate180FlipNone);
							break;

						case 270:
							m_bmp.RotateFlip(RotateFlipType.Rotate270FlipNone);
							break;
					}
				}
			} finally {
				NativeMethods.FreePage(m_doc, page);
			}
		}

		/// <summary>
		/// Loads the specified page index.
		/// </summary>
		/// <param name="pageIndex">Index of the page.</param>
		public void Load(int pageIndex) {
			// Only single-page mode loads here, and an index out of range leaves the current page
			// as it is.
			if (!m_owner.Multipage) {
				if (m_doc == IntPtr.Zero || pageIndex >= m_owner.PageCount || pageIndex < 0)
					return;
				m_index = pageIndex;
				Load();
			}
		}

		/// <summary>
		/// Renders this instance.
		/// </summary>
		public void Render() {
			if (m_bmp == null || m_bmp.Width < 0 || m_bmp.Height < 0)
				return;
			if (m_bmp.Size != new Size(m_pictureBox.Width, m_pictureBox.Height))
				m_pictureBox.Size = new Size(m_bmp.Width, m_bmp.Height);
			m_pictureBox.Image = m_bmp;
			m_pictureBox.Visible = true;
		}

		private void OwnerClientSizeChanged(object sender, EventArgs e) {
		}
		#endregion
	}
}
