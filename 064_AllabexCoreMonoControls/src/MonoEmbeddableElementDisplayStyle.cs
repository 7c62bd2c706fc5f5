/*
 * Named visual styles for embeddable elements. Default 0 stands for no explicit choice, and the
 * named styles are 1 to 9.
 */
namespace Allabex.Core.MonoControls
{
/// <summary>
/// Enumeration of predefined element appearance styles.
/// </summary>
public enum MonoEmbeddableElementDisplayStyle : int
{
  /// <summary>
  /// Values aren't in time order: Standard 5 sits between two other named styles.
  /// </summary>
  Default               = 0
, Office2000            = 1
, OfficeXP              = 2
, Office2003            = 3
, VisualStudio2005      = 4
, Standard              = 5
, Office2007            = 6
, WindowsVista          = 7
, ScenicRibbon          = 8
, Office2010               = 9

}


}
