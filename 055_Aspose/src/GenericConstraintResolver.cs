/*
 * Resolves type references and constraints. References or constraints that look like simple
 * generic names go to the generic resolver cached for the matching type definition, and everything
 * else goes to the base resolver. Resolved references are recorded only for uses that are neither
 * declarations nor definitions. An unbound generic constraint with no matching resolver throws.
 */
using System;
using System.Collections;

internal sealed class GenericConstraintResolver : ReferenceResolverBase {
    private readonly ResolverCache cache;

    public GenericConstraintResolver(TypeDefinition typeDefinition, ResolverCache resolverCache)
        : base(typeDefinition) {
        this.cache = resolverCache;
    }

    protected override void ResolveReferenceEntry(ReferenceEntry entry, ArrayList list) {
        if (!IsGenericReference(entry.method_6())) {
            base.ResolveReferenceEntry(entry, list);
            return;
        }

        var kind = entry.method_0();
        // Declarations and definitions of generic references are skipped entirely rather than
        // handed to the base resolver.
        if (kind == ReferenceKind.Declaration)
            return;
        if (kind == ReferenceKind.Definition)
            return;

        ResolvedReference resolved = new ResolvedReference(entry.method_6());
        resolved.method_1(method_5(entry));
        // The reference is registered before the resolver lookup, so it is recorded even when no
        // resolver is found.
        method_21().method_42().method_4(resolved);
        GenericResolver resolver = FindGenericResolver(entry.method_6());
        if (resolver != null) {
            resolver.method_1(resolved);
        }
    }

    /// <summary>
    /// Returns the cache entry of the first type definition whose method_19 value equals the
    /// reference's method_4 value, or null when none match.
    /// </summary>
    private GenericResolver FindGenericResolver(TypeReference typeReference) {
        foreach (TypeDefinition typeDefinition in method_21().method_22()) {
            if (typeDefinition.method_19() == typeReference.method_4()) {
                return (GenericResolver)cache.method_6()[typeDefinition];
            }
        }
        return null;
    }

    private bool IsGenericReference(TypeReference typeReference) {
        bool flag = ReferenceHelpers.smethod_4(typeReference.method_0()) || ReferenceHelpers.smethod_5(typeReference.method_0());
        return flag && IsSimpleGenericName(typeReference);
    }

    private bool IsSimpleGenericName(TypeReference typeReference) {
        if (typeReference.method_2() != TypeReferenceModifier.None) {
            return false;
        }
        bool flag = !CharacterClassifier.smethod_3(typeReference.method_4());
        // The double negation reduces to returning the smethod_3 result for the method_4 value.
        return !flag;
    }

    protected override void ResolveConstraint(ConstraintReference constraint) {
        // Constraints that are already bound are left unchanged.
        if (constraint.method_1() != null) {
            return;
        }
        if (IsGenericConstraint(constraint.method_0())) {
            GenericResolver resolver = FindGenericResolver(constraint.method_0());
            if (resolver == null) {
                throw new System.InvalidOperationException("Invalid constraint reference.");
            }
            constraint.method_2(resolver.method_15(constraint.method_0().method_0()));
            return;
        }
        base.ResolveConstraint(constraint);
    }

    private bool IsGenericConstraint(TypeReference typeReference) {
        // Differs from IsGenericReference only in testing smethod_3 instead of smethod_5.
        bool flag = ReferenceHelpers.smethod_4(typeReference.method_0()) || ReferenceHelpers.smethod_3(typeReference.method_0());
        return flag && IsSimpleGenericName(typeReference);
    }
}
