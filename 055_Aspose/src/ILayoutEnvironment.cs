/*
 * Layout environment exposing mode, error sink, frame layout and a non-generic Hashtable cache.
 */
using System.Collections;

internal interface ILayoutEnvironment
{
	LayoutMode GetMode();

	IErrorSink GetErrorSink();

	ITextFrameLayout GetFrameLayout();

	Hashtable GetCache();
}
