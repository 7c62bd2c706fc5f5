/*
 * Turns parsed rule input into style objects. Selectors come from the SelectorFactory or the
 * SelectorConverter, and declarations are looked up by lower-cased property name, parsed as values
 * and collected into a StyleValueStore. A rule with no surviving selector produces null, and so
 * does a block lacking either selectors or values.
 */
using System;
using System.Collections;

internal sealed class RuleSetBuilder
{
	private readonly SelectorFactory selectorFactory;
	private readonly BorderSet2 properties;
	internal RuleSetBuilder(SelectorFactory selectorFactory, BorderSet2 properties)
	{
		this.selectorFactory = selectorFactory;
		this.properties = properties;
	}
	internal RuleSet BuildRule(RuleInput input, StyleContext context)
	{
		Selector[] array = BuildSelectors(input.GetSelectors(), context);
		// Declarations are built even when no selector survives, and the result is then discarded.
		StyleValueStore values = BuildDeclarations(input.GetDeclarations());
		if (array.Length == 0)
		{
			return null;
		}
		return new RuleSet(array, values);
	}
	internal StyleBlock BuildStyleBlock(BlockInput input)
	{
		SelectorList selectors = RuleSetBuilder.BuildSelectorList(input.GetSelectors());
		StyleValueStore values = BuildDeclarations(input.GetDeclarations());
		// BuildSelectorList adds a default rule when the collection is empty, so an empty selector
		// input can still yield a block if that rule converts.
		if (selectors.GetCount() != 0 && values.GetCount() != 0)
		{
			return new StyleBlock(selectors, values);
		}
		return null;
	}
	internal StyleValueStore BuildDeclarations(DeclarationList declarations)
	{
		DeclarationBlockBuilder builder = new DeclarationBlockBuilder();
		foreach (Declaration2 declaration in declarations)
		{
			PropertyDescriptor descriptor = properties.GetProperty(declaration.GetProperty().GetText().ToLowerInvariant());
			// font-family values go through their own parser. A declaration whose parsed value
			// list is empty, or for which the descriptor creates no value, is dropped.
			FontFamilyList values = (descriptor.GetName() == "font-family") ? CssValueParser.ParseFontFamily(declaration.GetValue()) : CssValueParser.Parse(declaration.GetValue());
			if (values.GetCount() != 0)
			{
				StyleValueStore value = descriptor.CreateValue(values, declaration.IsImportant());
				if (value != null)
				{
					builder.Add(value);
				}
			}
		}
		return builder.Build();
	}
	private Selector[] BuildSelectors(SelectorCollection rules, StyleContext context)
	{
		ArrayList arrayList = new ArrayList();
		foreach (StyleRule rule in rules)
		{
			Selector selector = selectorFactory.Create(rule, context);
			if (selector != null)
			{
				arrayList.Add(selector);
			}
		}
		return (Selector[])arrayList.ToArray(typeof(Selector));
	}
	private static SelectorList BuildSelectorList(SelectorCollection rules)
	{
		SelectorList list = new SelectorList();
		// The default StyleRule is added to the caller's collection itself, so the input is
		// changed in place.
		if (rules.GetCount() == 0)
		{
			StyleRule rule = new StyleRule();
			rules.Add(rule);
		}
		foreach (StyleRule current in rules)
		{
			ConvertedSelector converted = SelectorConverter.Convert(current);
			if (converted != null)
			{
				list.Add(converted);
			}
		}
		return list;
	}
}
