/*
 * Record that reports its size and writes itself through a BinaryWriter, each in compact or full
 * form.
 */
using System.IO;

internal interface IBinaryRecord
{
	int GetSize(bool compact);

	[AbstractMarker(true)]
	void Write(BinaryWriter writer, bool compact);

	int GetHashCode();
}
