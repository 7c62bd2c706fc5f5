/*
 * Text trimming modes. Each WithLineLimit member is its plain counterpart plus 6, so None 1
 * becomes 7 and Word 6 becomes 12. Default 0 has no line-limit form.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoTextTrimming : int
    {
     Default = 0
      ,None = 1
      ,Character = 2
      ,EllipsisCharacter = 3
      ,EllipsisPath = 4
      ,EllipsisWord = 5
      ,Word = 6
      ,NoneWithLineLimit = 7
      ,CharacterWithLineLimit = 8
      ,EllipsisCharacterWithLineLimit = 9
      ,EllipsisPathWithLineLimit = 10
      ,EllipsisWordWithLineLimit = 11
      ,WordWithLineLimit = 12

    }
}
