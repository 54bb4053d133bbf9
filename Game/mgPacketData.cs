/*
 * Groups a uint packet buffer, its size and a stack; each starts unset.
 */
using UnityEngine;

public class mgPacketData : CppClass
{
	////////////////////////////////////////////////////////////////////////
	public uint[] PacketBuff;
	public int PacketBuffSize;
	public mgCStack DataStack;
	
	public mgPacketData(){
	}
}
