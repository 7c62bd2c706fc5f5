/*
 * Output side of report building: each content call names a slot by a target object and a key,
 * where the writer tests, reads, evaluates or sets text, attributes, bytes, streams, objects,
 * hyperlinks, images, options and values. BeginUpdate and EndUpdate form a pair, Reset clears, and
 * GetVisitor and GetTargetType expose a pair visitor and the target type.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;

internal interface IReportWriter
{
	bool HasValue(object target, object key);

	string GetText(object target, object key);

	[AbstractMarker(true)]
	void SetAttributes(object target, object key, IDictionary attributes, object state);

	/// <summary>
	/// Text arrives with an isHtml flag chosen by the caller.
	/// </summary>
	[AbstractMarker(true)]
	void SetText(object target, object key, string text, bool isHtml);

	[AbstractMarker(true)]
	void SetBytes(object target, object key, byte[] data);

	[AbstractMarker(true)]
	void SetStream(object target, object key, Stream stream);

	[AbstractMarker(true)]
	void SetObject(object target, object key, object value);

	[AbstractMarker(true)]
	void SetHyperlink(object target, object key, string address);

	/// <summary>
	/// SetImage has four overloads taking the picture as bytes, a stream, a System.Drawing Image or
	/// a path string, each tagged with an ImageSourceKind.
	/// </summary>
	[AbstractMarker(true)]
	void SetImage(object target, object key, ImageSourceKind kind, byte[] data);

	[AbstractMarker(true)]
	void SetImage(object target, object key, ImageSourceKind kind, Stream stream);

	[AbstractMarker(true)]
	void SetImage(object target, object key, ImageSourceKind kind, Image image);

	[AbstractMarker(true)]
	void SetImage(object target, object key, ImageSourceKind kind, string path);

	void SetOptions(object target, object key, ContentOption[] options);

	/// <summary>
	/// ApplyAt adds a leading integer index to the usual target, key and value.
	/// </summary>
	void ApplyAt(int index, object target, object key, object value);

	void BeginUpdate();

	void EndUpdate();

	/// <summary>
	/// Evaluate returns an object for the slot under an EvaluationMode.
	/// </summary>
	[AbstractMarker(true)]
	object Evaluate(object target, object key, EvaluationMode mode);

	[AbstractMarker(true)]
	void SetValue(object target, object key, object value);

	void Reset();

	IPairVisitor GetVisitor();

	Type GetTargetType();
}
