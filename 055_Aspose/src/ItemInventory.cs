/*
 * Holds fifteen ItemBucket instances and moves them through a binary stream as one fixed sequence.
 * ReadItems hands the reader to each bucket's method_0, and WriteItems hands the writer to each
 * bucket's method_1, both in field-declaration order. The Has* queries each look only at one
 * bucket's int_1, and SetFirstValue stores into the first bucket's int_0.
 */
using System.IO;

internal sealed class ItemInventory
{
	private readonly ItemBucket ItemSection0 = new ItemBucket();

	internal readonly ItemBucket SpecialItems = new ItemBucket();

	private readonly ItemBucket ItemSection2 = new ItemBucket();

	private readonly ItemBucket LinkedItems = new ItemBucket();

	private readonly ItemBucket RareItems = new ItemBucket();

	private readonly ItemBucket CursedItems = new ItemBucket();

	/// <summary>
	/// Unlike the other buckets this field is not readonly, so other code can replace the instance;
	/// ReadItems and WriteItems then work on whichever instance the field holds at that moment.
	/// </summary>
	internal ItemBucket ItemSection6 = new ItemBucket();

	private readonly ItemBucket QuestItems = new ItemBucket();

	private readonly ItemBucket ItemSection8 = new ItemBucket();

	private readonly ItemBucket ItemSection9 = new ItemBucket();

	private readonly ItemBucket ItemSection10 = new ItemBucket();

	private readonly ItemBucket ItemSection11 = new ItemBucket();

	private readonly ItemBucket ItemSection12 = new ItemBucket();

	private readonly ItemBucket ItemSection13 = new ItemBucket();

	private readonly ItemBucket ItemSection14 = new ItemBucket();

	/// <summary>
	/// True only when int_1 is positive, so zero and negative values both give false; the other
	/// Has* methods apply the same test to their own bucket.
	/// </summary>
	internal bool HasSpecialItems()
	{
		return this.SpecialItems.int_1 > 0;
	}

	internal bool HasLinkedItems()
	{
		return this.LinkedItems.int_1 > 0;
	}

	internal bool HasRareItems()
	{
		return this.RareItems.int_1 > 0;
	}

	internal bool HasCursedItems()
	{
		return this.CursedItems.int_1 > 0;
	}

	internal bool HasQuestItems()
	{
		return this.QuestItems.int_1 > 0;
	}

	/// <summary>
	/// The call order here is the stream layout and must stay identical to WriteItems, so any
	/// reordering, insertion or removal has to be made at the same place in both methods.
	/// </summary>
	internal void ReadItems(BinaryReader reader)
	{
		this.ItemSection0.method_0(reader);
		this.SpecialItems.method_0(reader);
		this.ItemSection2.method_0(reader);
		this.LinkedItems.method_0(reader);
		this.RareItems.method_0(reader);
		this.CursedItems.method_0(reader);
		this.ItemSection6.method_0(reader);
		this.QuestItems.method_0(reader);
		this.ItemSection8.method_0(reader);
		this.ItemSection9.method_0(reader);
		this.ItemSection10.method_0(reader);
		this.ItemSection11.method_0(reader);
		this.ItemSection12.method_0(reader);
		this.ItemSection13.method_0(reader);
		this.ItemSection14.method_0(reader);
	}

	/// <summary>
	/// Mirrors ReadItems bucket for bucket, from ItemSection0 through ItemSection14.
	/// </summary>
	internal void WriteItems(BinaryWriter writer)
	{
		this.ItemSection0.method_1(writer);
		this.SpecialItems.method_1(writer);
		this.ItemSection2.method_1(writer);
		this.LinkedItems.method_1(writer);
		this.RareItems.method_1(writer);
		this.CursedItems.method_1(writer);
		this.ItemSection6.method_1(writer);
		this.QuestItems.method_1(writer);
		this.ItemSection8.method_1(writer);
		this.ItemSection9.method_1(writer);
		this.ItemSection10.method_1(writer);
		this.ItemSection11.method_1(writer);
		this.ItemSection12.method_1(writer);
		this.ItemSection13.method_1(writer);
		this.ItemSection14.method_1(writer);
	}

	/// <summary>
	/// Touches only ItemSection0, the first bucket in both the read and write order; the other
	/// fourteen buckets keep their int_0.
	/// </summary>
	internal void SetFirstValue(int value)
	{
		this.ItemSection0.int_0 = value;
	}
}
