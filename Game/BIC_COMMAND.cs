/// <summary>The play script of one action (id) for a unit: its commands, read one after another.</summary>
public class BIC_COMMAND : CppClass
{
	public ACTION_LIST_E id;
	public int code_num;
	public BIC_CODE[] code = new BIC_CODE[0];
	int code_cnt;

	public void Clear()
	{
		id = ACTION_LIST_E.NULL;
		code_num = 0;
		code = new BIC_CODE[0];
		code_cnt = 0;
	}

	public void Copy(BIC_COMMAND src)
	{
		if (src == null) {
			Clear();
			return;
		}
		id = src.id;
		code_num = src.code_num;
		code = src.code;
		code_cnt = src.code_cnt;
	}

	public void ResetCodeCnt()
	{
		code_cnt = 0;
	}

	/// <summary>The command at the read position; null when the script is over.</summary>
	public BIC_CODE GetCode()
	{
		if (code_cnt < 0 || code_cnt >= code_num || code_cnt >= code.Length) {
			return null;
		}
		return code[code_cnt];
	}

	public void NextCode()
	{
		code_cnt++;
	}

	/// <summary>Reads a script: action id and command count (int16), then the commands.</summary>
	public void Load(ref BytePtr p)
	{
		id = (ACTION_LIST_E)p.GetInt16();
		code_num = p.GetInt16();
		code = new BIC_CODE[code_num];
		for (int i = 0; i < code_num; i++) {
			code[i] = new BIC_CODE();
			code[i].Load(ref p);
		}
		code_cnt = 0;
	}
}
