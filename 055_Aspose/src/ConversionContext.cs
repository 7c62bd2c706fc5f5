/*
 * Holds the shared state for converting one SVG document: element markup keyed by id, brush
 * definitions keyed by id, caches of built shapes and extracted text, and two parallel stacks of
 * shape groups and their states. SvgElement instances built for referenced elements reuse the same
 * context, so lookups, caches and the scope stacks span the whole conversion. PushScope and
 * PopScope must be called in pairs, because each one pushes or pops both stacks together.
 * CurrentScope and CurrentState read the tops of those stacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using Aspose.Words;

internal sealed class ConversionContext
{
	private readonly Document document;

	private readonly Hashtable elementTexts;

	private readonly Hashtable definitions;

	private readonly Hashtable elementCache = new Hashtable();

	private readonly Hashtable textCache = new Hashtable();

	private readonly ResourceProvider resourceProvider;

	private readonly string baseUri;

	private readonly IWarningCallback warningCallback;

	private readonly Stack scopeStack = new Stack();

	private readonly Stack stateStack = new Stack();

	private IValueParser styleValues;

	/// <summary>
	/// Starts with empty id maps; the other constructor lets callers pass maps that are already
	/// filled or shared with another context.
	/// </summary>
	public ConversionContext(Document document, string baseUri, ResourceProvider resourceProvider, IWarningCallback warningCallback)
		: this(document, baseUri, resourceProvider, warningCallback, new Hashtable(), new Hashtable())
	{
	}

	public ConversionContext(Document document, string baseUri, ResourceProvider resourceProvider, IWarningCallback warningCallback, Hashtable elementTexts, Hashtable definitions)
	{
		// A null document fails at once with ArgumentException, before any field is set.
		if (document == null)
		{
			throw new ArgumentException("Document cannot be null.");
		}
		this.document = document;
		this.baseUri = baseUri;
		this.resourceProvider = ((resourceProvider == null) ? new ResourceProvider() : resourceProvider);
		this.warningCallback = warningCallback;
		this.elementTexts = elementTexts;
		this.definitions = definitions;
		// A root group is pushed so CurrentScope and CurrentState are non-null from the start; its
		// state is a new ScopeState because no state exists yet.
		PushScope(new ChartShapeGroup());
	}

	/// <summary>
	/// The warning is dropped when no callback was given, and its source is always reported as
	/// unknown.
	/// </summary>
	internal void Warn(WarningType warningType, string description)
	{
		if (warningCallback != null)
		{
			warningCallback.Warning(new WarningInfo(warningType, WarningSource.Unknown, description));
		}
	}

	internal void AddToScope(DrawingSource source)
	{
		CurrentScope().method_5(source);
	}

	/// <summary>
	/// Markup is recorded under its id only when the id passes the classifier check; a repeated id
	/// replaces the earlier text.
	/// </summary>
	internal void RegisterUrl(string text, string id)
	{
		if (CharacterClassifier.smethod_3(id))
		{
			elementTexts[id] = text;
		}
	}

	internal void RegisterDefinition(BrushBase brush, string id)
	{
		if (CharacterClassifier.smethod_3(id))
		{
			definitions[id] = brush;
		}
	}

	/// <summary>
	/// Builds a shape from the referenced element's markup on first request and caches it by the
	/// stripped url. When no markup passes the check, nothing is cached, so the call returns null
	/// and a later call tries again.
	/// </summary>
	internal ChartPathShape GetElement(string url)
	{
		url = StripUrl(url);
		if (elementCache[url] == null)
		{
			string text = ResolveElementText(url);
			if (CharacterClassifier.smethod_3(text))
			{
				SvgElement element = new SvgElement(text, this);
				elementCache[url] = ElementFactory.smethod_1(element);
			}
		}
		return (ChartPathShape)elementCache[url];
	}

	/// <summary>
	/// Looks up the key produced by PathUtility, then retries with leading '#' characters trimmed,
	/// so a key of '#grad' also finds a brush stored under 'grad'.
	/// </summary>
	internal BrushBase GetDefinition(string url)
	{
		url = StripUrl(url);
		string text = PathUtility.smethod_3(url);
		BrushBase brush = (BrushBase)definitions[text];
		if (brush == null)
		{
			brush = (BrushBase)definitions[text.TrimStart('#')];
		}
		return brush;
	}

	/// <summary>
	/// Extracts text in a throwaway scope: the element is preloaded into a fresh group, its value
	/// is read, and the group is popped so the caller's scope is restored. Only text that passes
	/// the check is cached.
	/// </summary>
	internal string GetText(string url)
	{
		url = StripUrl(url);
		if (textCache[url] == null)
		{
			PushScope(new ChartShapeGroup());
			PreloadElement(url);
			string text = ScopeValueReader.smethod_0(CurrentScope());
			if (CharacterClassifier.smethod_3(text))
			{
				textCache[url] = text;
			}
			PopScope();
		}
		return (string)textCache[url];
	}

	internal void PreloadElement(string url)
	{
		string text = ResolveElementText(url);
		if (CharacterClassifier.smethod_3(text))
		{
			SvgElement element = new SvgElement(text, this);
			ElementPreprocessor.smethod_1(element);
		}
	}

	private string ResolveElementText(string url)
	{
		if (!CharacterClassifier.smethod_3(url))
		{
			return null;
		}
		url = StripUrl(url);
		string key = PathUtility.smethod_3(url);
		return (string)elementTexts[key];
	}

	/// <summary>
	/// Unwraps a CSS url() reference, so 'url(#grad)' becomes '#grad'; strings that do not start
	/// with 'url' pass through unchanged.
	/// </summary>
	private static string StripUrl(string url)
	{
		if (url.StartsWith("url"))
		{
			System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("url\\(([^\\(\\)]+)\\)");
			System.Text.RegularExpressions.Match match = regex.Match(url);
			url = match.Groups[1].Value;
		}
		return url;
	}

	internal void PushScope(ChartShapeGroup group)
	{
		scopeStack.Push(group);
		// Each new state is derived from the one beneath it through method_5, so a nested scope
		// starts from the enclosing scope's state.
		ScopeState item = ((CurrentState() == null) ? new ScopeState(this) : CurrentState().method_5());
		stateStack.Push(item);
	}

	internal void PopScope()
	{
		scopeStack.Pop();
		stateStack.Pop();
	}

	internal byte[] GetResourceBytes(string uri)
	{
		return resourceProvider.method_0(baseUri, uri);
	}

	internal ChartShapeGroup CurrentScope()
	{
		if (scopeStack.Count <= 0)
		{
			return null;
		}
		return (ChartShapeGroup)scopeStack.Peek();
	}

	internal ScopeState CurrentState()
	{
		if (stateStack.Count <= 0)
		{
			return null;
		}
		return (ScopeState)stateStack.Peek();
	}

	internal IValueParser GetStyleValues()
	{
		return styleValues;
	}

	internal void SetStyleValues(IValueParser values)
	{
		styleValues = values;
	}

	internal IWarningCallback GetWarningCallback()
	{
		return warningCallback;
	}

	internal Document GetDocument()
	{
		return document;
	}
}
