using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Allabex.Core.Tasks
{
    /// <summary>
    /// A registered task: the method marked with <see cref="TaskAttribute"/> and how it is run.
    /// </summary>
    public class TaskInfo
    {
        public TaskInfo(TaskAttribute attribute, MethodInfo method)
        {
            Attribute = attribute;
            Method = method;
        }

        public TaskAttribute Attribute { get; private set; }

        public MethodInfo Method { get; private set; }

        public string TaskName
        {
            get { return Attribute.ID; }
        }

        /// <summary>
        /// Runs the task with the arguments; an instance method runs on a new object of its type.
        /// </summary>
        public object Execute(params object[] arguments)
        {
            var target = Method.IsStatic ? null : Activator.CreateInstance(Method.DeclaringType, true);
            try
            {
                return Method.Invoke(target, arguments == null || arguments.Length == 0 && Method.GetParameters().Length == 0 ? null : arguments);
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException ?? ex;
            }
        }

        /// <summary>
        /// Runs the task with the named arguments: a key names a parameter of the task's method (the case
        /// is ignored, keys naming no parameter are left out); a parameter not named gets its default.
        /// </summary>
        public object Execute(IDictionary<string, object> arguments)
        {
            var parameters = Method.GetParameters();
            var values = new object[parameters.Length];
            foreach (var parameter in parameters)
            {
                var key = arguments == null ? null : arguments.Keys.FirstOrDefault(k => string.Equals(k, parameter.Name, StringComparison.OrdinalIgnoreCase));
                values[parameter.Position] = key != null ? arguments[key] : parameter.HasDefaultValue ? parameter.DefaultValue : null;
            }
            return Execute(values);
        }
    }
}
