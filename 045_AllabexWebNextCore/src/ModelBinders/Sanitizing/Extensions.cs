/*
 * Builds a per-type key string, prefixed "SanitizingApplied:", from the type's full name.
 */
using System;

namespace Allabex.WebNext.Core.ModelBinders.Sanitizing;

public static class Extensions
{
    public static string GetMarkerKey(this Type modelType) => 
        $"SanitizingApplied:{modelType.FullName}";
}
