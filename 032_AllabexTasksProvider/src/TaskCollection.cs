/*
 * Dictionary of registered tasks that ignores case: every lookup, add and set first upper-cases
 * the key with the invariant culture, so "Run" and "RUN" share one entry.
 */
using System;
using System.Diagnostics;
using Allabex.Utilities.Serialization;

namespace Allabex.TasksProvider
{
	public class TaskCollection : SerializableDictionary<string, TaskInfo>
	{
		public new TaskInfo this[string key]
		{
			[DebuggerStepThrough]
			get
			{
				// A missing key throws TaskNotFoundException carrying the key as the caller wrote
				// it, not the upper-cased form.
				string keyUpper = key.ToUpperInvariant();
				if (!ContainsKey(keyUpper))
					throw new Exceptions.TaskNotFoundException(key);
				return base[keyUpper];
			}
			[DebuggerStepThrough]
			internal set { base[key.ToUpperInvariant()] = value; }
		}

		public new bool TryGetValue(string key, out TaskInfo info)
		{
			return base.TryGetValue(key.ToUpperInvariant(), out info);
		}

		public new void Add(string key, TaskInfo info)
		{
			string keyUpper = key.ToUpperInvariant();
			// Add refuses a duplicate with ArgumentException, while the internal indexer setter
			// overwrites the existing entry.
			if (ContainsKey(keyUpper))
				throw new ArgumentException(string.Format(LocalizableResources.TaskCollection_Add_Задача_с_ключом__0__уже_существует, keyUpper));
			base.Add(key.ToUpperInvariant(), info);
		}

		public new bool ContainsKey(string key)
		{
			return base.ContainsKey(key.ToUpperInvariant());
		}
	}
}
