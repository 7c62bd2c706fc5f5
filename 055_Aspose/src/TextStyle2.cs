/// <summary>
/// Holds twelve string slots. ShallowCopy uses MemberwiseClone, so the copy shares the same string
/// references while its fields can be reassigned independently.
/// </summary>
internal sealed class TextStyle2
{
	internal string Slot1;
	internal string Slot2;
	internal string Slot3;
	internal string Slot4;
	internal string Slot5;
	internal string Slot6;
	internal string Slot7;
	internal string Slot8;
	internal string Slot9;
	internal string Slot10;
	internal string Slot11;
	internal string Slot12;
	public TextStyle2()
	{
	}
	internal TextStyle2 ShallowCopy()
	{
		return (TextStyle2)base.MemberwiseClone();
	}
}
