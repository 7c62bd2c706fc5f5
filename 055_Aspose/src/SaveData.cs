/*
 * Keeps a long, fixed sequence of ItemBucket instances plus two loose Int32 values and moves them
 * through a binary stream. ReadAll and WriteAll walk the same order, handing each bucket the
 * reader or writer in turn, and handle the two integers between RecordSection86 and
 * RecordSection87; that shared order is the stream layout. ReadFirstGroup and ReadSecondGroup
 * repeat the head of the same sequence in two calls. The Has* queries report whether any bucket of
 * a group has a positive int_1, and SetCommonValue writes one int_0 into four buckets.
 */
using System.IO;

internal sealed class SaveData
{
	/// <summary>
	/// Despite the name, this value sits inside the sequence: ReadAll reads it and WriteAll writes
	/// it right after RecordSection86, and neither group reader touches it.
	/// </summary>
	private int trailerValue1;

	/// <summary>
	/// Always handled immediately after trailerValue1, as the four-byte little-endian integer that
	/// BinaryReader.ReadInt32 and BinaryWriter.Write(int) use.
	/// </summary>
	private int trailerValue2;

	/// <summary>
	/// A numbered suffix gives the bucket's zero-based position in the read/write sequence, and
	/// named fields fill the positions whose numbers are skipped; for example, Markers is position
	/// 30, after RecordSection26 and the three queued events. Internal fields here are not
	/// readonly, so other code can swap in a different bucket, and ReadAll and WriteAll use
	/// whatever instance the field holds when called.
	/// </summary>
	internal ItemBucket RecordSection0 = new ItemBucket();

	internal ItemBucket RecordSection1 = new ItemBucket();

	internal ItemBucket RecordSection2 = new ItemBucket();

	internal ItemBucket RecordSection3 = new ItemBucket();

	internal ItemBucket RecordSection4 = new ItemBucket();

	internal ItemBucket RecordSection5 = new ItemBucket();

	internal ItemBucket RecordSection6 = new ItemBucket();

	/// <summary>
	/// Private buckets such as this one are reachable only through ReadAll, WriteAll and the group
	/// readers, and for some of them a Has* query; outside code cannot inspect them.
	/// </summary>
	private ItemBucket RecordSection7 = new ItemBucket();

	private ItemBucket RecordSection8 = new ItemBucket();

	internal ItemBucket RecordSection9 = new ItemBucket();

	internal ItemBucket RecordSection10 = new ItemBucket();

	internal ItemBucket RecordSection11 = new ItemBucket();

	internal ItemBucket RecordSection12 = new ItemBucket();

	internal ItemBucket RecordSection13 = new ItemBucket();

	internal ItemBucket RecordSection14 = new ItemBucket();

	internal ItemBucket RecordSection15 = new ItemBucket();

	internal ItemBucket RecordSection16 = new ItemBucket();

	internal ItemBucket RecordSection17 = new ItemBucket();

	internal ItemBucket RecordSection18 = new ItemBucket();

	internal ItemBucket RecordSection19 = new ItemBucket();

	private ItemBucket RecordSection20 = new ItemBucket();

	internal ItemBucket RecordSection21 = new ItemBucket();

	internal ItemBucket RecordSection22 = new ItemBucket();

	internal ItemBucket RecordSection23 = new ItemBucket();

	internal ItemBucket RecordSection24 = new ItemBucket();

	private ItemBucket RecordSection25 = new ItemBucket();

	private ItemBucket RecordSection26 = new ItemBucket();

	/// <summary>
	/// QueuedEvent1 is private while QueuedEvent2 and QueuedEvent3 are internal; HasQueuedEvents
	/// tests all three together. They sit at positions 27 to 29.
	/// </summary>
	private ItemBucket QueuedEvent1 = new ItemBucket();

	internal ItemBucket QueuedEvent2 = new ItemBucket();

	internal ItemBucket QueuedEvent3 = new ItemBucket();

	/// <summary>
	/// Position 30 in the sequence; HasMarkers is the only query on it.
	/// </summary>
	private ItemBucket Markers = new ItemBucket();

	internal ItemBucket RecordSection31 = new ItemBucket();

