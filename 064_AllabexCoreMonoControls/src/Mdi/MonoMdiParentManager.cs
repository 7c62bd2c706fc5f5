/*
 * Keeps a process-wide map from each MonoForm to the single IMonoTabbedMdiManager registered for
 * it. Registration, removal and lookup all lock on the class's Type object, and the map is created
 * lazily on first access through FormManagerHashTable.
 */
using System;
using System.Collections.Specialized;

namespace Allabex.Core.MonoControls.Mdi
{
	public sealed class MonoMdiParentManager
	{
		/// <summary>
		/// Created on first use by FormManagerHashTable; until then GetRegisteredTabbedMdiManager
		/// returns null without creating it.
		/// </summary>
		private static HybridDictionary formManagerHash = null;

		private MonoMdiParentManager()
		{

		}

		private static HybridDictionary FormManagerHashTable
		{
			get
			{
				// HybridDictionary starts as a small list sized for 3 entries and switches to a
				// hash table as it grows.
				if(formManagerHash == null)
					formManagerHash = new HybridDictionary(3);
				return formManagerHash;
			}
		}

		/// <summary>
		/// Registering the same pair again does nothing; a different manager already tied to the
		/// form throws NotSupportedException, so a form never holds two managers.
		/// </summary>
		public static void RegisterTabbedMdiManager(IMonoTabbedMdiManager mdiManager, MonoForm form)
		{
			if(mdiManager == null)
				throw new ArgumentNullException("mdiManager", "A valid 'ITabbedMdiManager' instance must be specified");
			if(form == null)
				throw new ArgumentNullException("form", "A valid 'MonoForm' instance must be specified");
			lock(typeof(MonoMdiParentManager))
			{
				IMonoTabbedMdiManager managerInList = GetRegisteredTabbedMdiManager(form);
				if(managerInList == mdiManager) // Already stored
					return;
				if(managerInList != null && managerInList != mdiManager)
					throw new NotSupportedException("Another 'ITabbedMdiManager' class is already associated with the specified form.");
				FormManagerHashTable.Add(form, mdiManager);
			}
		}

		/// <summary>
		/// A missing registration does nothing; removing with a manager other than the stored one
		/// throws InvalidOperationException and keeps the entry.
		/// </summary>
		public static void UnregisterTabbedMdiManager(IMonoTabbedMdiManager mdiManager, MonoForm form)
		{
			if(mdiManager == null)
				throw new ArgumentNullException("mdiManager", "A valid 'ITabbedMdiManager' instance must be specified");
			if(form == null)
				throw new ArgumentNullException("form", "A valid 'MonoForm' instance must be specified");
			lock(typeof(MonoMdiParentManager))
			{
				IMonoTabbedMdiManager managerInList = GetRegisteredTabbedMdiManager(form);
				if(managerInList == null) // Already removed
					return;
				if(managerInList != null && managerInList != mdiManager)
					throw new InvalidOperationException("A different 'ITabbedMdiManager' instance than the one specified is associated with the specified form.");
				FormManagerHashTable.Remove(form);
			}
		}

		public static IMonoTabbedMdiManager GetTabbedMdiManager(MonoForm form)
		{
			lock(typeof(MonoMdiParentManager))
				return GetRegisteredTabbedMdiManager(form);
		}

		public static bool HasTabbedMdiManager(MonoForm form)
		{
			return (GetTabbedMdiManager(form) != null);
		}

		/// <summary>
		/// Callers hold the class lock; a null form or a map not yet created returns null without
		/// touching the dictionary, and a missing key also yields null.
		/// </summary>
		private static IMonoTabbedMdiManager GetRegisteredTabbedMdiManager(MonoForm form)
		{
			if(formManagerHash == null)
				return null;
			if(form == null)
				return null;
			return FormManagerHashTable[form] as IMonoTabbedMdiManager;
		}
	}
}
