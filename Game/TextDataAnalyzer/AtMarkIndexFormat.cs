/*
 * Parses text split into blocks by header lines of the form @number, and collects the lines after
 * each header into an Element whose index is that number. Exec must run before GetElement, and
 * each call to Exec replaces the list. A header of @999 ends parsing and makes Exec return true.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace TextDataAnalyzer
{
	public class AtMarkIndexFormat
	{
		private List< Element > mElementList;

		public AtMarkIndexFormat()
		{
		}

		public Element GetElement( int no )
		{
			if ( no < 0 || no >= mElementList.Count ) {
				return null;
			}
			return mElementList[no];
		}

		public int GetElementNum()
		{
			if ( mElementList == null ) {
				// -1 means Exec has not run yet, while 0 means it ran but found no block.
				return -1;
			}
			return mElementList.Count;
		}

		public bool Exec( string allText )
		{
			mElementList = new List< Element >();
			string[] lines =
				allText.Split( new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.None );

			Element element = null;


			foreach ( var s in lines ) {
				int tempLineCount = -1;

				int chkPos = s.IndexOf( "//" );
				string command = ( chkPos < 0 ) ?
					s : s.Substring( 0, chkPos );//コメント部分をトリミングする

				//@XXXX 元のコマンド無効化記号 XXXXは番号なので注意。 
				Match match = Regex.Match( command, "^@.+" );
				if ( match.Success ) {
					//999なら読み込み終了
					command = command.Replace( "@", string.Empty );
					ushort value = ushort.Parse( command ); 
					if ( value == 999 ) {
						if ( element != null ) {
							mElementList.Add( element );
						}
						return true;
					}

					// A block is stored only when the next header or @999 closes it. If the text
					// ends without @999, Exec returns false and the open block is not stored.
					if ( element != null ) {
						mElementList.Add( element );
					}

					element = new Element();
					element.index = value;
					tempLineCount = 0;


				} else {
					//実データリストに追加
					if ( element != null ) {
						// Data lines are kept as read, including any // comment, and lines before
						// the first header are dropped.
						element.lines.Add( s );
					}
					//行数加算 わざわざ変数に入れているのはデバッグ用
					tempLineCount += 1;
				}
			}

			return false;
		}

		public class Element
		{
			public List< string > lines = new List< string >();
			public int index = -1;
		}
	}
}
