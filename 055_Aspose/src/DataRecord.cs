/// <summary>
/// Holds seven values (two longs, a decimal, three strings and a flag) behind paired get and set
/// methods that read and write the private fields directly, with no checks or derived state.
/// </summary>
internal sealed class DataRecord
{
	private long firstValue;

	private long secondValue;

	private decimal amount;

	private string name;

	private string title;

	private string code;

	private bool isActive;

	/// <summary>
	/// Sets nothing, so until a setter runs, the numbers read as zero, the strings as null and the
	/// flag as false.
	/// </summary>
	public DataRecord()
	{
	}

	public long GetFirstValue()
	{
		return this.firstValue;
	}

	public void SetFirstValue(long value)
	{
		this.firstValue = value;
	}

	public long GetSecondValue()
	{
		return this.secondValue;
	}

	public void SetSecondValue(long value)
	{
		this.secondValue = value;
	}

	public decimal GetAmount()
	{
		return this.amount;
	}

	public void SetAmount(decimal value)
	{
		this.amount = value;
	}

	public string GetName()
	{
		return this.name;
	}

	/// <summary>
	/// Null or empty strings are stored as given, and the getter later returns exactly that.
	/// </summary>
	public void SetName(string value)
	{
		this.name = value;
	}

	public string GetTitle()
	{
		return this.title;
	}

	public void SetTitle(string value)
	{
		this.title = value;
	}

	public string GetCode()
	{
		return this.code;
	}

	public void SetCode(string value)
	{
		this.code = value;
	}

	public bool GetIsActive()
	{
		return this.isActive;
	}

	/// <summary>
	/// Each call overwrites the previous flag; no other field changes with it.
	/// </summary>
	public void SetIsActive(bool value)
	{
		this.isActive = value;
	}
}
