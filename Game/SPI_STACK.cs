using System.Collections.Generic;

/// <summary>
/// Read cursor over the arguments of one script tag. st++ and st + k give a cursor k slots on;
/// a slot past the last argument reads as missing (0, 0.0, null).
/// </summary>
public struct SPI_STACK
{
	/// <summary>Kind of a stack slot.</summary>
	public enum TYPE
	{
		INT,
		FLOAT,
		STRING,
	}

	/// <summary>One argument as written in the script.</summary>
	public struct ITEM
	{
		public TYPE type;
		public int ival;
		public float fval;
		public string sval;		// the text of the argument (for numbers, as written)
	}

	private List<ITEM> items;
	private int index;

	public SPI_STACK(List<ITEM> items, int index)
	{
		this.items = items;
		this.index = index;
	}

	/// <summary>True when the cursor stands on an argument.</summary>
	public bool IsValid
	{
		get { return items != null && index >= 0 && index < items.Count; }
	}

	public ITEM Item
	{
		get { return items[index]; }
	}

	public static SPI_STACK operator ++(SPI_STACK st)
	{
		return new SPI_STACK(st.items, st.index + 1);
	}

	public static SPI_STACK operator +(SPI_STACK st, int k)
	{
		return new SPI_STACK(st.items, st.index + k);
	}
}
