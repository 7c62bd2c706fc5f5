/// <summary>
/// Doubly linked span with settable previous and next links, start and length, and Detach to unlink
/// it.
/// </summary>
internal interface ILinkedSpan
{
	ILinkedSpan GetPrevious();

	void SetPrevious(ILinkedSpan previous);

	ILinkedSpan GetNext();

	void SetNext(ILinkedSpan next);

	int GetStart();

	void SetStart(int start);

	int GetLength();

	void SetLength(int length);

	bool IsEmpty();

	void Detach();
}
