using System;
using System.Runtime.InteropServices;

namespace Allabex.Core.Chips.Pdf {
	/// <summary>
	/// The MuPDF structures the viewer reads: a rectangle, a transform matrix and the head of a
	/// loaded page (its media box and its own rotation).
	/// </summary>
	public static class MuStruct {
		/// <summary>
		/// A rectangle in page space (fz_rect): Left/Top is the smaller corner.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct Rectangle {
			public float Left;
			public float Top;
			public float Right;
			public float Bottom;
		}

		/// <summary>
		/// A transform matrix (fz_matrix): x' = A*x + C*y + E, y' = B*x + D*y + F.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct Matrix {
			public float A;
			public float B;
			public float C;
			public float D;
			public float E;
			public float F;

			public static Matrix Identity {
				get { return new Matrix { A = 1, D = 1 }; }
			}

			/// <summary>
			/// This matrix followed by a rotation by the given degrees; quarter turns are exact.
			/// </summary>
			public Matrix RotateTo(float degrees) {
				float s, c;
				while (degrees < 0)
					degrees += 360;
				while (degrees >= 360)
					degrees -= 360;
				if (degrees == 0) {
					s = 0; c = 1;
				} else if (degrees == 90) {
					s = 1; c = 0;
				} else if (degrees == 180) {
					s = 0; c = -1;
				} else if (degrees == 270) {
					s = -1; c = 0;
				} else {
					s = (float)Math.Sin(degrees * Math.PI / 180);
					c = (float)Math.Cos(degrees * Math.PI / 180);
				}
				var rotate = new Matrix { A = c, B = s, C = -s, D = c };
				return Concat(this, rotate);
			}

			/// <summary>
			/// The bounding box of the rectangle's four corners after the transform.
			/// </summary>
			public Rectangle Transform(Rectangle rect) {
				float x1 = rect.Left * A + rect.Top * C + E, y1 = rect.Left * B + rect.Top * D + F;
				float x2 = rect.Left * A + rect.Bottom * C + E, y2 = rect.Left * B + rect.Bottom * D + F;
				float x3 = rect.Right * A + rect.Top * C + E, y3 = rect.Right * B + rect.Top * D + F;
				float x4 = rect.Right * A + rect.Bottom * C + E, y4 = rect.Right * B + rect.Bottom * D + F;
				return new Rectangle {
					Left = Math.Min(Math.Min(x1, x2), Math.Min(x3, x4)),
					Top = Math.Min(Math.Min(y1, y2), Math.Min(y3, y4)),
					Right = Math.Max(Math.Max(x1, x2), Math.Max(x3, x4)),
					Bottom = Math.Max(Math.Max(y1, y2), Math.Max(y3, y4))
				};
			}

			private static Matrix Concat(Matrix one, Matrix two) {
				return new Matrix {
					A = one.A * two.A + one.B * two.C,
					B = one.A * two.B + one.B * two.D,
					C = one.C * two.A + one.D * two.C,
					D = one.C * two.B + one.D * two.D,
					E = one.E * two.A + one.F * two.C + two.E,
					F = one.E * two.B + one.F * two.D + two.F
				};
			}
		}

		/// <summary>
		/// The head of a loaded page as NativeMethods.LoadPage lays it out: the media box in
		/// page space and the page's own rotation in degrees.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct NativePage {
			public Rectangle MediaBox;
			public int Rotate;
		}
	}
}
