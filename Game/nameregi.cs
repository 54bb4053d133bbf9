/// <summary>
/// 名前登録コマンド (DQ_CMD_NAMEREGI): opens the name registration screen and, once it has closed,
/// hands its answer (eBLNRUIReturnCord: 0 cancelled, 1 name decided) to the script in endvol[0].
/// </summary>
public static class nameregi
{
	/// <summary> 登録する名前と、その文字数・バイト数の上限 (set by DqNameRegistInit) </summary>
	public static string name;
	public static int name_len;
	public static int name_maxbyte;

	private static int progress;

	public static void DqNameRegistInit(mgCStack stack, ref string p_name, int len, int maxbyte)
	{
		name = p_name;
		name_len = len;
		name_maxbyte = maxbyte;
		progress = 0;
	}

	/// <summary> Open the screen, wait for it to appear, then return 1 once it is gone. </summary>
	public static int DqNameRegistKey(int skey, int pkey)
	{
		switch (progress)
		{
		case 0:
			GUIUtility.CreatePrefabUI(SubMenuPrefabs.Instance.battleLoadNameRegiRoot, SubMenuPrefabs.Instance.battleLoadNameRegiPrefabPath);
			progress = 1;
			break;
		case 1:
			if (StateFlowBaseTemplate<iBattleLoadNameRegiUI, eBLNRUIStatus>.Get() != null)
			{
				progress = 2;
			}
			break;
		case 2:
			if (StateFlowBaseTemplate<iBattleLoadNameRegiUI, eBLNRUIStatus>.Get() == null)
			{
				dq_menu.GetCmdArgInfo().endvol[0] = FieldGUIManager.Get().ReturnCord;
				progress = 0;
				return 1;
			}
			break;
		}
		return 0;
	}
}
