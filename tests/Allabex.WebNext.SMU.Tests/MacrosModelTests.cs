/*
 * Looks up a macro by the name a client would invoke and parses it as XML. It checks that every
 * Function in the script is DisableControlsByValues, that one of them is conditioned on owner_key,
 * and that the script targets that control.
 */
using System.Xml;
using Allabex.WebNext.SMU.Dto;
using Allabex.WebNext.SMU.Models;
using Xunit;

namespace Allabex.WebNext.SMU.Tests;

public class MacrosModelTests
{
	[Fact]
	public void MacroByInvocationName_IsAScriptOfDisableControlsByValues()
	{
		var dto = new MacroInvocationDto { macroName = "MsuEgrpSubHistDocLoad" };
		var doc = new XmlDocument();
		doc.LoadXml(MacrosModel.Dictionary[dto.macroName]);

		var functions = doc.SelectNodes("/Functions/Function");
		Assert.True(functions.Count > 0);
		Assert.All(functions.Cast<XmlElement>(), f => Assert.Equal("DisableControlsByValues", f.GetAttribute("Name")));
		Assert.Contains(functions.Cast<XmlElement>(), f => f.GetAttribute("Condition") == "{2.owner_key}=1");
		// SelectSingleNode returns only the first match in document order, so this checks the
		// ctrlName of the first Function only.
		Assert.Equal("2.owner_key", doc.SelectSingleNode("/Functions/Function/Param[@Name='ctrlName']/Value").InnerText.Trim());
	}
}
