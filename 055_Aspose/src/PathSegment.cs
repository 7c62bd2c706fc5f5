/*
 * Records one geometry path command with a repeat count and works out how many points that command
 * uses. GetTotalPointCount adds GetMoveCount to GetPointsPerCommand multiplied by the count. Both
 * helpers read only the stored command, and the command and count are fixed once the segment is
 * built.
 */
using System;

	internal sealed class PathSegment
	{
		/// <summary>
		/// The parameterless form stores Unknown, and GetPointsPerCommand has no case for Unknown,
		/// so asking such a segment for its point counts throws.
		/// </summary>
		internal PathSegment() : this(PathCommand.Unknown, 0)
		{
		}

		internal PathSegment(PathCommand command, int count)
		{
			this.command = command;
			this.count = count;
		}

		internal PathCommand GetCommand()
		{
			return this.command;
		}

		internal int GetPointCount()
		{
			return this.count;
		}

		public override string ToString()
		{
			return string.Format("PathType: {0}, Count: {1}", this.GetCommand(), this.GetPointCount());
		}

		/// <summary>
		/// Example: CurveTo with count 2 gives 0 + 3 × 2 = 6, and MoveTo with count 1 gives 1 + 0 ×
		/// 1 = 1, because MoveTo adds its single point through GetMoveCount rather than per
		/// command.
		/// </summary>
		internal int GetTotalPointCount()
		{
			return this.GetMoveCount() + this.GetPointsPerCommand() * this.GetPointCount();
		}

		/// <summary>
		/// Only MoveTo adds a fixed point here; every other command adds nothing.
		/// </summary>
		internal int GetMoveCount()
		{
			if (this.GetCommand() == PathCommand.MoveTo)
			{
				return 1;
			}
			return 0;
		}

		internal int GetPointsPerCommand()
		{
			switch (this.GetCommand())
			{
				case PathCommand.LineTo:
					return 1;
				case PathCommand.CurveTo:
					return 3;
				case PathCommand.NoFill:
				case PathCommand.NoLine:
				case PathCommand.EscapeAutoLine:
				case PathCommand.EscapeAutoCurve:
				case PathCommand.EscapeCornerLine:
				case PathCommand.EscapeCornerCurve:
				case PathCommand.EscapeSmoothLine:
				case PathCommand.EscapeSmoothCurve:
				case PathCommand.EscapeSymmetricLine:
				case PathCommand.EscapeSymmetricCurve:
				case PathCommand.EscapeFreeForm:
					return 0;
				case PathCommand.AngleEllipseTo:
				case PathCommand.AngleEllipse:
				case PathCommand.ArcTo:
				case PathCommand.Arc:
				case PathCommand.ClockwiseArcTo:
				case PathCommand.ClockwiseArc:
				case PathCommand.EllipticalQuadrantX:
				case PathCommand.EllipticalQuadrantY:
				case PathCommand.QuadraticBezier:
					return 1;
				case PathCommand.FillColor:
				case PathCommand.LineColor:
					return 1;
				case PathCommand.MoveTo:
				case PathCommand.Close:
				case PathCommand.End:
					return 0;
			}
			// Any command without a case above ends here, including Unknown.
			throw new InvalidOperationException("Unrecognized command in geometry path.");
		}

		private readonly PathCommand command;

		private readonly int count;
	}