	internal ItemBucket RecordSection32 = new ItemBucket();

	internal ItemBucket RecordSection33 = new ItemBucket();

	private ItemBucket RecordSection34 = new ItemBucket();

	private ItemBucket RecordSection35 = new ItemBucket();

	internal ItemBucket RecordSection36 = new ItemBucket();

	internal ItemBucket RecordSection37 = new ItemBucket();

	private ItemBucket RecordSection38 = new ItemBucket();

	private ItemBucket RecordSection39 = new ItemBucket();

	internal ItemBucket RecordSection40 = new ItemBucket();

	internal ItemBucket RecordSection41 = new ItemBucket();

	internal ItemBucket RecordSection42 = new ItemBucket();

	internal ItemBucket RecordSection43 = new ItemBucket();

	internal ItemBucket RecordSection44 = new ItemBucket();

	internal ItemBucket RecordSection45 = new ItemBucket();

	internal ItemBucket RecordSection46 = new ItemBucket();

	internal ItemBucket RecordSection47 = new ItemBucket();

	internal ItemBucket RecordSection48 = new ItemBucket();

	private ItemBucket RecordSection49 = new ItemBucket();

	internal ItemBucket RecordSection50 = new ItemBucket();

	internal ItemBucket RecordSection51 = new ItemBucket();

	/// <summary>
	/// Pending records take positions 52 and 53, so ReadSecondGroup reads them as well as ReadAll.
	/// </summary>
	private ItemBucket PendingRecords1 = new ItemBucket();

	private ItemBucket PendingRecords2 = new ItemBucket();

	internal ItemBucket RecordSection54 = new ItemBucket();

	/// <summary>
	/// Position 55, between RecordSection54 and RecordSection56.
	/// </summary>
	private ItemBucket Spawns = new ItemBucket();

	internal ItemBucket RecordSection56 = new ItemBucket();

	internal ItemBucket RecordSection57 = new ItemBucket();

	internal ItemBucket RecordSection58 = new ItemBucket();

	internal ItemBucket RecordSection59 = new ItemBucket();

	internal ItemBucket RecordSection60 = new ItemBucket();

	internal ItemBucket RecordSection61 = new ItemBucket();

	/// <summary>
	/// The three timers are spread across the sequence at positions 62, 84 and 89, and are combined
	/// only in HasTimers.
	/// </summary>
	private ItemBucket Timer1 = new ItemBucket();

	private ItemBucket RecordSection63 = new ItemBucket();

	private ItemBucket RecordSection64 = new ItemBucket();

	private ItemBucket RecordSection65 = new ItemBucket();

	private ItemBucket RecordSection66 = new ItemBucket();

	private ItemBucket RecordSection67 = new ItemBucket();

	private ItemBucket RecordSection68 = new ItemBucket();

	private ItemBucket RecordSection69 = new ItemBucket();

	/// <summary>
	/// Reward is internal while Notes, the next position, is private; both are read by
	/// ReadSecondGroup as well as ReadAll.
	/// </summary>
	internal ItemBucket Reward = new ItemBucket();

	private ItemBucket Notes = new ItemBucket();

	internal ItemBucket RecordSection72 = new ItemBucket();

	internal ItemBucket RecordSection73 = new ItemBucket();

	internal ItemBucket RecordSection74 = new ItemBucket();

	internal ItemBucket RecordSection75 = new ItemBucket();

	internal ItemBucket RecordSection76 = new ItemBucket();

	/// <summary>
	/// ActiveEffect1 to ActiveEffect6 are consecutive at positions 77 to 82, after the last bucket
	/// ReadSecondGroup covers, so only ReadAll fills them.
	/// </summary>
	private ItemBucket ActiveEffect1 = new ItemBucket();

	private ItemBucket ActiveEffect2 = new ItemBucket();

	private ItemBucket ActiveEffect3 = new ItemBucket();

	private ItemBucket ActiveEffect4 = new ItemBucket();

	private ItemBucket ActiveEffect5 = new ItemBucket();

	private ItemBucket ActiveEffect6 = new ItemBucket();

	internal ItemBucket RecordSection83 = new ItemBucket();

	private ItemBucket Timer2 = new ItemBucket();

