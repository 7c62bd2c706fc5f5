/*
 * Named pseudo part of a selector that matches every element and property, always ends a compound
 * selector, and reports the fixed version 0.0.1.
 */
using System;

internal sealed class PseudoSelector : SelectorComponent
{
	private readonly PseudoKind kind;
	private readonly string name;
	internal PseudoSelector(PseudoKind kind, string name)
	{
		this.kind = kind;
		this.name = name;
	}
	internal override bool Matches(IHtmlElement element, PropertyKind propertyKind)
	{
		return true;
	}
	internal override PseudoKind Kind
	{
		get
		{
			return kind;
		}
	}
	internal override ThreePartVersion Version
	{
		get
		{
			return version;
		}
	}
	internal override string Format(bool legacySyntax)
	{
		// Only these four kinds may use the single-colon legacy form. Example: Before with
		// legacySyntax gives ":" plus the name, and every other case gives "::".
		bool flag = kind == PseudoKind.Before || kind == PseudoKind.After || kind == PseudoKind.FirstLine || kind == PseudoKind.FirstLetter;
		string text = (!legacySyntax || !flag) ? "::" : ":";
		return text + name;
	}
	internal override bool IsTerminal()
	{
		return true;
	}
	protected override string GetBaseName()
	{
		return name;
	}
	private static readonly ThreePartVersion version = new ThreePartVersion(0, 0, 1);
}
