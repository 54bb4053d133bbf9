using UnityEngine;
using System;

[Serializable]
public class CppClass
{
	public CppClass()
	{
	}
	
	// if(foo == null)はthis.nullで判断されるため、そのためのoperatorである
	public static implicit operator bool(CppClass x)
	{
		return x != null;
	}
}

public class BitField : CppClass
{
	public BitField()
	{
	}
	
	/// <summary>
	/// Builds bitNum one-bits then shifts them up; bitNum 3 and shift 4 give 0x70.
	/// </summary>
	static ulong CreateMask( int bitNum, int shift )
	{
		ulong result = 0x0000000000000000;
		
		for(int i = 0; i < bitNum; ++i){
			result |= 0x0000000000000001;
			result <<= 1;
		}
		
		result >>= 1;
		result <<= shift;
		return result;
	}
	
	protected static int GetBitValue( ulong param, int shiftPos, int bitNum )
	{
		ulong mask = CreateMask( bitNum, shiftPos );
		ulong temp = (param & mask) >> shiftPos;
		return (int)temp;
	}
	
	protected static ulong SetBitValue( ulong param, int shiftPos, int bitNum, int point )
	{
		ulong mask = CreateMask( bitNum, shiftPos );
		
		// point is widened before shifting, so any shift position reaches the high bits;
		// the field is cleared before the value is written.
		ulong temp = ((ulong)point << shiftPos) & mask;
		param = (param & ~mask) | temp;
		
		return param;
	}
}
