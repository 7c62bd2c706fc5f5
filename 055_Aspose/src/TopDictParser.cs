/*
 * Converts between the byte form of a CFF top dict and the operator map wrapped by TopDict.
 * ParseTopDict passes the bytes through ReadEntry, which decodes each operand into the
 * CffDictReader and stores an operator when an operator byte arrives. For writing,
 * GetSortedOperators orders keys by their rank in OperatorOrder, and WriteEntry encodes operands
 * in the shortest integer form or as packed nibbles. Offset operators are the exception and always
 * use the five-byte integer form.
 */
using System;
using System.Collections;
using System.Text;

/// <summary>
/// Parses and encodes the operators and operands of a CFF top dict.
/// </summary>
internal sealed partial class TopDictParser
{
	/// <summary>
	/// Maps each operator key to its rank in the written dict; keys of 1200 and above stand for
	/// escaped two-byte operators.
	/// </summary>
	private static readonly OperatorCodeMap OperatorOrder;
	private static readonly int[] OffsetOperators;

	static TopDictParser()
	{
		// The operands of these operators are always written as five-byte integers, so their
		// encoded length stays the same whatever the offset values are.
		OffsetOperators = new int[] { 15, 16, 17, 18, 19, 1236, 1237 };
		OperatorOrder = new OperatorCodeMap();
		// Ranks 0 and 1 put keys 1220 and 1230 first; 1230 is the key that TopDict.IsCidFont
		// tests.
		OperatorOrder.Add(1220, 0);
		OperatorOrder.Add(1230, 1);
		OperatorOrder.Add(0, 2);
		OperatorOrder.Add(1, 3);
		OperatorOrder.Add(1200, 4);
		OperatorOrder.Add(2, 5);
		OperatorOrder.Add(3, 6);
		OperatorOrder.Add(4, 7);
		OperatorOrder.Add(1201, 8);
		OperatorOrder.Add(1202, 9);
		OperatorOrder.Add(1203, 10);
		OperatorOrder.Add(1204, 11);
		OperatorOrder.Add(1205, 12);
		OperatorOrder.Add(1206, 13);
		OperatorOrder.Add(1207, 14);
		OperatorOrder.Add(13, 15);
		OperatorOrder.Add(5, 16);
		OperatorOrder.Add(1208, 17);
		OperatorOrder.Add(14, 18);
		OperatorOrder.Add(15, 19);
		OperatorOrder.Add(16, 20);
		OperatorOrder.Add(17, 21);
		OperatorOrder.Add(1221, 22);
		OperatorOrder.Add(1222, 23);
		OperatorOrder.Add(1223, 24);
		OperatorOrder.Add(1231, 25);
		OperatorOrder.Add(1232, 26);
		OperatorOrder.Add(1233, 27);
		OperatorOrder.Add(1234, 28);
		OperatorOrder.Add(1235, 29);
		OperatorOrder.Add(1237, 30);
		OperatorOrder.Add(1236, 31);
		OperatorOrder.Add(1238, 32);
		OperatorOrder.Add(18, 33);
		OperatorOrder.Add(6, 34);
		OperatorOrder.Add(7, 35);
		OperatorOrder.Add(8, 36);
		OperatorOrder.Add(9, 37);
		OperatorOrder.Add(1209, 38);
		OperatorOrder.Add(1210, 39);
		OperatorOrder.Add(1211, 40);
		OperatorOrder.Add(10, 41);
		OperatorOrder.Add(11, 42);
		OperatorOrder.Add(1212, 43);
		OperatorOrder.Add(1213, 44);
		OperatorOrder.Add(1214, 45);
		OperatorOrder.Add(1217, 46);
		OperatorOrder.Add(1218, 47);
		OperatorOrder.Add(1219, 48);
		OperatorOrder.Add(20, 49);
		OperatorOrder.Add(21, 50);
		OperatorOrder.Add(19, 51);
	}

	public TopDictParser()
	{
	}

