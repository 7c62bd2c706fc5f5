using System;

namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// An integer that may be left at its default: IsDefault is true until a value is given.
	/// </summary>
	[Serializable]
	public struct MonoDefaultableInteger
	{
		/// <summary>
		/// The value that means "use the default".
		/// </summary>
		public static readonly MonoDefaultableInteger Default = new MonoDefaultableInteger();

		private readonly int value;
		private readonly bool hasValue;

		public MonoDefaultableInteger(int value)
		{
			this.value = value;
			this.hasValue = true;
		}

		public bool IsDefault
		{
			get { return !this.hasValue; }
		}

		public int Value
		{
			get { return this.value; }
		}

		public static bool operator ==(MonoDefaultableInteger a, MonoDefaultableInteger b)
		{
			return a.hasValue == b.hasValue && a.value == b.value;
		}

		public static bool operator !=(MonoDefaultableInteger a, MonoDefaultableInteger b)
		{
			return !(a == b);
		}

		public static explicit operator int(MonoDefaultableInteger value)
		{
			return value.value;
		}

		public static implicit operator MonoDefaultableInteger(int value)
		{
			return new MonoDefaultableInteger(value);
		}

		public override bool Equals(object obj)
		{
			return obj is MonoDefaultableInteger && this == (MonoDefaultableInteger)obj;
		}

		public override int GetHashCode()
		{
			return this.hasValue ? this.value : int.MinValue;
		}

		public override string ToString()
		{
			return this.hasValue ? this.value.ToString() : "Default";
		}
	}
}
