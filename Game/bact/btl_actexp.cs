/*
 * Parser limits and markers, plus a report of an undefined special symbol to the battle debug log.
 */
using System;
using System.Runtime.CompilerServices;
using Debug = System.Diagnostics.Debug;
using System.Runtime;

namespace bact
{
    public static class btl_actexp
    {

        public const int IDENT_MAXLEN = 32;
        public const int LABEL_INVAL = -1;
        public const int dquo = '\"';
        public const int EOF = -1;


        /* 未定義の特殊記号が現われたことを報告 */
        public static void unknown_symbol(int c, String s)
        {
            // The message shows the symbol as a character, then its numeric code, then the context
            // text s.
            BattleDebug.LogError(string.Format("未定義の特殊記号が現われました = {0}({1}) : {2}\n", (char)c, c, s));
            return ;
        }
    }





}
