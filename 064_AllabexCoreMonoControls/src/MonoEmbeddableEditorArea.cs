/*
 * Names the areas of an embeddable editor, from Default 0 to NullText 9. Custom 8 covers areas
 * outside the named ones.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoEmbeddableEditorArea : int
    {
     Default        = 0
     ,Text           = 1
     ,Label          = 2
     ,Prompt         = 3
     ,Button         = 4
     ,MaskLiterals   = 5
     ,Fill           = 6
     ,DropDown       = 7
     ,Custom         = 8
     ,NullText       = 9  
    
    }
}