	private ItemBucket Links = new ItemBucket();

	private ItemBucket RecordSection86 = new ItemBucket();

	private ItemBucket RecordSection87 = new ItemBucket();

	/// <summary>
	/// Alerts and Timer3 follow the two trailer integers in the stream.
	/// </summary>
	private ItemBucket Alerts = new ItemBucket();

	private ItemBucket Timer3 = new ItemBucket();

	internal ItemBucket RecordSection90 = new ItemBucket();

	/// <summary>
	/// Last bucket in both ReadAll and WriteAll, read after the trailer integers, and the only
	/// internal one among the seven effects.
	/// </summary>
	internal ItemBucket ActiveEffect7 = new ItemBucket();

	/// <summary>
	/// Short-circuit OR: PendingRecords2 is consulted only when PendingRecords1's int_1 is zero or
	/// negative, and the result is false only if both are at most zero.
	/// </summary>
	internal bool HasPendingRecords()
	{
		return this.PendingRecords1.int_1 > 0 || this.PendingRecords2.int_1 > 0;
	}

	/// <summary>
	/// Example: if only ActiveEffect7 has int_1 = 2, the first six tests fail and the seventh
	/// yields true; all seven values must be at most zero for false.
	/// </summary>
	internal bool HasActiveEffects()
	{
		return this.ActiveEffect1.int_1 > 0 || this.ActiveEffect2.int_1 > 0 || this.ActiveEffect3.int_1 > 0 || this.ActiveEffect4.int_1 > 0 || this.ActiveEffect5.int_1 > 0 || this.ActiveEffect6.int_1 > 0 || this.ActiveEffect7.int_1 > 0;
	}

	/// <summary>
	/// True when any of the three queued-event buckets has a positive int_1, checked in order 1, 2,
	/// 3.
	/// </summary>
	internal bool HasQueuedEvents()
	{
		return this.QueuedEvent1.int_1 > 0 || this.QueuedEvent2.int_1 > 0 || this.QueuedEvent3.int_1 > 0;
	}

	/// <summary>
	/// Same any-positive test over the three timers, whose buckets lie far apart in the stream.
	/// </summary>
	internal bool HasTimers()
	{
		return this.Timer1.int_1 > 0 || this.Timer2.int_1 > 0 || this.Timer3.int_1 > 0;
	}

	/// <summary>
	/// This and each single-bucket query below return true only when that bucket's int_1 exceeds
	/// zero.
	/// </summary>
	internal bool HasMarkers()
	{
		return this.Markers.int_1 > 0;
	}

	internal bool HasSpawns()
	{
		return this.Spawns.int_1 > 0;
	}

	internal bool HasRewards()
	{
		return this.Reward.int_1 > 0;
	}

	internal bool HasAlerts()
	{
		return this.Alerts.int_1 > 0;
	}

	internal bool HasLinks()
	{
		return this.Links.int_1 > 0;
	}

	internal bool HasNotes()
	{
		return this.Notes.int_1 > 0;
	}

