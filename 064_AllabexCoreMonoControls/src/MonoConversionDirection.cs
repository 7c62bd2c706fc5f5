namespace Allabex.Core.MonoControls
{
    public enum MonoConversionDirection : int
    {
       /// <summary>
       /// Values pair up in opposite directions: 0 and 1 between display and editor, 2 and 3
       /// between owner and editor.
       /// </summary>
       DisplayToEditor = 0
      ,EditorToDisplay = 1
      ,OwnerToEditor   = 2
      ,EditorToOwner   = 3
       /// <summary>
       /// A value leaving the editor for its owner (the same as <see cref="EditorToOwner"/>).
       /// </summary>
      ,Egress          = EditorToOwner

    }
}
