/*
 * Names the hatch patterns a background fill can use, as int values running from Default 0 to
 * SolidDiamond 54. Every value maps to one name except 6. Code that stores, compares or switches
 * on these numbers depends on them staying fixed.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoBackHatchStyle : int
    {

      Default                   = 0,
      None                      = 1,
      Horizontal                = 2,
      Vertical                  = 3,
      ForwardDiagonal           = 4,
      BackwardDiagonal          = 5,
      Cross                     = 6,
      /// <summary>
      /// LargeGrid has the same value as Cross (6). The two names cannot be told apart at runtime,
      /// and ToString on 6 may return either name, so a switch can't list both.
      /// </summary>
      LargeGrid                 = 6,
      /// <summary>
      /// Numbering goes on from 7 after the shared 6, so every later member is one below its
      /// position in the list.
      /// </summary>
      DiagonalCross             = 7,
      Percent05                 = 8,
      Percent10                 = 9,
      Percent20                 = 10,
      Percent25                 = 11,
      Percent30                 = 12,
      Percent40                 = 13,
      Percent50                 = 14,
      Percent60                 = 15,
      Percent70                 = 16,
      Percent75                 = 17,
      Percent80                 = 18,
      Percent90                 = 19,
      LightDownwardDiagonal     = 20,
      LightUpwardDiagonal       = 21,
      DarkDownwardDiagonal      = 22,
      DarkUpwardDiagonal        = 23,
      WideDownwardDiagonal      = 24,
      WideUpwardDiagonal        = 25,
      LightVertical             = 26,
      LightHorizontal           = 27,
      NarrowVertical            = 28,
      NarrowHorizontal          = 29,
      DarkVertical              = 30,
      DarkHorizontal            = 31,
      DashedDownwardDiagonal    = 32,
      DashedUpwardDiagonal      = 33,
      DashedHorizontal          = 34,
      DashedVertical            = 35,
      SmallConfetti             = 36,
      LargeConfetti             = 37,
      ZigZag                    = 38,
      Wave                      = 39,
      DiagonalBrick             = 40,
      HorizontalBrick           = 41,
      Weave                     = 42,
      Plaid                     = 43,
      Divot                     = 44,
      DottedGrid                = 45,
      DottedDiamond             = 46,
      Shingle                   = 47,
      Trellis                   = 48,
      Sphere                    = 49,
      SmallGrid                 = 50,
      SmallCheckerBoard         = 51,
      LargeCheckerBoard         = 52,
      OutlinedDiamond           = 53,
      SolidDiamond              = 54
    }

}
