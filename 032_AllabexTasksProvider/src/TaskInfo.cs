/*
 * Describes one registered task and runs it. The task method is resolved lazily from a delegate
 * and cached. Execute first calls the optional before-execute check, then calls an ITask wrapper
 * built from the type that TaskProvider.MakeTaskType emits for the key. For instance methods the
 * wrapper is bound to a holder object, which is created on demand and cached with the wrapper
 * until the holder is replaced or reset. Calls with named arguments are first turned into a
 * positional array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Allabex.Reflection;
using Allabex.TasksProvider.Interfaces;

namespace Allabex.TasksProvider
{
	[Serializable]
	public class TaskInfo : ITask
	{
		#region Поля

		/// <summary>
		/// Of the fields below, only m_methodInfo is serialized. The creator, cached names, holder
		/// and wrapper are null after deserialization, so MethodInfo then depends on the stored
		/// value alone.
		/// </summary>
		private MethodInfo m_methodInfo;
		[NonSerialized]
		private readonly Func<MethodInfo> m_methodInfoCreator;
		[NonSerialized]
		private string[] m_argNames;
		[NonSerialized]
		private object m_holder;
		[NonSerialized]
		private ITask m_instance;

		#endregion

		#region Открытые члены

		public TaskInfo()
		{
		}

		internal TaskInfo(string key, string[] aliases, string name, string description, bool isReentrant,
			bool supportMasterDataBase, MethodInfo taskMethod, Action<MethodInfo> beforeExecuteHandler = null) :
			this(key, aliases, name, description, isReentrant, supportMasterDataBase, () => taskMethod, beforeExecuteHandler)
		{
		}

		internal TaskInfo(string key, string[] aliases, string name, string description, bool isReentrant,
			bool supportMasterDataBase, Func<MethodInfo> taskMethodCreator, Action<MethodInfo> beforeExecuteHandler = null)
		{
			// The key is stored upper-case to match TaskCollection's keys, so
			// TaskProvider.MakeTaskType(Key) finds this entry.
			Key = key.ToUpperInvariant();
			Aliases = aliases;
			Name = name;
			Description = description;
			IsReentrant = isReentrant;
			SupportMasterDataBase = supportMasterDataBase;
			m_methodInfoCreator = taskMethodCreator;
			BeforeExecuteHandler = beforeExecuteHandler;
		}

		#endregion

		#region Неоткрытые члены

		// ReSharper disable once UnusedAutoPropertyAccessor.Local
		private Action<MethodInfo> BeforeExecuteHandler { get; }

		public override string ToString()
		{
			return MethodInfo == null ? base.ToString() : MethodInfo.GetSignature() ?? "";
		}

		#endregion

		#region Реализация интерфейсов исполнения

		public string[] ArgNames => m_argNames ?? (m_argNames = MethodInfo.GetParameters().OrderBy(p => p.Position).Select(pi => pi.Name).ToArray());
		public string Key { get; }
		public string[] Aliases { get; }
		public string Name { get; }
		public string Description { get; }
		public bool IsReentrant { get; }
		public bool SupportMasterDataBase { get; }

		/// <summary>
		/// Класс, содержащий задачу
		/// </summary>
		public Type ClassType => MethodInfo?.ReflectedType;

		/// <summary>
		/// Метод, выполняющий задачу
		/// </summary>
		public MethodInfo MethodInfo => m_methodInfo ?? (m_methodInfo = m_methodInfoCreator?.Invoke());

		/// <summary>
		/// Объект, на котором выполняется задача
		/// </summary>
		public object Holder
		{
			get => m_holder;
			set
			{
				// The value is ignored without error when it is null or not an instance of the
				// declaring class, when the method is static, or when it is already the holder. A
				// real change drops the cached wrapper, so the next run binds the new object.
				if (ClassType.IsInstanceOfType(value) && !MethodInfo.IsStatic && m_holder != value)
				{
					m_instance = null;
					m_holder = value;
				}
			}
		}

		/// <summary>
		/// Установить владельца в null, чтобы он переделался при следующем выполнении
		/// </summary>
		public void ResetHolder()
		{
			m_holder = null;
			m_instance = null;
		}

		#endregion

		#region Неоткрытые члены

		private ITask GetInstance()
		{
			if (m_instance != null)
				return m_instance;

			Type taskType = TaskProvider.MakeTaskType(Key);
			if (!MethodInfo.IsStatic)
			{
				// A holder is created only when none was set. Classes implementing IHaveTasks come
				// from the registered factory; other classes need a public parameterless
				// constructor.
				if (m_holder == null)
					m_holder = typeof(IHaveTasks).IsAssignableFrom(ClassType) ?
						s_taskClassFactory(ClassType) :
						Activator.CreateInstance(ClassType);
				// The emitted wrapper constructor takes the holder as its single argument and
				// keeps it for every later call.
				m_instance = (ITask)Activator.CreateInstance(taskType, m_holder);
			}
			else
				m_instance = (ITask)Activator.CreateInstance(taskType);
			return m_instance;
		}

		[NonSerialized]
		private static Func<Type, IHaveTasks> s_taskClassFactory;

		public static void RegisterTaskClassFactory(Func<Type, IHaveTasks> taskClassFactory)
		{
			s_taskClassFactory = taskClassFactory;
		}

		private static object[] GetDefaultArguments(IEnumerable<ParameterInfo> parameters)
		{
			var pia = parameters as ParameterInfo[] ?? parameters.ToArray();
			var rParameters = new object[pia.Length];
			foreach (ParameterInfo pi in pia)
			{
				// Value-type parameters get their default value (0 for int) and reference types
				// get null. The slot is chosen by Position, so the array order matches the call.
				rParameters[pi.Position] = pi.ParameterType.IsValueType ? Activator.CreateInstance(pi.ParameterType) : null;
			}
			return rParameters;
		}

		#endregion

		#region Реализация ITask

		public object Execute(params object[] arguments)
		{
			// The check runs before the wrapper is created; if it throws, the task does not run.
			BeforeExecuteHandler?.Invoke(MethodInfo);
			return GetInstance().Execute(arguments);
		}

		public object Execute(Dictionary<string, object> args)
		{
			ParameterInfo[] pi = MethodInfo.GetParameters();
			object[] args1 = GetDefaultArguments(pi);
			if (args != null)
			{
				// Names are matched by upper-casing both sides, and supplied names with no
				// matching parameter are ignored. Example: for Run(int count, string name) and {
				// "NAME": "x" }, the array becomes [0, "x"].
				Dictionary<string, ParameterInfo> pd = pi.ToDictionary(p => p.Name.ToUpperInvariant(), p => p);
				foreach (string key in args.Keys)
				{
					string ukey = key.ToUpperInvariant();
					if (pd.TryGetValue(ukey, out ParameterInfo p))
					{
						args1[p.Position] = args[key];
					}
				}
			}

			return Execute(args1);
		}

		#endregion Реализация ITask

		#region Overrides

		public override bool Equals(object obj)
		{
			if (obj == null) return false;
			if (ReferenceEquals(this, obj)) return true;

			if (obj.GetType() != typeof(TaskInfo)) return false;
			var otherTaskInfo = (TaskInfo)obj;

			// Entries are equal only for the same key, method and holder reference. TaskProvider
			// relies on this to accept a repeated registration of the same task, and hashing by
			// Key alone stays consistent with it.
			return Key == otherTaskInfo.Key && MethodInfo == otherTaskInfo.MethodInfo && Holder == otherTaskInfo.Holder;
		}

		public override int GetHashCode()
		{
			return string.IsNullOrEmpty(Key) ? 0 : Key.GetHashCode();
		}

		#endregion Overrides
	}
}
