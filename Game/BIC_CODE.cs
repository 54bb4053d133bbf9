/// <summary>One command of a play script (its code is a BTL_PLAY_SEQ_ID) with its arguments, read one after another.</summary>
public class BIC_CODE : CppClass
{
	public int code = -1;
	public int arg_num;
	public BIC_ARG[] arg = new BIC_ARG[0];
	int arg_cnt;

	public bool isNull()
	{
		return code < 0;
	}

	/// <summary>The argument at the read position, BIC_ARG.Null past the last.</summary>
	public BIC_ARG GetArg()
	{
		if (arg_cnt < 0 || arg_cnt >= arg_num || arg_cnt >= arg.Length) {
			return BIC_ARG.Null;
		}
		return arg[arg_cnt];
	}

	public void NextArg()
	{
		arg_cnt++;
	}

	/// <summary>Reads the arguments from the first again.</summary>
	public void ResetArgCnt()
	{
		arg_cnt = 0;
	}

	/// <summary>Takes over src's command and arguments and reads them from the first again (null src: no command).</summary>
	public void Copy(BIC_CODE src)
	{
		if (src == null) {
			code = -1;
			arg_num = 0;
			arg = new BIC_ARG[0];
		} else {
			code = src.code;
			arg_num = src.arg_num;
			arg = src.arg;
		}
		arg_cnt = 0;
	}

	/// <summary>Reads a command: code and argument count (int16), then per argument its kind and size (int16) and its bytes.</summary>
	public void Load(ref BytePtr p)
	{
		code = p.GetInt16();
		arg_num = p.GetInt16();
		arg = new BIC_ARG[arg_num];
		for (int i = 0; i < arg_num; i++) {
			BIC_ARG a = new BIC_ARG();
			a.type = p.GetInt16();
			int size = p.GetInt16();
			a.dat = p.GetBytePtr(size);
			arg[i] = a;
		}
		arg_cnt = 0;
	}
}