	public static TopDict ParseTopDict(byte[] data)
	{
		CffDictReader reader = new CffDictReader(data);
		while (!reader.IsAtEnd())
		{
			// Each operand is added to the reader and StoreOperator runs when an operator byte
			// arrives; GetEntries then yields the collected map.
			ReadEntry(reader);
		}
		return new TopDict(reader.GetEntries());
	}

	private static int[] GetSortedOperators(TopDict topDict)
	{
		// The array is sized to the entry count and filled in the map's own order before sorting.
		int[] operators = new int[topDict.GetDict().GetCount()];
		int i, count;
		ShapeCollectionIndex.ShapeCollectionEnumerator entries = topDict.GetDict().GetEnumerator();
		count = 0;
		while (entries.MoveNext())
		{
			operators[count] = entries.GetCurrentKey();
			count++;
		}
		bool swapped;
		// Bubble sort: passes swap neighbours that IsInOrder rejects, and sorting stops once a
		// full pass swaps nothing.
		do
		{
			swapped = false;
			for (i = 0; i < operators.Length - 1; i++)
			{
				if (!IsInOrder(operators[i], operators[i + 1]))
				{
					int temp = operators[i];
					operators[i] = operators[i + 1];
					operators[i + 1] = temp;
					swapped = true;
				}
			}
		}
		while (swapped);
		return operators;
	}

	private static void ReadEntry(CffDictReader reader)
	{
		byte b = reader.ReadByte();
		// Bytes 0 to 21 are operators, 32 to 254 are compact integers, and 28, 29 and 30 prefix
		// short, long and real operands; bytes 22 to 27, 31 and 255 are consumed without effect.
		if (b >= 0 && b <= 21)
		{
			ReadOperator(b, reader);
			return;
		}
		if (b >= 32 && b <= 246)
		{
			ReadSingleByteInt(b, reader);
			return;
		}
		if (b >= 247 && b <= 250)
		{
			ReadPositiveTwoByteInt(b, reader);
			return;
		}
		if (b >= 251 && b <= 254)
		{
			ReadNegativeTwoByteInt(b, reader);
			return;
		}
		if (b == 28)
		{
			ReadShortInt(reader);
			return;
		}
		if (b == 29)
		{
			ReadLongInt(reader);
			return;
		}
		if (b == 30)
		{
			ReadReal(reader);
		}
	}

	private static void WriteEntry(ByteWriter writer, int op, ArrayList operands)
	{
		if (!IsValidOperator(op))
		{
			throw new InvalidOperationException("Invalid operator.");
		}
		// For offset operators a non-int operand throws instead of using another encoding.
		bool isOffset = IsOffsetOperator(op);
		foreach (object operand in operands)
		{
			if (!isOffset)
			{
				WriteOperand(writer, operand);
			}
			else
			{
				if (!(operand is int))
				{
					throw new InvalidOperationException("Unsupported operand type.");
				}
				WriteLongInt(writer, (int)operand);
			}
		}
		// Operands come before their operator, which is the order ReadEntry expects when reading.
		WriteOperator(writer, op);
	}

