/*
 * An update-target kind shown with the "desktop" icon. Default builds one with a fresh
 * 32-hex-digit ID, and Clone copies through the copy constructor.
 */
using System;

namespace Allabex.ApplicationUpdate.Mono
{
	[Serializable]
	public class SmartApplicationUpdateTarget : ApplicationUpdateTarget
	{
		public SmartApplicationUpdateTarget()
		{
		}

		public SmartApplicationUpdateTarget(SmartApplicationUpdateTarget other) : base(other)
		{
		}

		public static SmartApplicationUpdateTarget Default
		{
			get
			{
				// Each read of Default returns a new object with a new ID.
				return new SmartApplicationUpdateTarget()
				{
					ID = Guid.NewGuid().ToString("N"),
					Name = "SmartApplication",
					Source = ApplicationUpdateSource.Default,
				};
			}
		}

		public override string IconName { get { return "desktop"; } }

		public override object Clone()
		{
			return new SmartApplicationUpdateTarget(this);
		}
	}
}