	/// <summary>
	/// The order here is the stream layout and must match WriteAll call for call; any change has to
	/// be made at the same place in both methods so the reader and writer keep walking the same
	/// sequence.
	/// </summary>
	internal void ReadAll(BinaryReader reader)
	{
		this.RecordSection0.method_0(reader);
		this.RecordSection1.method_0(reader);
		this.RecordSection2.method_0(reader);
		this.RecordSection3.method_0(reader);
		this.RecordSection4.method_0(reader);
		this.RecordSection5.method_0(reader);
		this.RecordSection6.method_0(reader);
		this.RecordSection7.method_0(reader);
		this.RecordSection8.method_0(reader);
		this.RecordSection9.method_0(reader);
		this.RecordSection10.method_0(reader);
		this.RecordSection11.method_0(reader);
		this.RecordSection12.method_0(reader);
		this.RecordSection13.method_0(reader);
		this.RecordSection14.method_0(reader);
		this.RecordSection15.method_0(reader);
		this.RecordSection16.method_0(reader);
		this.RecordSection17.method_0(reader);
		this.RecordSection18.method_0(reader);
		this.RecordSection19.method_0(reader);
		this.RecordSection20.method_0(reader);
		this.RecordSection21.method_0(reader);
		this.RecordSection22.method_0(reader);
		this.RecordSection23.method_0(reader);
		this.RecordSection24.method_0(reader);
		this.RecordSection25.method_0(reader);
		this.RecordSection26.method_0(reader);
		this.QueuedEvent1.method_0(reader);
		this.QueuedEvent2.method_0(reader);
		this.QueuedEvent3.method_0(reader);
		this.Markers.method_0(reader);
		this.RecordSection31.method_0(reader);
		this.RecordSection32.method_0(reader);
		this.RecordSection33.method_0(reader);
		this.RecordSection34.method_0(reader);
		this.RecordSection35.method_0(reader);
		this.RecordSection36.method_0(reader);
		this.RecordSection37.method_0(reader);
		this.RecordSection38.method_0(reader);
		this.RecordSection39.method_0(reader);
		this.RecordSection40.method_0(reader);
		this.RecordSection41.method_0(reader);
		this.RecordSection42.method_0(reader);
		this.RecordSection43.method_0(reader);
		this.RecordSection44.method_0(reader);
		this.RecordSection45.method_0(reader);
		this.RecordSection46.method_0(reader);
		this.RecordSection47.method_0(reader);
		this.RecordSection48.method_0(reader);
		this.RecordSection49.method_0(reader);
		this.RecordSection50.method_0(reader);
		this.RecordSection51.method_0(reader);
		this.PendingRecords1.method_0(reader);
		this.PendingRecords2.method_0(reader);
		this.RecordSection54.method_0(reader);
		this.Spawns.method_0(reader);
		this.RecordSection56.method_0(reader);
		this.RecordSection57.method_0(reader);
		this.RecordSection58.method_0(reader);
		this.RecordSection59.method_0(reader);
		this.RecordSection60.method_0(reader);
		this.RecordSection61.method_0(reader);
		this.Timer1.method_0(reader);
		this.RecordSection63.method_0(reader);
		this.RecordSection64.method_0(reader);
		this.RecordSection65.method_0(reader);
		this.RecordSection66.method_0(reader);
		this.RecordSection67.method_0(reader);
		this.RecordSection68.method_0(reader);
		this.RecordSection69.method_0(reader);
		this.Reward.method_0(reader);
		this.Notes.method_0(reader);
		this.RecordSection72.method_0(reader);
		this.RecordSection73.method_0(reader);
		this.RecordSection74.method_0(reader);
		this.RecordSection75.method_0(reader);
		this.RecordSection76.method_0(reader);
		this.ActiveEffect1.method_0(reader);
		this.ActiveEffect2.method_0(reader);
		this.ActiveEffect3.method_0(reader);
		this.ActiveEffect4.method_0(reader);
		this.ActiveEffect5.method_0(reader);
		this.ActiveEffect6.method_0(reader);
		this.RecordSection83.method_0(reader);
		this.Timer2.method_0(reader);
		this.Links.method_0(reader);
		this.RecordSection86.method_0(reader);
		// The two raw integers come between RecordSection86 and RecordSection87, so they are read
		// mid-sequence rather than at the end; WriteAll writes them at the same point.
		this.trailerValue1 = reader.ReadInt32();
		this.trailerValue2 = reader.ReadInt32();
		this.RecordSection87.method_0(reader);
		this.Alerts.method_0(reader);
		this.Timer3.method_0(reader);
		this.RecordSection90.method_0(reader);
		this.ActiveEffect7.method_0(reader);
	}

