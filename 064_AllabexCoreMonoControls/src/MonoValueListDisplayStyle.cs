/*
 * What a value-list item shows: its data value, its display text, a picture, or text or value with
 * a picture.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoValueListDisplayStyle : int
    {
      Default               = 0
      ,DataValue            = 1
      ,DataValueAndPicture  = 2
      ,DisplayText          = 3
      ,DisplayTextAndPicture= 4
      ,Picture              = 5
    }
}
