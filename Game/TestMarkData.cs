/*
 * Logs strings and byte arrays in several forms so that UTF-8 encoding, UTF-8 decoding and raw
 * char arrays can be compared in the console.
 */
using System.Text;
using UnityEngine;

public class TestMarkData : MonoBehaviour
{
	private byte[] strBytesData = new byte[]
	{
		227,
		131,
		134,
		227,
		130,
		185,
		227,
		131,
		136
	};

	private byte[] strMarkRArrow = new byte[]
	{
		32,
		226,
		150,
		182,
		32
	};

	/// <summary>
	/// Static fields initialize in textual order, so this array must stay above MarkR, which reads
	/// it.
	/// </summary>
	private static char[] charMarkRArrow = new char[]
	{
		' ',
		'â',
		'\u0096',
		'¶',
		' '
	};

	/// <summary>
	/// Copies the five chars as they are, with no decoding.
	/// </summary>
	private static string MarkR = new string(TestMarkData.charMarkRArrow, 0, TestMarkData.charMarkRArrow.Length);

	public void OutputStringToBin(string str)
	{
		// Logs each UTF-8 byte on its own line, prefixed "0:".
		byte[] bytes = Encoding.UTF8.GetBytes(str);
		for (int i = 0; i < bytes.Length; i++)
		{
			Debug.Log("0:" + bytes[i]);
		}
	}

	public void OutputBinToString(byte[] strByte)
	{
		string text = Encoding.UTF8.GetString(strByte);
		Debug.Log("str is:" + text + ":");
	}

	private void Start()
	{
		this.OutputStringToBin("テストです");
		this.OutputBinToString(this.strBytesData);
		this.OutputBinToString(this.strMarkRArrow);
		Debug.Log("MarkRArrow is :" + this.MarkRArrow + ":");
		Debug.Log("MarkRArrow is : ▶ :");
		Debug.Log("TestMarkDefine.MarkR is :" + TestMarkDefine.MarkR + ":");
		Debug.Log("TestMarkData.MarkR is :" + TestMarkData.MarkR + ":");
	}

	public string MarkRArrow { get; private set; }

	/// <summary>
	/// Awake runs before Start, so MarkRArrow is already filled when Start logs it.
	/// </summary>
	private void Awake()
	{
		this.MarkRArrow = Encoding.UTF8.GetString(this.strMarkRArrow);
	}
}
