/*
 * Drives building one proxy for a target type: Build picks a fresh type name, lets the concrete
 * emitter open the type, creates the ProxyContext with this emitter, then closes the type and
 * instantiates it. Members arrive through EmitMember with ids from NextIndex. Each goes into the
 * fixed-arity dispatch slots its parameters allow, the object-array slot, or the read and write
 * accessor slots.
 */
using System;
using System.Reflection;

internal abstract partial class DynamicProxyEmitterBase
{
    private readonly Type targetType;

    /// <summary>
    /// Ids are handed out as 0, 1, 2 and so on per emitter and become the invocation indexes that
    /// the generated blocks compare against.
    /// </summary>
    private int nextID;

    protected static readonly Type proxyBaseType = typeof(ProxyObject);

    internal static ProxyObject Create(Type type)
    {
        DynamicProxyEmitterBase emitter = new DynamicProxyEmitter(type);

        return emitter.Build();
    }

    protected DynamicProxyEmitterBase(Type type)
    {
        targetType = type;
    }

    private ProxyObject Build()
    {
        // A GUID in "N" format gives each proxy type a unique name in the shared module.
        string typeName = "_" + Guid.NewGuid().ToString("N");

        BeginType(typeName);
        // The context receives this emitter, so any EmitMember calls it makes fall between
        // BeginType and EndType, as the emitted dispatch chains require.
        ProxyContext context = ProxyContext.Create(targetType, this);
        EndType();
        return CreateInstance(context);
    }

    protected abstract void BeginType(string dynamicTypeName);

    protected abstract void EndType();

    protected abstract ProxyObject CreateInstance(ProxyContext context);

    protected abstract void EmitMethodOverride(MemberBinding binding, int invocationIndex, MemberInfo memberInfo, MethodKind kind);

    protected abstract void EmitGetterBody(MemberBinding binding, int invocationIndex, MemberInfo memberInfo);

    protected abstract void EmitSetterBody(MemberBinding binding, int invocationIndex, MemberInfo memberInfo);

    internal object NextIndex()
    {
        int rid = nextID++;

        return rid;
    }

    internal void EmitMember(MemberBinding binding, object id, MemberInfo memberInfo)
    {
        switch (binding.GetKind())
        {
            case BindingKind.Lambda_Constructor:
            case BindingKind.Lambda_ProcedureMethod:
            case BindingKind.Lambda_FunctionMethod:
            case BindingKind.Lambda_FunctionProperty:
                PopulteTypeBuilder(binding, (int)id, memberInfo);
                break;
            case BindingKind.Lambda_ProcedureProperty:
            case BindingKind.Lambda_Field:
                PopulateAccessorTypeBuilder(binding, (int)id, memberInfo);
                break;
            default:
                throw new ArgumentOutOfRangeException("binding");
        }
    }

    private void PopulteTypeBuilder(MemberBinding binding, int invocationIndex, MemberInfo memberInfo)
    {
        // Emits one block for each argument count from 0 to 5 the parameters accept, plus an
        // object-array block when the count may exceed five.
        for (MethodKind kind = MethodKind.Arity0; kind <= MethodKind.Arity5; kind++)
        {
            if (IsValidArgumentCount(binding, kind))
            {
                EmitMethodOverride(binding, invocationIndex, memberInfo, kind);
            }
        }

        if (IsValidObjectArgumentsArgumentCount(binding))
        {
            EmitGetterBody(binding, invocationIndex, memberInfo);
        }
    }

    private void PopulateAccessorTypeBuilder(MemberBinding binding, int invocationIndex, MemberInfo memberInfo)
    {
        // Procedure properties and fields are read through the Arity0 slot and written through the
        // setter slot.
        if (binding.CanRead())
        {
            EmitMethodOverride(binding, invocationIndex, memberInfo, MethodKind.Arity0);
        }
        if (binding.CanWrite())
        {
            EmitSetterBody(binding, invocationIndex, memberInfo);
        }
    }

    private static bool IsValidArgumentCount(MemberBinding binding, MethodKind kind)
    {
        // Arity n is valid when every parameter from position n on is optional or a param array;
        // fewer than n parameters is valid only with variable arguments. Parameters (a, b = 1)
        // accept arities 1 and 2 but not 0.
        int num = GetKindIndex(kind);

        ParameterSpec[] parameters = binding.GetParameters();

        if (parameters.Length < num)
        {
            return binding.HasVariableArguments();
        }
        for (int num2 = num; num2 < parameters.Length; num2++)
        {
            ParameterSpec parameter = parameters[num2];
            if (!parameter.IsOptional() && !parameter.IsParamArray())
            {
                return false;
            }
        }

        return true;
    }

    private static bool IsValidObjectArgumentsArgumentCount(MemberBinding binding)
    {
        if (binding.HasVariableArguments())
        {
            return true;
        }
        // More than five parameters fit no fixed-arity slot, so such members also get the
        // object-array block.
        return binding.GetParameters().Length > GetKindIndex(MethodKind.Arity5);
    }

    protected static int GetKindIndex(MethodKind kind)
    {
        // Only arity kinds convert, and their integer value is the argument count.
        if (kind > MethodKind.Arity5)
        {
            throw new ArgumentOutOfRangeException("constructedMethod");
        }
        return (int)kind;
    }

    protected static int GetAttributeIndex(DispatchAttribute attribute)
    {
        SignKind callSign = attribute.Sign;

        // Instance signs with 0 to 5 arguments take slots 0 to 5, other instance counts take slot
        // 6, and the static sign takes slot 7.
        switch (callSign)
        {
            case SignKind.Instance:
                int num = attribute.ArgumentCount;
                if ((num >= 0) && (num <= 5))
                {
                    return num;
                }
                return 6;
            case SignKind.Static:
                return 7;
            default:
                throw new ArgumentOutOfRangeException("sign");
        }
    }

    protected Type GetTargetType()
    {
        return targetType;
    }
}
