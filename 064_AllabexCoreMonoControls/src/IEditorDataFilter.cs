/*
 * Contract that converts a value described by its conversion arguments into an object.
 */
using System;

namespace Allabex.Core.MonoControls
{
    public interface IEditorDataFilter
    {
        object Convert(EditorDataFilterConvertArgs conversionArgs);
    }
}
