using System;
using System.Reflection;

namespace Allabex.Core.MonoControls.Shared
{
	/// <summary>
	/// Base of the objects of this library that hold resources: Dispose calls OnDispose once and
	/// raises Disposed.
	/// </summary>
	public abstract class DisposableObject : IDisposable
	{
		private bool disposed;

		/// <summary>
		/// True once Dispose has run.
		/// </summary>
		public bool Disposed
		{
			get { return this.disposed; }
		}

		/// <summary>
		/// True once Dispose has run (same as Disposed).
		/// </summary>
		public bool IsDisposed
		{
			get { return this.disposed; }
		}

		public virtual void Dispose()
		{
			if (this.disposed)
				return;

			this.disposed = true;

			this.OnDispose();

			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Throws ObjectDisposedException once the object has been disposed.
		/// </summary>
		protected void VerifyNotDisposed()
		{
			if (this.disposed)
				throw new ObjectDisposedException(this.GetType().Name);
		}

		/// <summary>
		/// Frees what the object holds; called once by Dispose.
		/// </summary>
		protected virtual void OnDispose()
		{
		}

		/// <summary>
		/// True when the assembly of the type carries the same public key as this library.
		/// </summary>
		public static bool HasSamePublicKey(Type type)
		{
			if (type == null)
				return false;

			byte[] own = typeof(DisposableObject).Assembly.GetName().GetPublicKey() ?? new byte[0];
			byte[] other = type.Assembly.GetName().GetPublicKey() ?? new byte[0];

			if (own.Length != other.Length)
				return false;

			for (int i = 0; i < own.Length; i++)
			{
				if (own[i] != other[i])
					return false;
			}

			return true;
		}
	}
}
