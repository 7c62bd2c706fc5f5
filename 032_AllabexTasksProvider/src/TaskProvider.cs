/*
 * Static registry that finds methods marked with TaskAttribute, registers each under its key and
 * aliases in one shared TaskCollection, and emits a wrapper type per task at run time.
 * Registration must come after Initialize, because each TaskInfo captures the before-execute
 * handler that is current when the TaskInfo is created. The wrapper types live in a single dynamic
 * module and are named after the task key. Each wrapper unpacks an object array into the method's
 * parameters and calls the method, either on the stored holder or statically.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Threading;
using Allabex.Reflection;
using Allabex.TasksProvider.Attributes;
using Allabex.TasksProvider.Exceptions;
using Allabex.TasksProvider.Interfaces;

namespace Allabex.TasksProvider
{
	public static class TaskProvider
	{
		#region Закрытые члены

		private static TaskCollection m_tasks;
		/// <summary>
		/// One run-only dynamic module holds every emitted wrapper type, and m_lockSlim guards
		/// defining types in it.
		/// </summary>
		private static readonly ModuleBuilder m_moduleBuilder;
		private static readonly ReaderWriterLockSlim m_lockSlim;

		#endregion

		#region Конструктор

		static TaskProvider()
		{
			m_lockSlim = new ReaderWriterLockSlim();

			var an = new AssemblyName { Name = "TaskHolder" };
			AssemblyBuilder ab = AssemblyBuilder.DefineDynamicAssembly(an, AssemblyBuilderAccess.Run);
			m_moduleBuilder = ab.DefineDynamicModule("Tasks");
		}

		#endregion

		#region Открытые члены

		public static void Initialize(Action<MethodInfo> beforeExecuteHandler, bool needLaunchTriggers = false)
		{
			BeforeExecuteHandler = beforeExecuteHandler;
			NeedLaunchTriggers = needLaunchTriggers;
		}

		public static TaskCollection Tasks
		{
			[System.Diagnostics.DebuggerStepThrough]
			get => m_tasks ?? (m_tasks = new TaskCollection());
		}

		/// <summary>
		/// Выполнить проверки перед запуском задачи
		/// </summary>
		private static Action<MethodInfo> BeforeExecuteHandler { get; set; }

		/// <summary>
		/// Нужно ли запускать триггеры
		/// </summary>
		private static bool NeedLaunchTriggers { get; set; }

		#endregion

		#region Регистрация задач

		/// <summary>
		/// Проверяет правильность регистрации задачи
		/// </summary>
		/// <param name="keyOrAlias"></param>
		/// <param name="isAlias"></param>
		/// <param name="oldTaskInfo"></param>
		/// <param name="newTaskInfo"></param>
		private static void CheckInvalidTaskRegistration(string keyOrAlias, bool isAlias, TaskInfo oldTaskInfo, TaskInfo newTaskInfo)
		{
			// Equal entries (same key, method and holder) pass silently, so registering the same
			// task again changes nothing. Any difference throws, with both task signatures in the
			// message.
			if (!oldTaskInfo.Equals(newTaskInfo))
			{
				var sb = new System.Text.StringBuilder();
				sb.AppendLine(string.Format(LocalizableResources.TaskProvider_CheckInvalidTaskRegistration_Попытка_повторной_регистрации_задачи_по__0___1__, isAlias ? LocalizableResources.TaskProvider_CheckInvalidTaskRegistration_псевдониму : LocalizableResources.TaskProvider_CheckInvalidTaskRegistration_ключу, keyOrAlias));
				sb.AppendLine(string.Format(LocalizableResources.TaskProvider_CheckInvalidTaskRegistration_Задача_кандидат____0___на__1__, newTaskInfo.Key, newTaskInfo));
				sb.AppendLine(string.Format(LocalizableResources.TaskProvider_CheckInvalidTaskRegistration_Зарегистрированная_задача____0___на__1__, oldTaskInfo.Key, oldTaskInfo));
				throw new InvalidOperationException(sb.ToString());
			}
		}

		/// <summary>
		/// Registers one name. If the name is already taken by the same task nothing changes; taken by
		/// another task, registration fails. Any failure is wrapped with the name as context.
		/// </summary>
		private static void RegisterTask(string keyOrAlias, TaskInfo taskInfo)
		{
			try
			{
				TaskInfo oldTaskInfo;
				if (Tasks.TryGetValue(keyOrAlias, out oldTaskInfo))
					CheckInvalidTaskRegistration(keyOrAlias, false, oldTaskInfo, taskInfo);
				else
				{
					oldTaskInfo = taskInfo;
					Tasks.Add(keyOrAlias, oldTaskInfo);
				}
			}
			catch (Exception e)
			{
				// The underlying failure, such as a conflict found by the check or a duplicate
				// from Tasks.Add, is kept as InnerException.
				throw new ApplicationException(string.Format(LocalizableResources.TaskProvider_RegisterTask_Ошибка_при_регистрации_задачи__0_, keyOrAlias), e);
			}
		}

		/// <summary>
		/// The key is registered first, then each alias, every one pointing to the same TaskInfo.
		/// A key or alias already taken by another task is refused with an exception.
		/// </summary>
		private static TaskInfo RegisterTask(TaskInfo taskInfo, bool checkMasterDatabase = false)
		{
			// Registration stops at the first name that fails, and names registered before it stay
			// in Tasks.
			RegisterTask(taskInfo.Key, taskInfo);
			if (taskInfo.Aliases != null)
			{
				foreach (string alias in taskInfo.Aliases)
				{
					RegisterTask(alias, taskInfo);
				}
			}
			return taskInfo;
		}

		public static void RegisterTasks(params Assembly[] assemblies)
		{
			foreach (Assembly assembly in assemblies)
			{
				RegisterTasks(assembly.GetLoadableExportedTypes().ToArray());
			}
		}

		private static TaskInfo RegisterTask(MethodInfo taskMethod, TaskAttribute taskAttribute)
		{
			// Without an ID, the key is the reflected type's full name plus the method name:
			// Ns.Reports.Build is stored as NS.REPORTS.BUILD. Two overloads without IDs therefore
			// collide, and the second one is refused.
			string key = taskAttribute.ID ?? taskMethod.ReflectedType.FullName + "." + taskMethod.Name;
			string[] aliases = taskAttribute.Aliases;
			var taskInfo = new TaskInfo(key, aliases, taskAttribute.Name, taskAttribute.Description, taskAttribute.IsReentrant, taskAttribute.SupportMasterDataBase, taskMethod, BeforeExecuteHandler);
			return RegisterTask(taskInfo);
		}

		public static IEnumerable<TaskInfo> RegisterTasks(params Type[] types)
		{
			var rTaskInfo = new List<TaskInfo>();
			foreach (Type type in types)
			{
				rTaskInfo.AddRange(RegisterTasks(type));
			}
			return rTaskInfo;
		}

		public static void ReplaceTask(string taskCode, MethodInfo methodInfo)
		{
			if (Tasks.ContainsKey(taskCode))
				Tasks[taskCode] = new TaskInfo(taskCode, null, null, null, false, false, methodInfo, null);
		}

		/// <summary>Атрибут задачи, если он указан для заданного метода. Если метод не имеет атрибута задачи, возвращает null.</summary>
		/// <param name="methodInfo">
		/// Информация о рассматриваемом методе.
		/// </param>
		/// <returns>
		/// Найденный атрибут.
		/// </returns>
		private static TaskAttribute GetTaskAttribute(MethodInfo methodInfo)
		{
			// Only attributes declared directly on the method count, not inherited ones.
			if (!methodInfo.IsDefined(typeof(TaskAttribute), false))
				return null;

			return methodInfo.GetAttribute<TaskAttribute>(false);
		}

		#endregion

		#region Внутренние члены

		public static IEnumerable<TaskInfo> RegisterTasks(Type type)
		{
			// Only public methods that the type itself declares are scanned, so inherited tasks
			// are registered through their declaring type.
			List<Tuple<MethodInfo, TaskAttribute>> taskMethods = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly).Select(method => new { method, taskAttribute = GetTaskAttribute(method) }).Where(t => t.taskAttribute != null).Select(t => Tuple.Create(t.method, t.taskAttribute)).ToList();
			// An open generic type cannot be instantiated, so all of its task names are reported
			// together before any of them is registered.
			if (type.IsGenericTypeDefinition && taskMethods.Any())
			{
				string typeName = type.FullName;
				string taskNames = string.Join("', '", taskMethods.Select(tm => tm.Item2.ID ?? tm.Item1.ReflectedType.FullName + "." + tm.Item1.Name).ToList());
				throw new NotSupportedException(string.Format(LocalizableResources.TaskProvider_RegisterTasks_Открытый_универсальный_тип___0___не_может_содержать_задачи__1_Перенесите_задачи___2___в_закрытый_универсальный_тип_, typeName, Environment.NewLine, taskNames));
			}
			// ToList forces registration to happen here rather than when the caller enumerates the
			// result.
			return taskMethods.Select((taskMethod) => RegisterTask(taskMethod.Item1, taskMethod.Item2)).ToList();
		}

		/// <summary>
		/// Создать тип-обертку для задачи. Если задача является статической, используется конструктор по умолчанию. Если не статической, задача инициализируется и запоминается в поле m_wrapped. В дальнейшем, выполнение заключается в поиске и выполнении метода.
		/// </summary>
		/// <param name="taskKey"></param>
		/// <returns></returns>
		public static Type MakeTaskType(string taskKey)
		{
			if (!Tasks.ContainsKey(taskKey))
				return null;
			TaskInfo ti = Tasks[taskKey];
			if (ti.ClassType.IsGenericTypeDefinition)
				throw new NotSupportedException(string.Format(LocalizableResources.TaskProvider_MakeTaskType_Задача___0___определена_в_открытом_универсальном_типе___1____2_Перенесите_задачу_в_закрытый_универсальный_тип_, ti.Key, ti.ClassType.FullName, Environment.NewLine));

			string taskCode = ti.Key;
			MethodInfo taskMethod = ti.MethodInfo;
			Type rType;
			TypeBuilder taskBuilder;
			// The upgradeable read lock lets only one thread at a time check for an existing type
			// and, if it is absent, upgrade to the write lock and define it. Two callers therefore
			// cannot define the same type name twice.
			m_lockSlim.EnterUpgradeableReadLock();
			try
			{
				rType = m_moduleBuilder.GetType(taskCode);
				if (rType == null)
				{
					m_lockSlim.EnterWriteLock();
					try
					{
						taskBuilder = m_moduleBuilder.DefineType(taskCode, TypeAttributes.Public);
						taskBuilder.AddInterfaceImplementation(typeof(ITask));
						var wrappedField = (FieldInfo)null;
						// A static task gets no holder field and no explicit constructor, so the
						// type's default constructor serves Activator.CreateInstance(taskType) in
						// TaskInfo.
						if (!taskMethod.IsStatic)
						{
							wrappedField = taskBuilder.DefineField("m_wrapped", ti.ClassType, FieldAttributes.Private);
							BuildConstructor(taskBuilder, ti, wrappedField);
						}
						BuildExecute(taskBuilder, ti, taskMethod, wrappedField);
					}
					finally
					{
						m_lockSlim.ExitWriteLock();
					}
				}
				else
					taskBuilder = rType as TypeBuilder;
			}
			finally
			{
				m_lockSlim.ExitUpgradeableReadLock();
			}
			return taskBuilder == null ? rType : taskBuilder.CreateType();
		}

		private static void BuildConstructor(TypeBuilder taskBuilder, TaskInfo taskInfo, FieldInfo wrappedField)
		{
			// The emitted constructor takes one ClassType argument, calls object's constructor,
			// then stores the argument in m_wrapped, the same as this.m_wrapped = holder.
			ILGenerator gen = taskBuilder.DefineConstructor(MethodAttributes.Public, CallingConventions.Standard, new[] { taskInfo.ClassType }).GetILGenerator();
			gen.Emit(OpCodes.Ldarg_0);
			ConstructorInfo ctor = typeof(object).GetConstructor(new Type[0]);
			gen.Emit(OpCodes.Call, ctor);
			gen.Emit(OpCodes.Ldarg_0);
			gen.Emit(OpCodes.Ldarg_1);
			gen.Emit(OpCodes.Stfld, wrappedField);
			gen.Emit(OpCodes.Ret);
		}

		private static void BuildExecute(TypeBuilder taskBuilder, TaskInfo taskInfo, MethodInfo methodInfo, FieldInfo wrappedField)
		{
			MethodBuilder methodBuilder = taskBuilder.DefineMethod("Execute", MethodAttributes.Public | MethodAttributes.Family | MethodAttributes.FamANDAssem | MethodAttributes.Final | MethodAttributes.Virtual, typeof(object), new[] { typeof(object[]) });
			ILGenerator gen = methodBuilder.GetILGenerator();
			// For instance methods, the stored holder is pushed first as the call target.
			if (!methodInfo.IsStatic && wrappedField != null)
			{
				gen.Emit(OpCodes.Ldarg_0);
				gen.Emit(OpCodes.Ldfld, wrappedField);
			}
			ParameterInfo[] pi = methodInfo.GetParameters();

			OpCode[] cmpOpCodes =
			{
				OpCodes.Ldc_I4_0,
				OpCodes.Ldc_I4_1,
				OpCodes.Ldc_I4_2,
				OpCodes.Ldc_I4_3,
				OpCodes.Ldc_I4_4,
				OpCodes.Ldc_I4_5,
				OpCodes.Ldc_I4_6,
				OpCodes.Ldc_I4_7,
				OpCodes.Ldc_I4_8
			};

			foreach (ParameterInfo parameter in pi.OrderBy(p => p.Position))
			{
				int j = parameter.Position;

				// Each parameter is loaded from arguments[j], so the array must hold at least as
				// many elements as the method has parameters.
				gen.Emit(OpCodes.Ldarg_1);

				// Position 3 uses ldc.i4.3, position 100 uses the one-byte ldc.i4.s form (range
				// -128..127), and position 200 uses the four-byte ldc.i4.
				if (j <= 8)
					gen.Emit(cmpOpCodes[j]);
				else if (j > -1 * (int)Math.Pow(2, 7) - 1 && j < (int)Math.Pow(2, 7))
					gen.Emit(OpCodes.Ldc_I4_S, (sbyte)j);
				else
					gen.Emit(OpCodes.Ldc_I4, j);

				gen.Emit(OpCodes.Ldelem_Ref);
				// Value types are unboxed and reference types are cast, so an int parameter needs
				// a boxed int in its slot. A value of the wrong type fails when Execute runs.
				gen.Emit(parameter.ParameterType.IsValueType ? OpCodes.Unbox_Any : OpCodes.Castclass, parameter.ParameterType);
			}
			// Instance methods are called through callvirt on the holder, and static methods with
			// call.
			gen.EmitCall(methodInfo.IsStatic ? OpCodes.Call : OpCodes.Callvirt, methodInfo, null);
			// Void methods return null and value-type results are boxed, so 5 comes back as a
			// boxed Int32.
			if (methodInfo.ReturnType == typeof(void))
				gen.Emit(OpCodes.Ldnull);
			else if (methodInfo.ReturnType.IsValueType)
				gen.Emit(OpCodes.Box, taskInfo.MethodInfo.ReturnType);
			gen.Emit(OpCodes.Ret);

			MethodInfo method = typeof(ITask).GetMethod(nameof(ITask.Execute));
			// Binding the emitted method to ITask.Execute makes it the interface implementation
			// that TaskInfo.GetInstance casts the wrapper to.
			taskBuilder.DefineMethodOverride(methodBuilder, method);
		}

		#endregion
	}
}
