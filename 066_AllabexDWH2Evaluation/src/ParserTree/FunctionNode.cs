/*
 * Resolves a function-call node of the parse tree to a method found by reflection, then evaluates
 * it or renders it as SQL text. Compile collects the argument nodes from the left child, marks
 * aggregate arguments, picks the first matching method on Functions (or, failing that, on
 * Translations) and takes its return type as ValueType. Calculate evaluates every argument node,
 * casts the values with ParametersCasting and invokes the method on a new Functions bound to the
 * tree. Translate emits a literal when the call can be computed, otherwise tries Translations
 * methods and falls back to Token(args). Compile must run first, since Calculate and Translate
 * rely on _method and ParamNodes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Allabex.DWH2.Evaluation.Calculation;

namespace Allabex.DWH2.Evaluation.ParserTree
{
	public class FunctionNode : ParseNode
	{
		/// <summary>
		/// Set by Compile; stays null until a match is found, and Calculate invokes nothing while
		/// it is null.
		/// </summary>
		MethodInfo _method;
		public List<ParseNode> ParamNodes = new List<ParseNode>();
		/// <summary>
		/// Actual argument values, rebuilt by each Calculate and Translate; ParametersCasting may
		/// pack their tail into a single list.
		/// </summary>
		public List<object> Parameters = new List<object>();


		internal FunctionNode(string name, LexemeType lexemeClass, int position) : base(name, lexemeClass, position) { }

		public override void Compile()
		{
			// Both lists are reset so that compiling again does not stack arguments from an
			// earlier pass.
			Parameters = new List<object>();
			ParamNodes = new List<ParseNode >();
			if (LeftChildNode != null)
			{
				switch (Token.ToUpper())
				{
					// Marks the two operands of the argument node for aggregate calculation, not
					// the argument node itself.
					case "SUMMAIF":
						if (LeftChildNode.LeftChildNode != null)
							LeftChildNode.LeftChildNode.SetAggregateCalculation();
						if (LeftChildNode.RightChildNode != null)
							LeftChildNode.RightChildNode.SetAggregateCalculation();
						break;
					case "SUM":
					case "MAX":
					case "MIN":
					case "AVG":
					case "FIRST":
					case "LAST":
					case "COUNT":
					case "MEDIAN":
						LeftChildNode.SetAggregateCalculation();
						break;
				}
				// A child that compiles to a list of nodes supplies several arguments; any other
				// child is the single argument.
				LeftChildNode.CompileNode();
				if (LeftChildNode.Value is List<ParseNode>)
					ParamNodes = (List<ParseNode>)LeftChildNode.Value;
				else
					ParamNodes.Add(LeftChildNode);
			}

			ParamNodes.ForEach(x => x.Parent = this);

			// Ищем подходящий метод
			foreach (var varMethod in typeof(Functions).GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(x => string.Compare(x.Name, Token, StringComparison.OrdinalIgnoreCase) == 0))
				try{
					var methodForCheck = varMethod;
					// For a generic candidate, the type argument is taken from the actual argument
					// at the position of the first generic formal parameter.
					if (varMethod.IsGenericMethod && ParamNodes.Any())
					{
						var pindex = varMethod.GetParameters().ToList().FindIndex(x => x.ParameterType.IsGenericParameter);
						if (pindex <= ParamNodes.Count)
							methodForCheck = varMethod.MakeGenericMethod(ParamNodes[pindex].ValueType);
					}
					if (ParameterTypesCompare(methodForCheck))
					{
						_method = methodForCheck;
						// In a server expression a non-public match is flagged, and Calculate then
						// returns false without invoking it.
						HasError = Tree.IsServerExpression && !_method.IsPublic;
						break;
					}
				}catch {}
			// HasError is set whenever no Functions method matched, so a Translations match found
			// here is only usable by Translate.
			if (_method == null)
			{
				// Ищем метод трансляции
				var ttypes = typeof(Translations);
				var method = ttypes.GetMethod(Token, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public);
				if (method != null && method.GetParameters().Length == ParamNodes.Count)
					_method = method;
				HasError = true;
			}
			if (_method == null)
			{
				// Builds the call's prototype from user type names, e.g. an error showing
				// "F(type1, type2)".
				var proto = ParamNodes != null ? ParamNodes.Select(x => EvalConverter.UserTypeString(x.ValueType)).ToArray() : new string[]{""};
				ErrorMsg = string.Format("Не найдена реализация функции \"{0}\", принимающая данный список и тип параметров.\n{0}({1}); ", Token, string.Join(", ", proto));
				throw new Exception(ErrorMsg);
			}
			ValueType = _method.ReturnType;
		}

		protected override bool Calculate()
		{
			ErrorMsg = string.Empty;
			if (Tree.IsServerExpression && HasError)
				return false;

			// All stops at the first argument that fails; error texts of failed arguments are
			// appended.
			if (ParamNodes.Any())
				if (ParamNodes.All(x =>
				{
					bool c = x.CalculateNode();
					if (!c)
						ErrorMsg += x.ErrorMsg;
					return c;
				}))
				Parameters = ParamNodes.Select(x => !x.UseAsNode ? x.Value : (object)x).ToList();
				else{
					HasError = true;
					return false;
				}
			if (_method != null && ParametersCasting(_method))
				try
				{
					Functions sc = new Functions(Tree);
					Value = _method.Invoke(sc, Parameters.ToArray());

				}
				catch (Exception)
				{
					ErrorMsg = string.Format("Ошибка выполнения метода \"{0}\"", Token);
					HasError = true;
				
				}
			else
			{
				ErrorMsg = string.Format("Не удалось привести фактические параметры функции \"{0}\" к формальным.", Token);
				HasError = true;
			}
			// Outside server expressions an error throws; on the server it is reported only
			// through the false return.
			if (HasError && !Tree.IsServerExpression)
				throw new Exception(ErrorMsg);
			return !HasError;
		}

		public override string Translate()
		{
			// If the whole call can be computed, its value is emitted as an SQL literal.
			if (CalculateNode())
				return ToSqlValueString(Value);
			
			Parameters.Clear();
			if (ParamNodes != null && ParamNodes.Any())
				Parameters = ParamNodes.Select(x => (object)x.Translate()).ToList();

			try
			{
				MethodInfo[] methodsInfo = typeof(Translations).GetMethods(BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public);
				foreach (var varMethod in methodsInfo.Where(x => string.Compare(x.Name, Token, StringComparison.OrdinalIgnoreCase) == 0))
				{
					if (ParametersCasting(varMethod))
					{
						Translations sc = new Translations(Tree);
						object val = varMethod.Invoke(sc, Parameters.ToArray());
						// Dates are written in invariant culture as yyyy-MM-dd HH:mm:ss.
						return val is DateTime ? ((DateTime)val).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) : val.ToString();
					}
				}
			}
			catch (Exception) {}
			// Получаем список параметров через запятую
			var pNames = Parameters != null ? string.Join(",", Parameters) : string.Empty;
			// Возвращаем функцию как есть
			return Token + "(" + pNames + ")";
		}

		/// <summary>
		/// Сравнивает будущую функцию с фактическими параметрами и возвращает, нужно ли приводить типы и можно ли приводить к данному методу
		/// </summary>
		private bool ParameterTypesCompare(MethodInfo varMethod)
		{
			// Параметры сигнатуры функции
			var parameters = varMethod.GetParameters();

			// A method without parameters rejects any call that passes arguments.
			if (parameters.Length == 0 && ParamNodes.Count > 0)
				return false;

			int i;
			var j = 0;
			for (i = 0; i < parameters.Length; i++)
			{
				var type = parameters[i].ParameterType;
				// Если параметр с ключом params
				if (i == parameters.Length - 1 && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
				{
					// A List<T> last parameter works like params: it needs at least one argument
					// at or after its position.
					if (i >= ParamNodes.Count)
						return false;
					// When exactly one argument remains, it may already be the whole list, by
					// value type or by node type.
					if (i == ParamNodes.Count - 1)
					{
						if(EvalConverter.CompareTypes(ParamNodes[i].ValueType, type, true))
							continue;
						if (EvalConverter.CompareTypes(ParamNodes[i].GetType(), type, true))
						{
							ParamNodes[i].UseAsNode = true;
							continue;
						}
					}
					// Every remaining argument must match T; e.g. Sum(List<double>) called with
					// 1,2,3 leaves j at 3, equal to the count.
					var genType = type.GetGenericArguments().Single();
					// Последовательно сравниваем типы параметров со всеми оставшимися фактическими параметрами, если одного не хватает, то такая функция отпадает
					for (j = i; j < ParamNodes.Count; j++)
						if (!EvalConverter.CompareTypes(ParamNodes[j].ValueType, genType))
						{
							if (EvalConverter.CompareTypes(ParamNodes[j].GetType(), genType))
								ParamNodes[j].UseAsNode = true;
							else
								return false;
						}
				}
				else
				{
					// With fewer arguments than formals, the result depends only on whether this
					// formal is optional.
					if (i > ParamNodes.Count - 1)
						return parameters[i].IsOptional;

					if (!EvalConverter.CompareTypes(ParamNodes[i].ValueType, type))
					{
						if (EvalConverter.CompareTypes(ParamNodes[i].GetType(), type))
							ParamNodes[i].UseAsNode = true;
						else
							return false;
					}
				}
			}

			// True when the list loop consumed all arguments or each formal took one; a method
			// (a,b) called with three arguments ends with i=2, j=0 and fails.
			return j == ParamNodes.Count || i == ParamNodes.Count;
		}

		/// <summary>
		/// Приводит список фактических типов параметров к приводимым фактическим параметрам данной функции. Возвращает false если не получилось привести типы.
		/// </summary>
		private bool ParametersCasting(MethodInfo varMethod)
		{
			// Параметры сигнатуры функции
			var mParams = varMethod.GetParameters();

			for (int i = 0; i < mParams.Length; i++)
			{
				// Если функция принимает набор параметров
				if (i == mParams.Length - 1 && mParams[i].ParameterType.IsGenericType && mParams[i].ParameterType.GetGenericTypeDefinition() == typeof(List<>))
				{
					// И только последний передаваемый параметр является списком
					if (i == Parameters.Count - 1)
					{
						// A single last argument is first tried as the whole list.
						object param = Parameters[i];
						if (EvalConverter.CastParameter(ref param, mParams[i].ParameterType))
						{
							Parameters[i] = param;
							continue;
						}
					}
					// аллес, список из всех передаваемых параметров
					object paramList = Parameters.GetRange(i, Parameters.Count - i);
					if (EvalConverter.CastParameter(ref paramList, mParams[i].ParameterType))
					{
						Parameters = Parameters.GetRange(0, i);// {a,x1,x2,x3}
						Parameters.Add(paramList);
					}
					else
						return false;
				}
				else
				{
					// Обычный тип
					if (i >= Parameters.Count && mParams[i].IsOptional)
						Parameters.Add(mParams[i].DefaultValue);
					object param = Parameters[i];
					if (!EvalConverter.CastParameter(ref param, mParams[i].ParameterType))
					{
						return false;
					}
					Parameters[i] = param;
				}
			}
			// After packing and defaults, the value count must equal the formal count exactly.
			return Parameters.Count == mParams.Length;
		}

		public override string ToString()
		{
			// Renders the call from its argument nodes, not from evaluated values.
			var pList = ParamNodes != null ? string.Join(",", ParamNodes.Select(x => x.ToString())) : string.Empty;
			return Token + "(" + pList + ")";
		}
	}
}
