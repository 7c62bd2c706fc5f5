/*
 * An update target for a database, marked serializable. Default builds a new one named "Database"
 * with the default source and a fresh ID written as 32 hex digits (Guid "N" format). Clone copies
 * it through the copy constructor.
 */
using System;

namespace Allabex.ApplicationUpdate.Mono
{
	[Serializable]
	public class DatabaseUpdateTarget : ApplicationUpdateTarget
	{
		public DatabaseUpdateTarget()
		{
		}

		public DatabaseUpdateTarget(DatabaseUpdateTarget other) : base(other)
		{
		}

		public static DatabaseUpdateTarget Default
		{
			get
			{
				return new DatabaseUpdateTarget()
				{
					ID = Guid.NewGuid().ToString("N"),
					Name = "Database",
					Source = ApplicationUpdateSource.Default,
				};
			}
		}

		public override string IconName { get { return "database"; } }

		public override object Clone()
		{
			return new DatabaseUpdateTarget(this);
		}
	}
}
