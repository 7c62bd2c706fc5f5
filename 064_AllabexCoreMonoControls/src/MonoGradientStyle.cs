/*
 * Gradient fill styles from Default 0 to VerticalWithGlassLeft50 38. The 24 glass styles come in
 * two blocks of 12 (11–22 and 23–34), and each is ordered by side (Top, Bottom, Left, Right) and
 * then by 20, 37 and 50. Styles 35 to 38 combine a plain direction with a 50 glass side.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoGradientStyle: int 
    {
       /// <summary>
       /// A glass style value is 11 + 3 × side + size, where side runs Top 0 to Right 3 and size is
       /// 0, 1 or 2 for 20, 37 and 50. For example GlassLeft37 = 11 + 6 + 1 = 18, and adding 12
       /// gives its Bright form, 30.
       /// </summary>
       Default                 = 0
      ,None                    = 1
      ,Vertical                = 2
      ,Horizontal              = 3
      ,BackwardDiagonal        = 4
      ,ForwardDiagonal         = 5
      ,HorizontalBump          = 6
      ,VerticalBump            = 7
      ,Circular                = 8
      ,Rectangular             = 9
      ,Elliptical              = 10  
      ,GlassTop20              = 11
      ,GlassTop37              = 12
      ,GlassTop50              = 13
      ,GlassBottom20           = 14
      ,GlassBottom37           = 15
      ,GlassBottom50           = 16
      ,GlassLeft20             = 17
      ,GlassLeft37             = 18
      ,GlassLeft50             = 19
      ,GlassRight20            = 20
      ,GlassRight37            = 21
      ,GlassRight50            = 22
      ,GlassTop20Bright        = 23
      ,GlassTop37Bright        = 24
      ,GlassTop50Bright        = 25
      ,GlassBottom20Bright     = 26
      ,GlassBottom37Bright     = 27
      ,GlassBottom50Bright     = 28
      ,GlassLeft20Bright       = 29
      ,GlassLeft37Bright       = 30
      ,GlassLeft50Bright       = 31
      ,GlassRight20Bright      = 32
      ,GlassRight37Bright      = 33
      ,GlassRight50Bright      = 34
      ,HorizontalWithGlassTop50    = 35
      ,VerticalWithGlassRight50    = 36
      ,HorizontalWithGlassBottom50 = 37
      ,VerticalWithGlassLeft50     = 38                                  

    }
}
