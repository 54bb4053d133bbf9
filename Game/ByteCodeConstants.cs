/*
 * Holds a text constant decoded once from fixed bytes, plus two helpers that log the byte form and
 * the string form for inspection.
 */
using UnityEngine;

public static class ByteCodeConstants
{
	private static string str = "文字列";

	private static byte[] byteArray;

	private static string bytestr;

	public static string RArrow;

	static ByteCodeConstants()
	{
		// Encoding.Unicode reads the four bytes as UTF-16 little-endian, giving two chars; the
		// static constructor runs before any member is first used.
		ByteCodeConstants.RArrow = System.Text.Encoding.Unicode.GetString(new byte[]
		{
			0,
			48,
			182,
			37
		});
	}

	public static void ByteCode()
	{
		// Each char of the sample string becomes two bytes, so its three chars log six values.
		ByteCodeConstants.byteArray = System.Text.Encoding.Unicode.GetBytes(ByteCodeConstants.str);
		for (int i = 0; i < ByteCodeConstants.byteArray.Length; i++)
		{
			Debug.Log(ByteCodeConstants.byteArray[i]);
		}
	}

	public static void ByteString()
	{
		Debug.Log(ByteCodeConstants.RArrow);
	}
}
