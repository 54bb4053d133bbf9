/*
 * Holds the load settings for an effect pattern, with no name, level 0 and the file name "auto" by
 * default.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

using MagicaString = System.String;

public static partial class geff
{
    // epv.
    public class LOAD_EFP_INFO : CppClass
    {
        private const string auto_str = "auto";				// efpのデフォのファイル名

        public string name;			// エフェクト名
        public int level;			// エフェクトレベル
        public string eff_file_name;	// ファイル名

        public LOAD_EFP_INFO()
        {
            name = null;
            level = 0;
            eff_file_name = auto_str;
        }
    }
}
