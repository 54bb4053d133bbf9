/*
 * Stores 128 on/off flags packed into four 32-bit words. SetFlag writes one flag and returns its
 * previous state, GetFlag reads one, and both return false for numbers outside 0 to 127.
 */
using UnityEngine;

public class CMapFlagData : CppClass
{	
	uint[]	BitFlag = new uint[BIT_FLAG_NUM];
	const int	BIT_FLAG_NUM = 4;

	public CMapFlagData()
	{
		
	}

	public bool	SetFlag( int no, bool flag )
	{
		if ( no < 0 || no >= BIT_FLAG_NUM * 32 ) {
			return false;
		}

		uint bit = 0x00000001;
		// For example, flag 37 maps to word 1, bit 5.
		int	index = no / 32;
		int	no2 = no % 32;
		bit <<= no2;

		bool	old = ( BitFlag[index] & bit ) != 0 ? true : false;

		if ( flag == false ) {
			BitFlag[index] = BitFlag[index] & ~bit;
		} else {
			BitFlag[index] = BitFlag[index] | bit;
		}

		return	old;
	}

	public bool	GetFlag( int no )
	{
		if ( no < 0 || no >= BIT_FLAG_NUM * 32 ) {
			return false;
		}

		uint bit = 0x00000001;
		int	index = no / 32;
		int	no2 = no % 32;
		bit <<= no2;

		bool	old = ( BitFlag[index] & bit ) != 0 ? true : false;

		return	old;
	}
}
