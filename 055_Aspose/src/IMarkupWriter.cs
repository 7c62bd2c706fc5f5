/*
 * Streaming markup writer with start and end pairs for documents, containers and elements, and
 * calls for plain, raw, escaped and CDATA text, attributes, comments, processing instructions and
 * binary data.
 */
using System;

internal interface IMarkupWriter
{
	[AbstractMarker(true)]
	void StartElement(string name);

	[AbstractMarker(true)]
	void EndElement();

	[AbstractMarker(true)]
	void StartDocument(string name);

	[AbstractMarker(true)]
	void EndDocument();

	[AbstractMarker(true)]
	void StartContainer(string name);

	[AbstractMarker(true)]
	void EndContainer();

	[AbstractMarker(true)]
	void WriteText(string text);

	[AbstractMarker(true)]
	void WriteRaw(string text);

	[AbstractMarker(true)]
	void WriteEscapedText(string text, bool preserveSpace);

	void WriteComment(string text);

	void WriteAttribute(string name, string value);

	/// <summary>
	/// Convenience calls write a whole element in one step, with a string, DateTime or int value.
	/// </summary>
	void WriteElement(string name, string value);

	void WriteDateElement(string name, DateTime value);

	void WriteIntElement(string name, int value);

	[AbstractMarker(true)]
	void WriteCData(string text);

	/// <summary>
	/// Attributes can be written plain by name or qualified with a namespace prefix.
	/// </summary>
	[AbstractMarker(true)]
	void WriteNamespacedAttribute(string prefix, string name, string value);

	[AbstractMarker(true)]
	void WriteProcessingInstruction(string name, string value);

	/// <summary>
	/// Binary content comes either from a whole Stream or from a byte array slice given by offset
	/// and count.
	/// </summary>
	[AbstractMarker(true)]
	void WriteStream(System.IO.Stream stream);

	[AbstractMarker(true)]
	void WriteBytes(byte[] data, int offset, int count);
}
