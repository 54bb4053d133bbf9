/*
 * Loads a text file through an at-mark index analyzer, then returns the joined lines of the
 * element whose index equals a given action id. Load must run before GetString, because GetString
 * only searches the elements the analyzer has parsed.
 */
using Debug = cpp.Debug;
using System;




/// <summary>
/// 専用のテキスト解析器を利用し、指定のファイルを解析する
/// </summary>
public class ActionDescMsg
{
	private TextDataAnalyzer.AtMarkIndexFormat _analyzer;

	public ActionDescMsg()
	{
		_analyzer = new TextDataAnalyzer.AtMarkIndexFormat();
	}

	static readonly string FILE_PATH = "bin_ext/actioninfo.txt";

	public void Load()
	{
		bool result;
	
        FileBytePtr buf = (FileBytePtr)BytePtr.Null;
        int size;
		result = lang_func.LoadFile2_Lang(FILE_PATH, ref buf, out size);
		Debug.Assert(result);

		// 解析
		string textData = buf.byteptr.GetFileString(size);;
		// Drops everything up to and including the first newline. If there is no newline, IndexOf
		// gives -1 and the whole text is kept.
		textData = textData.Substring(textData.IndexOf('\n') + 1); // 改行コードまではコメント
		
		result = _analyzer.Exec(textData);
		
		Debug.Assert(result);
	}
	
    public string GetString(ACTION_LIST_E actionId)
    {
        int actionIndex = (int)actionId;

        int num = _analyzer.GetElementNum();
        for (int i = 0; i < num; i++)
        {
            TextDataAnalyzer.AtMarkIndexFormat.Element element = _analyzer.GetElement(i);
            if (element.index == actionIndex)
            {
                string ret = string.Empty;
                foreach (string str in element.lines)
                {
                    ret += str;
                }
                return ret;
            }
        }

        return string.Empty;
    }
}