	private static bool IsValidOperator(int op)
	{
		// 12 alone is the escape byte, so it is excluded, and keys 1200 to 1455 cover escape 12
		// followed by any second byte from 0 to 255.
		if (op >= 0 && op <= 21 && op != 12)
		{
			return true;
		}
		if (op >= 1200 && op <= 1455)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Operands of offset operators are always written in the five byte form.
	/// </summary>
	private static bool IsOffsetOperator(int op)
	{
		foreach (int offsetOperator in OffsetOperators)
		{
			if (op == offsetOperator)
			{
				return true;
			}
		}
		return false;
	}

	private static void ReadOperator(byte b, CffDictReader reader)
	{
		if (b == 12)
		{
			// Escape byte 12 followed by 30 becomes key 1230.
			reader.StoreOperator(1200 + reader.ReadByte());
			return;
		}
		reader.StoreOperator(b);
	}

	private static void WriteOperator(ByteWriter writer, int op)
	{
		// Keys from 1200 up are split back into escape byte 12 and the key minus 1200.
		if (op >= 1200)
		{
			writer.WriteByte(12);
			writer.WriteByte((byte)(op - 1200));
			return;
		}
		writer.WriteByte((byte)op);
	}

	private static void WriteOperand(ByteWriter writer, object operand)
	{
		if (operand is int)
		{
			WriteInt(writer, (int)operand);
			return;
		}
		// Only int and double operands can be written; anything else throws.
		if (!(operand is double))
		{
			throw new InvalidOperationException("Unsupported operand type.");
		}
		WriteReal(writer, (double)operand);
	}

	private static void WriteInt(ByteWriter writer, int value)
	{
		// The shortest form is chosen; 500 takes two bytes, 5000 takes three with prefix 28, and
		// 100000 takes five with prefix 29.
		if (value >= -107 && value <= 107)
		{
			WriteSingleByteInt(writer, value);
			return;
		}
		if (value >= 108 && value <= 1131)
		{
			WritePositiveTwoByteInt(writer, value);
			return;
		}
		if (value >= -1131 && value <= -108)
		{
			WriteNegativeTwoByteInt(writer, value);
			return;
		}
		if (value >= -32768 && value <= 32767)
		{
			WriteShortInt(writer, value);
			return;
		}
		WriteLongInt(writer, value);
	}

	private static void ReadSingleByteInt(byte b, CffDictReader reader)
	{
		reader.AddIntOperand(DecodeSingleByteInt(b));
	}

	private static void WriteSingleByteInt(ByteWriter writer, int value)
	{
		// A value is stored as value + 139, so -107 becomes 32, 0 becomes 139 and 107 becomes 246.
		short encoded = (short)(value + 139);
		writer.WriteByte((byte)encoded);
	}

	private static int DecodeSingleByteInt(int b0)
	{
		return b0 - 139;
	}

	private static void ReadPositiveTwoByteInt(byte b, CffDictReader reader)
	{
		byte b1 = reader.ReadByte();
		reader.AddIntOperand(DecodePositiveTwoByteInt(b, b1));
	}

	private static void WritePositiveTwoByteInt(ByteWriter writer, int value)
	{
		// For 500, 500 - 108 = 392 gives b0 = 392 / 256 + 247 = 248 and b1 = 136; decoding gives
		// (248 - 247) * 256 + 136 + 108 = 500.
		short b0 = (short)((value - 108) / 256 + 247);
		short b1 = (short)((value - 108) % 256);
		writer.WriteByte((byte)b0);
		writer.WriteByte((byte)b1);
	}

	private static int DecodePositiveTwoByteInt(int b0, int b1)
	{
		return (b0 - 247) * 256 + b1 + 108;
	}

	private static void ReadNegativeTwoByteInt(byte b, CffDictReader reader)
	{
		byte b1 = reader.ReadByte();
		reader.AddIntOperand(DecodeNegativeTwoByteInt(b, b1));
	}

	private static void WriteNegativeTwoByteInt(ByteWriter writer, int value)
	{
		// For -500, 392 gives b0 = 252 and b1 = 136; decoding gives -(252 - 251) * 256 - 136 - 108
		// = -500.
		short b0 = (short)((-value - 108) / 256 + 251);
		short b1 = (short)((-value - 108) % 256);
		writer.WriteByte((byte)b0);
		writer.WriteByte((byte)b1);
	}

	private static int DecodeNegativeTwoByteInt(int b0, int b1)
	{
		return -(b0 - 251) * 256 - b1 - 108;
	}

	private static void ReadShortInt(CffDictReader reader)
	{
		byte b1 = reader.ReadByte();
		byte b2 = reader.ReadByte();
		// The big-endian pair is cast to short, so the sign is kept: 0xFF 0x9C reads as -100.
		reader.AddIntOperand((short)(b1 << 8 | b2));
	}

	private static void WriteShortInt(ByteWriter writer, int value)
	{
		writer.WriteByte(28);
		writer.WriteInt16((short)value);
	}

	private static void ReadLongInt(CffDictReader reader)
	{
		byte b1 = reader.ReadByte();
		byte b2 = reader.ReadByte();
		byte b3 = reader.ReadByte();
		byte b4 = reader.ReadByte();
		// A big-endian 32-bit value; when the top bit is set, the int shifts make it negative.
		reader.AddIntOperand(b1 << 24 | b2 << 16 | b3 << 8 | b4);
	}

	private static void WriteLongInt(ByteWriter writer, int value)
	{
		writer.WriteByte(29);
		writer.WriteInt32(value);
	}

	private static void ReadReal(CffDictReader reader)
	{
		ArrayList nibbles = ReadNibbles(reader);
		reader.AddRealOperand(NibblesToDouble(nibbles));
	}

	/// <summary>
	/// Reads the nibbles of a real operand up to the end nibble.
	/// </summary>
	private static ArrayList ReadNibbles(CffDictReader reader)
	{
		ArrayList nibbles = new ArrayList();
		while (true)
		{
			byte b = reader.ReadByte();
			// Each byte carries two nibbles, high one first, and nibble 15 ends the number in
			// either half.
			int high = (b & 240) >> 4;
			int low = b & 15;
			if (high == 15)
			{
				break;
			}
			nibbles.Add(high);
			if (low == 15)
			{
				break;
			}
			nibbles.Add(low);
		}
		return nibbles;
	}

	/// <summary>
	/// Nibbles map to digits, '.', 'E', "E-" and '-', and nibble 13 or any unlisted value throws;
	/// nibbles 1, 10, 2, 5 give "1.25".
	/// </summary>
	private static double NibblesToDouble(ArrayList nibbles)
	{
		StringBuilder text = new StringBuilder();
		foreach (int nibble in nibbles)
		{
			switch (nibble)
			{
				case 0:
				case 1:
				case 2:
				case 3:
				case 4:
				case 5:
				case 6:
				case 7:
				case 8:
				case 9:
					text.Append(NumberParser.IntToString(nibble));
					break;
				case 10:
					text.Append('.');
					break;
				case 11:
					text.Append('E');
					break;
				case 12:
					text.Append("E-");
					break;
				case 14:
					text.Append('-');
					break;
				default:
					throw new ArgumentException("Invalid nibble value.");
			}
		}
		return NumberParser.ParseDouble(text.ToString());
	}

	private static void WriteReal(ByteWriter writer, double value)
	{
		ArrayList nibbles;
		int i, j;
		string text = NumberParser.DoubleToString(value);
		nibbles = new ArrayList();
		i = 0;
		while (i < text.Length)
		{
			char c = text[i++];
			switch (c)
			{
				case '-':
					nibbles.Add(14);
					break;
				case '.':
					nibbles.Add(10);
					break;
				case '0':
				case '1':
				case '2':
				case '3':
				case '4':
				case '5':
				case '6':
				case '7':
				case '8':
				case '9':
					nibbles.Add(c - '0');
					break;
				case 'E':
					// After 'E', a '-' becomes nibble 12 and a '+' becomes plain 11; the next
					// character is consumed only when it is a sign.
					if (text[i] == '-')
					{
						nibbles.Add(12);
						i++;
					}
					else if (text[i] == '+')
					{
						nibbles.Add(11);
						i++;
					}
					else
					{
						nibbles.Add(11);
					}
					break;
				default:
					throw new ArgumentException("Invalid nibble value.");
			}
		}
		// The end nibble 15 is added, and then another 15 if the count is odd so nibbles pair into
		// whole bytes; "-2.5" gives 14, 2, 10, 5, 15, 15, written as 0xE2 0xA5 0xFF.
		nibbles.Add(15);
		if (nibbles.Count % 2 == 1)
		{
			nibbles.Add(15);
		}
		writer.WriteByte(30);
		for (j = 0; j < nibbles.Count / 2; j++)
		{
			int high = (int)nibbles[2 * j];
			int low = (int)nibbles[2 * j + 1];
			short packed = (short)(high << 4 | low);
			writer.WriteByte((byte)packed);
		}
	}
}