	/// <summary>
	/// Mirrors ReadAll: same bucket order and same placement of the two integers.
	/// </summary>
	internal void WriteAll(BinaryWriter writer)
	{
		this.RecordSection0.method_1(writer);
		this.RecordSection1.method_1(writer);
		this.RecordSection2.method_1(writer);
		this.RecordSection3.method_1(writer);
		this.RecordSection4.method_1(writer);
		this.RecordSection5.method_1(writer);
		this.RecordSection6.method_1(writer);
		this.RecordSection7.method_1(writer);
		this.RecordSection8.method_1(writer);
		this.RecordSection9.method_1(writer);
		this.RecordSection10.method_1(writer);
		this.RecordSection11.method_1(writer);
		this.RecordSection12.method_1(writer);
		this.RecordSection13.method_1(writer);
		this.RecordSection14.method_1(writer);
		this.RecordSection15.method_1(writer);
		this.RecordSection16.method_1(writer);
		this.RecordSection17.method_1(writer);
		this.RecordSection18.method_1(writer);
		this.RecordSection19.method_1(writer);
		this.RecordSection20.method_1(writer);
		this.RecordSection21.method_1(writer);
		this.RecordSection22.method_1(writer);
		this.RecordSection23.method_1(writer);
		this.RecordSection24.method_1(writer);
		this.RecordSection25.method_1(writer);
		this.RecordSection26.method_1(writer);
		this.QueuedEvent1.method_1(writer);
		this.QueuedEvent2.method_1(writer);
		this.QueuedEvent3.method_1(writer);
		this.Markers.method_1(writer);
		this.RecordSection31.method_1(writer);
		this.RecordSection32.method_1(writer);
		this.RecordSection33.method_1(writer);
		this.RecordSection34.method_1(writer);
		this.RecordSection35.method_1(writer);
		this.RecordSection36.method_1(writer);
		this.RecordSection37.method_1(writer);
		this.RecordSection38.method_1(writer);
		this.RecordSection39.method_1(writer);
		this.RecordSection40.method_1(writer);
		this.RecordSection41.method_1(writer);
		this.RecordSection42.method_1(writer);
		this.RecordSection43.method_1(writer);
		this.RecordSection44.method_1(writer);
		this.RecordSection45.method_1(writer);
		this.RecordSection46.method_1(writer);
		this.RecordSection47.method_1(writer);
		this.RecordSection48.method_1(writer);
		this.RecordSection49.method_1(writer);
		this.RecordSection50.method_1(writer);
		this.RecordSection51.method_1(writer);
		this.PendingRecords1.method_1(writer);
		this.PendingRecords2.method_1(writer);
		this.RecordSection54.method_1(writer);
		this.Spawns.method_1(writer);
		this.RecordSection56.method_1(writer);
		this.RecordSection57.method_1(writer);
		this.RecordSection58.method_1(writer);
		this.RecordSection59.method_1(writer);
		this.RecordSection60.method_1(writer);
		this.RecordSection61.method_1(writer);
		this.Timer1.method_1(writer);
		this.RecordSection63.method_1(writer);
		this.RecordSection64.method_1(writer);
		this.RecordSection65.method_1(writer);
		this.RecordSection66.method_1(writer);
		this.RecordSection67.method_1(writer);
		this.RecordSection68.method_1(writer);
		this.RecordSection69.method_1(writer);
		this.Reward.method_1(writer);
		this.Notes.method_1(writer);
		this.RecordSection72.method_1(writer);
		this.RecordSection73.method_1(writer);
		this.RecordSection74.method_1(writer);
		this.RecordSection75.method_1(writer);
		this.RecordSection76.method_1(writer);
		this.ActiveEffect1.method_1(writer);
		this.ActiveEffect2.method_1(writer);
		this.ActiveEffect3.method_1(writer);
		this.ActiveEffect4.method_1(writer);
		this.ActiveEffect5.method_1(writer);
		this.ActiveEffect6.method_1(writer);
		this.RecordSection83.method_1(writer);
		this.Timer2.method_1(writer);
		this.Links.method_1(writer);
		this.RecordSection86.method_1(writer);
		// BinaryWriter.Write(int) emits four little-endian bytes, matching the ReadInt32 calls in
		// ReadAll.
		writer.Write(this.trailerValue1);
		writer.Write(this.trailerValue2);
		this.RecordSection87.method_1(writer);
		this.Alerts.method_1(writer);
		this.Timer3.method_1(writer);
		this.RecordSection90.method_1(writer);
		this.ActiveEffect7.method_1(writer);
	}

