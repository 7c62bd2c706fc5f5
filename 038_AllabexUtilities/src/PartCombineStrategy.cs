/*
 * Declares a two-member choice, ValidateSeparator or Linearization, which holds no behavior of its
 * own.
 */
namespace Allabex.Utilities;

public enum PartCombineStrategy
{
    ValidateSeparator,
    Linearization
}
