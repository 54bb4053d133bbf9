/*
 * Pairs a SCRIPT_EXTFUNC value with an integer, and declares an abstract table whose subclasses
 * return an array of those pairs plus a maximum count.
 */
using UnityEngine;
using System.Xml.Serialization;

public struct FUNCCONVTABLE {
	public SCRIPT_EXTFUNC func;
	public int num;

	public FUNCCONVTABLE(SCRIPT_EXTFUNC f, int n)
	{
		func = f;
		num = n;
	}
};


//-------------------------------------------------------------
//  スクリプト拡張命令テーブル
//-------------------------------------------------------------
public abstract class ScriptFunctionTable {
	public abstract int GetConvTableMax();
	public abstract FUNCCONVTABLE[] GetConvTable();
};