	/// <summary>
	/// Issues the same calls as the first part of ReadAll, RecordSection0 through RecordSection37
	/// including the queued events and Markers, in the same order; ReadSecondGroup resumes at
	/// RecordSection38.
	/// </summary>
	internal void ReadFirstGroup(BinaryReader reader)
	{
		this.RecordSection0.method_0(reader);
		this.RecordSection1.method_0(reader);
		this.RecordSection2.method_0(reader);
		this.RecordSection3.method_0(reader);
		this.RecordSection4.method_0(reader);
		this.RecordSection5.method_0(reader);
		this.RecordSection6.method_0(reader);
		this.RecordSection7.method_0(reader);
		this.RecordSection8.method_0(reader);
		this.RecordSection9.method_0(reader);
		this.RecordSection10.method_0(reader);
		this.RecordSection11.method_0(reader);
		this.RecordSection12.method_0(reader);
		this.RecordSection13.method_0(reader);
		this.RecordSection14.method_0(reader);
		this.RecordSection15.method_0(reader);
		this.RecordSection16.method_0(reader);
		this.RecordSection17.method_0(reader);
		this.RecordSection18.method_0(reader);
		this.RecordSection19.method_0(reader);
		this.RecordSection20.method_0(reader);
		this.RecordSection21.method_0(reader);
		this.RecordSection22.method_0(reader);
		this.RecordSection23.method_0(reader);
		this.RecordSection24.method_0(reader);
		this.RecordSection25.method_0(reader);
		this.RecordSection26.method_0(reader);
		this.QueuedEvent1.method_0(reader);
		this.QueuedEvent2.method_0(reader);
		this.QueuedEvent3.method_0(reader);
		this.Markers.method_0(reader);
		this.RecordSection31.method_0(reader);
		this.RecordSection32.method_0(reader);
		this.RecordSection33.method_0(reader);
		this.RecordSection34.method_0(reader);
		this.RecordSection35.method_0(reader);
		this.RecordSection36.method_0(reader);
		this.RecordSection37.method_0(reader);
	}

	/// <summary>
	/// Continues where ReadFirstGroup stops, RecordSection38 through RecordSection72 in ReadAll's
	/// order. Neither group method reads RecordSection73 onward or the two trailer integers, so
	/// after both calls those buckets and fields keep whatever values they held before.
	/// </summary>
	internal void ReadSecondGroup(BinaryReader reader)
	{
		this.RecordSection38.method_0(reader);
		this.RecordSection39.method_0(reader);
		this.RecordSection40.method_0(reader);
		this.RecordSection41.method_0(reader);
		this.RecordSection42.method_0(reader);
		this.RecordSection43.method_0(reader);
		this.RecordSection44.method_0(reader);
		this.RecordSection45.method_0(reader);
		this.RecordSection46.method_0(reader);
		this.RecordSection47.method_0(reader);
		this.RecordSection48.method_0(reader);
		this.RecordSection49.method_0(reader);
		this.RecordSection50.method_0(reader);
		this.RecordSection51.method_0(reader);
		this.PendingRecords1.method_0(reader);
		this.PendingRecords2.method_0(reader);
		this.RecordSection54.method_0(reader);
		this.Spawns.method_0(reader);
		this.RecordSection56.method_0(reader);
		this.RecordSection57.method_0(reader);
		this.RecordSection58.method_0(reader);
		this.RecordSection59.method_0(reader);
		this.RecordSection60.method_0(reader);
		this.RecordSection61.method_0(reader);
		this.Timer1.method_0(reader);
		this.RecordSection63.method_0(reader);
		this.RecordSection64.method_0(reader);
		this.RecordSection65.method_0(reader);
		this.RecordSection66.method_0(reader);
		this.RecordSection67.method_0(reader);
		this.RecordSection68.method_0(reader);
		this.RecordSection69.method_0(reader);
		this.Reward.method_0(reader);
		this.Notes.method_0(reader);
		this.RecordSection72.method_0(reader);
	}

	/// <summary>
	/// Assigns the same value to int_0 of RecordSection8, RecordSection14, RecordSection9 and
	/// RecordSection10, and changes no other bucket or trailer field; for example,
	/// SetCommonValue(5) leaves those four int_0 fields at 5.
	/// </summary>
	internal void SetCommonValue(int value)
	{
		this.RecordSection8.int_0 = value;
		this.RecordSection14.int_0 = value;
		this.RecordSection9.int_0 = value;
		this.RecordSection10.int_0 = value;
	}
}
