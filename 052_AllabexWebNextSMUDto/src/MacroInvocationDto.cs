/*
 * Data carrier holding one macro name string, empty by default.
 */
namespace Allabex.WebNext.SMU.Dto;

public class MacroInvocationDto
{
	public string macroName { get; set; } = "";
}
