/*
 * Generates, at run time, a class derived from the proxy base type that reaches one target type's
 * members by an integer id. Each base dispatch method, sorted by its DispatchAttribute into one of
 * eight slots, gets at most one override. Its IL body is a chain of blocks: each compares the id
 * argument with one member's index, then loads the target and the arguments, invokes the member
 * and returns. A failed comparison jumps to the next block. BeginType must run first and the emit
 * overrides add members; EndType then closes each chain in use with a throw, and CreateInstance
 * bakes and constructs the type.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;

[ImplementationNote]
internal sealed class DynamicProxyEmitter : DynamicProxyEmitterBase
{
    private TypeBuilder typeBuilder;
    /// <summary>
    /// One method body per dispatch slot, indexed by the integer value of MethodKind; an entry
    /// stays null until a member first needs that slot, so base methods no member uses are not
    /// overridden.
    /// </summary>
    private readonly MethodBodyEmitter[] codeBlockBuilders = new MethodBodyEmitter[8];

    internal DynamicProxyEmitter(Type type)
        : base(type)
    {
    }

    #region Static

    /// <summary>
    /// All proxy types share one module in one run-only dynamic assembly; these static fields
    /// initialize in textual order on first use, and an exception in any of them surfaces as a
    /// TypeInitializationException.
    /// </summary>
    private static readonly ModuleBuilder moduleBuilder = CreateModuleBuilder();

    private static readonly ConstructorInfo constructorInfo = GetProxyConstructor();

    /// <summary>
    /// Base methods to override, built once and indexed by slot just like codeBlockBuilders.
    /// </summary>
    private static readonly MethodInfo[] methodInfo = GetProxyMethodInfo();

    /// <summary>
    /// Instance methods of ProxyMethodSource, called on IL argument 1 of the generated methods,
    /// whose results decide at run time how param-array arguments are passed.
    /// </summary>
    private static readonly MethodInfo castMethodInfo_Array = GetProxyCastMethodInfo(SignKind.Array);

    private static readonly MethodInfo castMethodInfo_NullableArray = GetProxyCastMethodInfo(SignKind.NullableArray);

    private static readonly MethodInfo copyMethodInfo = GetArrayCopyMethodInfo();

    private static readonly ConstructorInfo invalidOperationExceptionConstructorInfo = GetInvalidOperationExceptionConstructor();

    /// <summary>
    /// Names the assembly after the executing one plus a suffix and copies its public key and
    /// token; AssemblyBuilderAccess.Run keeps it in memory only, and the true argument requests a
    /// synchronized builder.
    /// </summary>
    private static ModuleBuilder CreateModuleBuilder()
    {
        AssemblyName callingAssemblyName = Assembly.GetExecutingAssembly().GetName();

        AssemblyName assemblyName = new AssemblyName(callingAssemblyName.Name + ".ReportingDynamics");
        assemblyName.SetPublicKey(callingAssemblyName.GetPublicKey());
        assemblyName.SetPublicKeyToken(callingAssemblyName.GetPublicKeyToken());
        AssemblyBuilder assemblyBuilder = AppDomain.CurrentDomain.DefineDynamicAssembly(assemblyName, AssemblyBuilderAccess.Run, null, true, null);

        return assemblyBuilder.DefineDynamicModule(assemblyName.Name);
    }

    private static ConstructorInfo GetProxyConstructor()
    {
        // The base constructor taking (Type, ProxyContext); the generated constructor forwards to
        // it, and CreateInstance supplies those two values.
        return proxyBaseType.GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[]
                                                                                                 {
                                                                                                     typeof (Type),
                                                                                                     typeof (ProxyContext)
                                                                                                 }, null);
    }

    private static MethodInfo[] GetProxyMethodInfo()
    {
        // Slots 0 to 7 as computed by GetAttributeIndex; when two methods map to one slot the
        // later one in GetMethods order wins, and a slot with no attributed method stays null.
        MethodInfo[] methodInfoArray = new MethodInfo[8];

        foreach (MethodInfo mi in proxyBaseType.GetMethods(BindingFlags.Instance | BindingFlags.NonPublic))
        {
            DispatchAttribute attribute = GetDispatchAttribute(mi);

            if (attribute != null)
            {
                methodInfoArray[GetAttributeIndex(attribute)] = mi;
            }
        }

        return methodInfoArray;
    }

    private static MethodInfo GetProxyCastMethodInfo(SignKind sign)
    {
        Type type = typeof(ProxyMethodSource);

        foreach (MethodInfo mi in type.GetMethods(BindingFlags.Instance | BindingFlags.NonPublic))
        {
            DispatchAttribute attribute = GetDispatchAttribute(mi);

            // Returns the first instance method whose single DispatchAttribute carries the
            // requested sign; if none matches, the throw below aborts static initialization.
            if (attribute != null && attribute.Sign == sign)
            {
                return mi;
            }
        }

        throw new InvalidOperationException();
    }

    private static DispatchAttribute GetDispatchAttribute(MemberInfo memberInfo)
    {
        object[] attributes = memberInfo.GetCustomAttributes(typeof(DispatchAttribute), true);
        // Zero or several DispatchAttribute instances, inherited ones included, count as no
        // attribute, so such methods are skipped.
        return (attributes.Length == 1 ? (DispatchAttribute)attributes[0] : null);
    }

    private static MethodInfo GetArrayCopyMethodInfo()
    {
        // Array.Copy(source, sourceIndex, destination, destinationIndex, length), used by
        // CopyRemainingArguments to move trailing arguments into a typed array.
        return typeof(Array).GetMethod("Copy", BindingFlags.Static | BindingFlags.Public, null, new Type[]
                                                                                                  {
                                                                                                      typeof(Array),
                                                                                                      typeof(int),
                                                                                                      typeof(Array),
                                                                                                      typeof(int),
                                                                                                      typeof(int)
                                                                                                  }, null);
    }

    private static ConstructorInfo GetInvalidOperationExceptionConstructor()
    {
        return typeof(InvalidOperationException).GetConstructor(Type.EmptyTypes);
    }

    #endregion

    protected override void BeginType(string dynamicTypeName)
    {
        // The type builder must exist before the constructor or any dispatch method can be defined
        // on it.
        CreateTypeBuilder(dynamicTypeName);
        CreateProxyConstructor();
    }

    #region CreateTypeBuilder

    private void CreateTypeBuilder(string dynamicTypeName)
    {
        // A non-public type derived from the proxy base; the GUID-based name produced by Build
        // keeps repeated proxies in the shared module from colliding.
        typeBuilder = moduleBuilder.DefineType(dynamicTypeName, TypeAttributes.NotPublic, proxyBaseType);
    }

    #endregion

    #region CreateProxyConstructor

    private void CreateProxyConstructor()
    {
        // The constructor copies the base constructor's parameter list, and its body passes this,
        // the Type and the ProxyContext (IL arguments 0 to 2) straight to the base constructor.
        ILGenerator ilGenerator1 = typeBuilder.DefineConstructor(MethodAttributes.PrivateScope, constructorInfo.CallingConvention, GetParameterTypes(constructorInfo)).GetILGenerator();

        ilGenerator1.Emit(OpCodes.Ldarg_0);
        ilGenerator1.Emit(OpCodes.Ldarg_1);
        ilGenerator1.Emit(OpCodes.Ldarg_2);
        ilGenerator1.Emit(OpCodes.Call, constructorInfo);
        ilGenerator1.Emit(OpCodes.Ret);
    }

    /// <summary>
    /// Declared parameter types in order, the form that DefineMethod, DefineConstructor and
    /// GetConstructor take.
    /// </summary>
    private static Type[] GetParameterTypes(MethodBase method)
    {
        ParameterInfo[] parameters = method.GetParameters();
        Type[] types = new Type[parameters.Length];

        for (int num2 = 0; num2 < types.Length; num2++)
        {
            types[num2] = parameters[num2].ParameterType;
        }
        return types;
    }

    #endregion

    /// <summary>
    /// Emits one block in the slot for a fixed argument count: the target instance is IL argument 3
    /// and the supplied arguments follow as separate IL arguments from 4. A null memberInfo gives a
    /// block that only returns the default of the result type. The block always ends with ret, so
    /// control never falls into the next member's block.
    /// </summary>
    protected override void EmitMethodOverride(MemberBinding binding, int invocationIndex, MemberInfo memberInfo, MethodKind kind)
    {
        MethodBodyEmitter codeBlockBuilder = CreateInvocationMethodBuilder(kind, true);
        SetMethodIdentCode(codeBlockBuilder, invocationIndex);
        if (memberInfo == null)
        {
            codeBlockBuilder.GetWriter().EmitDefault(binding.GetResultSpec().GetClrType());
        }
        else
        {
            switch (binding.GetKind())
            {
                // Constructors need no instance: the arguments are pushed and newobj creates the
                // object that becomes the result.
                case BindingKind.Lambda_Constructor:
                    LoadMethodArguments(codeBlockBuilder, binding, kind);
                    LoadCtor(codeBlockBuilder, (ConstructorInfo)memberInfo);
                    break;
                case BindingKind.Lambda_ProcedureMethod:
                case BindingKind.Lambda_FunctionMethod:
                    LoadInstance(codeBlockBuilder, binding);
                    LoadMethodArguments(codeBlockBuilder, binding, kind);
                    Call(codeBlockBuilder, binding, (MethodInfo)memberInfo);
                    break;
                case BindingKind.Lambda_ProcedureProperty:
                case BindingKind.Lambda_FunctionProperty:
                    LoadInstance(codeBlockBuilder, binding);
                    LoadMethodArguments(codeBlockBuilder, binding, kind);
                    // Properties are read by calling their get accessor with the pushed arguments.
                    Call(codeBlockBuilder, binding, ((PropertyInfo)memberInfo).GetGetMethod());
                    break;
                case BindingKind.Lambda_Field:
                    LoadInstance(codeBlockBuilder, binding);
                    LoadField(codeBlockBuilder, binding, (FieldInfo)memberInfo);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("binding");
            }
        }
        SetDynamicReturnType(codeBlockBuilder, binding, true);
    }

    private MethodBodyEmitter CreateInvocationMethodBuilder(MethodKind kind, bool create)
    {
        // Reuses the slot's builder, so every member sharing an arity lands in one method.
        // MarkPendingLabel first places the previous block's miss label here, which is why this
        // call must precede SetMethodIdentCode.
        MethodBodyEmitter codeBlockBuilder = codeBlockBuilders[(int)kind];

        if (codeBlockBuilder == null)
        {
            // EndType passes create = false so slots no member needed stay without an override.
            if (!create)
            {
                return null;
            }
            codeBlockBuilder = CreateMethodBuilder(kind);
            codeBlockBuilders[(int)kind] = codeBlockBuilder;
        }
        codeBlockBuilder.MarkPendingLabel();
        return codeBlockBuilder;
    }

    private MethodBodyEmitter CreateMethodBuilder(MethodKind kind)
    {
        MethodInfo methodInfo1 = methodInfo[(int)kind];
        // Copies the base method's name, calling convention, return type and parameters; Private |
        // FamANDAssem together form the assembly access bits, and Virtual without NewSlot makes
        // this an override of the matching base method.
        MethodBuilder methodBuilder = typeBuilder.DefineMethod(methodInfo1.Name, MethodAttributes.Private | MethodAttributes.FamANDAssem | MethodAttributes.Final | MethodAttributes.Virtual | MethodAttributes.HideBySig, methodInfo1.CallingConvention, methodInfo1.ReturnType, GetParameterTypes(methodInfo1));
        MethodBodyEmitter codeBlockBuilder = new MethodBodyEmitter(methodBuilder);

        // Prologue, emitted once per method: IL argument 2 carries the boxed member index, unboxed
        // into local 0; that local must be the first one declared so SetMethodIdentCode can read
        // it with ldloc.0.
        codeBlockBuilder.GetWriter().Emit(OpCodes.Ldarg_2);
        codeBlockBuilder.GetWriter().Emit(OpCodes.Unbox_Any, typeof(int));
        codeBlockBuilder.GetWriter().Emit(OpCodes.Stloc_0, codeBlockBuilder.GetWriter().DeclareLocal(typeof(int)));
        return codeBlockBuilder;
    }

    private static void SetMethodIdentCode(MethodBodyEmitter codeBlockBuilder, int invocationIndex)
    {
        // Emits "if (id != invocationIndex) goto next", leaving the label pending until the next
        // block or EndType marks it. With members 0 and 1 in one slot, id 1 fails the first test,
        // jumps past block 0 and matches the second.
        codeBlockBuilder.GetWriter().Emit(OpCodes.Ldloc_0);
        codeBlockBuilder.GetWriter().EmitInt32(invocationIndex);
        codeBlockBuilder.GetWriter().Emit(OpCodes.Ceq);
        codeBlockBuilder.GetWriter().Emit(OpCodes.Brfalse, codeBlockBuilder.DefinePendingLabel());
    }

    private void LoadInstance(MethodBodyEmitter codeBlockBuilder, MemberBinding binding)
    {
        if (binding.IsStatic())
        {
            return;
        }
        // IL argument 3 holds the target. A value-type target is unboxed to a managed pointer
        // instead of a copy, so calls and field reads act on the boxed value; a reference target
        // is cast, and an object-typed target is pushed as is.
        codeBlockBuilder.GetWriter().Emit(OpCodes.Ldarg_3);
        if (GetTargetType() != typeof(object))
        {
            codeBlockBuilder.GetWriter().Emit(GetTargetType().IsValueType ? OpCodes.Unbox : OpCodes.Castclass, GetTargetType());
        }
    }

    private static void LoadMethodArguments(MethodBodyEmitter codeBlockBuilder, MemberBinding binding, MethodKind kind)
    {
        // The arity is the number of supplied arguments. Parameters before it load from IL
        // arguments 4 and up, later ones take their defaults, and a param array is handled
        // separately. With arity 2 and parameters (a, b, c = 7), a and b come from IL arguments 4
        // and 5 and c is the constant 7.
        int num = GetKindIndex(kind);

        for (int num2 = 0; num2 < binding.GetParameters().Length; num2++)
        {
            ParameterSpec parameter = binding.GetParameters()[num2];
            if (parameter.IsParamArray())
            {
                AddLocalArgument(codeBlockBuilder, binding, parameter, num2, num);
            }
            else if (num2 < num)
            {
                AddRegularArgument(codeBlockBuilder, num2, parameter.GetClrType());
            }
            else
            {
                AddConstantArgument(codeBlockBuilder, parameter);
            }
        }
    }

    private static void AddLocalArgument(MethodBodyEmitter codeBlockBuilder, MemberBinding binding, ParameterSpec parameter, int parameterIndex, int argumentCount)
    {
        // A param array that is not the last supplied argument is always built from the trailing
        // arguments. When it is exactly the last one, a nonzero result from the test on argument 1
        // builds the array; otherwise that argument is passed itself, cast to the array type.
        if (parameterIndex != argumentCount - 1)
        {
            CreateLocalArgument(codeBlockBuilder, binding, parameter, argumentCount);
        }
        else
        {
            Label endLabel = codeBlockBuilder.GetWriter().DefineLabel();
            Label label2 = codeBlockBuilder.GetWriter().DefineLabel();
            codeBlockBuilder.GetWriter().Emit(OpCodes.Ldarg_1);
            codeBlockBuilder.GetWriter().Emit(OpCodes.Callvirt, castMethodInfo_Array);
            codeBlockBuilder.GetWriter().Emit(OpCodes.Brtrue, endLabel);
            AddRegularArgument(codeBlockBuilder, parameterIndex, parameter.GetClrType());
            codeBlockBuilder.GetWriter().Emit(OpCodes.Br, label2);
            codeBlockBuilder.GetWriter().MarkLabel(endLabel);
            CreateLocalArgument(codeBlockBuilder, binding, parameter, argumentCount);
            codeBlockBuilder.GetWriter().MarkLabel(label2);
        }
    }

    private static void CreateLocalArgument(MethodBodyEmitter codeBlockBuilder, MemberBinding binding, ParameterSpec parameter, int argumentCount)
    {
        // The closure carries the state EmitLoad needs, since EmitArray calls it back once per
        // element index.
        ArgumentLoadClosure proxyLocalArgument = new ArgumentLoadClosure();
        proxyLocalArgument.body = codeBlockBuilder;
        proxyLocalArgument.argumentIndex = argumentCount;
        // baseIndex is the new array's element count as the binding reports it for this arity;
        // element i comes from supplied argument argumentCount - baseIndex + i. Arity 4 with a
        // count of 2 fills the array from supplied arguments 2 and 3, that is IL arguments 6 and
        // 7.
        proxyLocalArgument.baseIndex = binding.GetParamArrayLength(proxyLocalArgument.argumentIndex);
        proxyLocalArgument.argumentType = parameter.GetElementSpec().GetClrType();
        proxyLocalArgument.body.GetWriter().EmitArray(proxyLocalArgument.argumentType, proxyLocalArgument.baseIndex, new Action<int>(proxyLocalArgument.EmitLoad));
    }

    private static void AddRegularArgument(MethodBodyEmitter codeBlockBuilder, int argumentIndex, Type type)
    {
        // Supplied arguments start at IL argument 4, after this, arguments 1 and 2, and the target
        // in 3.
        codeBlockBuilder.GetWriter().EmitLoadArgument(4 + argumentIndex);
        AddRegularArgument(codeBlockBuilder, type);
    }

    private static void AddRegularArgument(MethodBodyEmitter codeBlockBuilder, Type type)
    {
        // Arguments arrive as object references: value types are unboxed to a copy with unbox.any,
        // reference types are checked with castclass, and object needs no conversion.
        if (type != typeof(object))
        {
            codeBlockBuilder.GetWriter().Emit(type.IsValueType ? OpCodes.Unbox_Any : OpCodes.Castclass, type);
        }
    }

    private static void AddConstantArgument(MethodBodyEmitter codeBlockBuilder, ParameterSpec parameter)
    {
        object constant = parameter.GetDefaultValue();
        // A parameter past the supplied arguments gets its default value, emitted as a constant of
        // the parameter's type.
        codeBlockBuilder.GetWriter().EmitConstant(constant, parameter.GetClrType());
    }

    private static void LoadCtor(MethodBodyEmitter codeBlockBuilder, ConstructorInfo constructor)
    {
        codeBlockBuilder.GetWriter().Emit(OpCodes.Newobj, constructor);
    }

    private void Call(MethodBodyEmitter codeBlockBuilder, MemberBinding binding, MethodInfo method)
    {
        // Instance methods declared on reference types use callvirt; static methods and methods
        // declared on value types use call. For a value-type target LoadInstance left a managed
        // pointer, so constrained. lets callvirt use it and boxes only when the value type does
        // not implement the method itself.
        bool flag = !binding.IsStatic() && !binding.GetDeclaringType().IsValueType;
        bool flag2 = flag;

        if (flag && GetTargetType().IsValueType)
        {
            codeBlockBuilder.GetWriter().Emit(OpCodes.Constrained, GetTargetType());
        }
        codeBlockBuilder.GetWriter().Emit((flag2 ? OpCodes.Callvirt : OpCodes.Call), method);
    }

    private static void LoadField(MethodBodyEmitter codeBlockBuilder, MemberBinding binding, FieldInfo field)
    {
        // Literal (const) fields have no storage to load from, so their value is emitted inline.
        if (field.IsLiteral)
        {
            codeBlockBuilder.GetWriter().EmitConstant(field.GetRawConstantValue(), field.FieldType);
            return;
        }
        codeBlockBuilder.GetWriter().Emit((binding.IsStatic() ? OpCodes.Ldsfld : OpCodes.Ldfld), field);
    }

    /// <summary>
    /// With boxResult set, value-type results are boxed before ret; setters pass false because
    /// their store leaves nothing on the stack.
    /// </summary>
    private static void SetDynamicReturnType(MethodBodyEmitter codeBlockBuilder, MemberBinding binding, bool boxResult)
    {
        if (boxResult)
        {
            Type returnType = binding.GetResultSpec().GetClrType();

            if (returnType.IsValueType)
            {
                codeBlockBuilder.GetWriter().Emit(OpCodes.Box, returnType);
            }
        }
        codeBlockBuilder.GetWriter().Emit(OpCodes.Ret);
    }

    /// <summary>
    /// Emits a block for the slot whose arguments arrive as one object array in IL argument 4, used
    /// for members with variable arguments or more than five parameters. Here the array's length
    /// decides at run time which optional parameters were supplied.
    /// </summary>
    protected override void EmitGetterBody(MemberBinding binding, int invocationIndex, MemberInfo memberInfo)
    {
        MethodBodyEmitter codeBlockBuilder = CreateInvocationMethodBuilder(MethodKind.Getter, true);
        SetMethodIdentCode(codeBlockBuilder, invocationIndex);
        switch (binding.GetKind())
        {
            case BindingKind.Lambda_Constructor:
                LoadArrayArguments(codeBlockBuilder, binding);
                LoadCtor(codeBlockBuilder, (ConstructorInfo)memberInfo);
                break;
            case BindingKind.Lambda_ProcedureMethod:
            case BindingKind.Lambda_FunctionMethod:
                LoadInstance(codeBlockBuilder, binding);
                LoadArrayArguments(codeBlockBuilder, binding);
                Call(codeBlockBuilder, binding, (MethodInfo)memberInfo);
                break;
            case BindingKind.Lambda_FunctionProperty:
                LoadInstance(codeBlockBuilder, binding);
                LoadArrayArguments(codeBlockBuilder, binding);
                Call(codeBlockBuilder, binding, ((PropertyInfo)memberInfo).GetGetMethod());
                break;
            default:
                throw new ArgumentOutOfRangeException("binding");
        }
        SetDynamicReturnType(codeBlockBuilder, binding, true);
    }

    private static void LoadArrayArguments(MethodBodyEmitter codeBlockBuilder, MemberBinding binding)
    {
        for (int num2 = 0; num2 < binding.GetParameters().Length; num2++)
        {
            ParameterSpec parameter = binding.GetParameters()[num2];
            if (parameter.IsParamArray())
            {
                AddParamArrayArgument(codeBlockBuilder, num2, parameter);
            }
            else if (parameter.IsOptional())
            {
                AddOptionalArgument(codeBlockBuilder, num2, parameter);
            }
            else
            {
                AddArrayElementArgument(codeBlockBuilder, num2, parameter);
            }
        }
    }

    /// <summary>
    /// A nonzero result from the test on argument 1 builds a new array from the trailing elements;
    /// otherwise the element at the parameter's position is passed as the array itself.
    /// </summary>
    private static void AddParamArrayArgument(MethodBodyEmitter codeBlockBuilder, int parameterIndex, ParameterSpec parameter)
    {
        Label endLabel = codeBlockBuilder.GetWriter().DefineLabel();
        Label label2 = codeBlockBuilder.GetWriter().DefineLabel();
        codeBlockBuilder.GetWriter().Emit(OpCodes.Ldarg_1);
        codeBlockBuilder.GetWriter().Emit(OpCodes.Callvirt, castMethodInfo_Array);
        codeBlockBuilder.GetWriter().Emit(OpCodes.Brtrue, endLabel);
        AddArrayElementArgument(codeBlockBuilder, parameterIndex, parameter);
        codeBlockBuilder.GetWriter().Emit(OpCodes.Br, label2);
        codeBlockBuilder.GetWriter().MarkLabel(endLabel);
        CopyRemainingArguments(codeBlockBuilder, parameter);
        codeBlockBuilder.GetWriter().MarkLabel(label2);
    }

    /// <summary>
    /// Emits: count = test(arg1, args.Length); array = new T[count]; if (count != 0)
    /// Array.Copy(args, args.Length - count, array, 0, count); then pushes array. With five
    /// elements and count 3, elements 2 to 4 become array elements 0 to 2; count 0 yields an empty
    /// array.
    /// </summary>
    private static void CopyRemainingArguments(MethodBodyEmitter codeBlockBuilder, ParameterSpec parameter)
    {
        Label endLabel = codeBlockBuilder.GetWriter().DefineLabel();
        LocalBuilder count = codeBlockBuilder.GetWriter().AcquireLocal(typeof(int));
        LocalBuilder array = codeBlockBuilder.GetWriter().AcquireLocal(parameter.GetClrType());
        codeBlockBuilder.GetWriter().Emit(OpCodes.Ldarg_1);
        LoadArgumentCount(codeBlockBuilder);
        codeBlockBuilder.GetWriter().Emit(OpCodes.Callvirt, castMethodInfo_NullableArray);
        codeBlockBuilder.GetWriter().Emit(OpCodes.Stloc, count);
        codeBlockBuilder.GetWriter().Emit(OpCodes.Ldloc, count);
        codeBlockBuilder.GetWriter().Emit(OpCodes.Newarr, parameter.GetElementSpec().GetClrType());
        codeBlockBuilder.GetWriter().Emit(OpCodes.Stloc, array);
        codeBlockBuilder.GetWriter().Emit(OpCodes.Ldloc, count);
        codeBlockBuilder.GetWriter().Emit(OpCodes.Brfalse, endLabel);
        codeBlockBuilder.GetWriter().EmitLoadArgument(4);
        LoadArgumentCount(codeBlockBuilder);
        codeBlockBuilder.GetWriter().Emit(OpCodes.Ldloc, count);
        codeBlockBuilder.GetWriter().Emit(OpCodes.Sub);
        codeBlockBuilder.GetWriter().Emit(OpCodes.Ldloc, array);
        codeBlockBuilder.GetWriter().EmitInt32(0);
        codeBlockBuilder.GetWriter().Emit(OpCodes.Ldloc, count);
        codeBlockBuilder.GetWriter().Emit(OpCodes.Call, copyMethodInfo);
        codeBlockBuilder.GetWriter().MarkLabel(endLabel);
        codeBlockBuilder.GetWriter().Emit(OpCodes.Ldloc, array);
        // The temporaries go back to the writer only once the array is on the stack.
        codeBlockBuilder.GetWriter().ReleaseLocal(count);
        codeBlockBuilder.GetWriter().ReleaseLocal(array);
    }

    private static void AddOptionalArgument(MethodBodyEmitter codeBlockBuilder, int parameterIndex, ParameterSpec parameter)
    {
        Label presentLabel = codeBlockBuilder.GetWriter().DefineLabel();
        Label endLabel = codeBlockBuilder.GetWriter().DefineLabel();
        // Emits "parameterIndex < args.Length ? args[parameterIndex] : default". With two
        // elements, parameter 1 is read from the array while parameter 2 gets its default.
        codeBlockBuilder.GetWriter().EmitInt32(parameterIndex);
        LoadArgumentCount(codeBlockBuilder);
        codeBlockBuilder.GetWriter().Emit(OpCodes.Blt, presentLabel);
        AddConstantArgument(codeBlockBuilder, parameter);
        codeBlockBuilder.GetWriter().Emit(OpCodes.Br, endLabel);
        codeBlockBuilder.GetWriter().MarkLabel(presentLabel);
        AddArrayElementArgument(codeBlockBuilder, parameterIndex, parameter);
        codeBlockBuilder.GetWriter().MarkLabel(endLabel);
    }

    private static void LoadArgumentCount(MethodBodyEmitter codeBlockBuilder)
    {
        codeBlockBuilder.GetWriter().EmitLoadArgument(4);
        // ldlen yields a native unsigned int; conv.i4 turns it into the int32 that blt, sub and
        // the count test work with.
        codeBlockBuilder.GetWriter().Emit(OpCodes.Ldlen);
        codeBlockBuilder.GetWriter().Emit(OpCodes.Conv_I4);
    }

    private static void AddArrayElementArgument(MethodBodyEmitter codeBlockBuilder, int parameterIndex, ParameterSpec parameter)
    {
        codeBlockBuilder.GetWriter().EmitLoadArgument(4);
        codeBlockBuilder.GetWriter().EmitInt32(parameterIndex);
        // ldelem.ref reads the element as an object reference; AddRegularArgument then converts it
        // to the parameter's type.
        codeBlockBuilder.GetWriter().Emit(OpCodes.Ldelem_Ref);
        AddRegularArgument(codeBlockBuilder, parameter.GetClrType());
    }

    /// <summary>
    /// Setter blocks take the new value from IL argument 4, typed by the binding's result spec, and
    /// store it through the property's set accessor or directly into the field.
    /// </summary>
    protected override void EmitSetterBody(MemberBinding binding, int invocationIndex, MemberInfo memberInfo)
    {
        MethodBodyEmitter codeBlockBuilder = CreateInvocationMethodBuilder(MethodKind.Setter, true);
        SetMethodIdentCode(codeBlockBuilder, invocationIndex);

        // Instance first, value second: stfld and an instance set accessor both expect the object
        // below the value, while static members get only the value.
        LoadInstance(codeBlockBuilder, binding);
        AddRegularArgument(codeBlockBuilder, 0, binding.GetResultSpec().GetClrType());

        switch (binding.GetKind())
        {
            case BindingKind.Lambda_ProcedureProperty:
                Call(codeBlockBuilder, binding, ((PropertyInfo)memberInfo).GetSetMethod());
                break;
            case BindingKind.Lambda_Field:
                SetField(codeBlockBuilder, binding, (FieldInfo)memberInfo);
                break;
            default:
                throw new ArgumentOutOfRangeException("binding");
        }
        SetDynamicReturnType(codeBlockBuilder, binding, false);
    }

    private static void SetField(MethodBodyEmitter codeBlockBuilder, MemberBinding binding, FieldInfo field)
    {
        codeBlockBuilder.GetWriter().Emit((binding.IsStatic() ? OpCodes.Stsfld : OpCodes.Stfld), field);
    }

    protected override void EndType()
    {
        // For each slot that received a member, the pending miss label of its last block is marked
        // and followed by throwing a new InvalidOperationException, so an id that matched no block
        // fails instead of running off the method's end.
        for (MethodKind kind = MethodKind.Arity0; kind <= MethodKind.Setter; kind++)
        {
            MethodBodyEmitter codeBlockBuilder = CreateInvocationMethodBuilder(kind, false);
            if (codeBlockBuilder != null)
            {
                LoadCtor(codeBlockBuilder, invalidOperationExceptionConstructorInfo);
                codeBlockBuilder.GetWriter().Emit(OpCodes.Throw);
            }
        }
    }

    protected override ProxyObject CreateInstance(ProxyContext context)
    {
        // CreateType bakes the type and ends further member emission; the non-public (Type,
        // ProxyContext) constructor from CreateProxyConstructor is then invoked with the target
        // type and the context.
        ConstructorInfo constructor = typeBuilder.CreateType().GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, GetParameterTypes(constructorInfo), null);
        object[] parameters = new object[2];

        parameters[0] = GetTargetType();
        parameters[1] = context;
        return (ProxyObject)constructor.Invoke(parameters);
    }

    /// <summary>
    /// Per-array state for CreateLocalArgument's EmitArray callback, mapping element indexes to
    /// supplied arguments.
    /// </summary>
    private sealed class ArgumentLoadClosure
    {
        public int baseIndex;
        public Type argumentType;
        public MethodBodyEmitter body;
        public int argumentIndex;

        public ArgumentLoadClosure()
        {
        }

        public void EmitLoad(int elementIndex)
        {
            DynamicProxyEmitter.AddRegularArgument(body, argumentIndex - baseIndex + elementIndex, argumentType);
        }
    }

    /// <summary>
    /// Pairs one dispatch method's IL writer with at most one pending label, the jump target of its
    /// last block's failed id test.
    /// </summary>
    private sealed class MethodBodyEmitter
    {
        private readonly ILWriter codeGenerator;
        private Label? label;

        internal MethodBodyEmitter(MethodBuilder methodBuilder)
        {
            codeGenerator = new ILWriter(methodBuilder.GetILGenerator());
        }

        internal Label DefinePendingLabel()
        {
            if (label.HasValue)
            {
                // Defining a second label before the first is marked would leave the earlier
                // branch without a target, so it is refused.
                throw new InvalidOperationException();
            }
            label = new Label?(codeGenerator.DefineLabel());
            return label.Value;
        }

        internal void MarkPendingLabel()
        {
            if (!label.HasValue)
            {
                return;
            }
            codeGenerator.MarkLabel(label.Value);
            // Cleared so the next block can define its own miss label.
            label = default(Label?);
        }

        internal ILWriter GetWriter()
        {
            return codeGenerator;
        }
    }
}
