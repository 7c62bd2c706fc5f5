/*
 * Three preview modes: False is 0, True is 1 and Pdf is 2.
 */
namespace Allabex.WebNext.Core;
public enum PreviewPrimaryImage
{
    False = 0,
    True = 1,
    Pdf = 2
}
