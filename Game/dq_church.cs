/// <summary>
/// Prepares church menu memory by chaining a stack from the command environment into a six-entry
/// save-stack table, then loads an icon pack into the first entry's aligned free space. The key
/// handler returns 1 once the church UI state flow is gone.
/// </summary>
public static class dq_church
{
	public class CHURCH_MENU_ARG
	{
		public CDQMes[] mes = new CDQMes[8];
	}

	private static mgCStack[] church_sv_stack;

	public static BytePtr mc_icon_data_adr;

	public static void StaticInit()
	{
		church_sv_stack = null;
		mc_icon_data_adr = BytePtr.Null;
	}

	public static void ChurchMenuInit(CHURCH_MENU_ARG carg)
	{
		FieldGUIManager.Get().OpenChurch();
		mgCStack mgCStack = new mgCStack();
		menuutil.MenuInheriteStack(dq_menu.GetCmdEnvInfo().getStack(), mgCStack);
		church_sv_stack = mg_memory.NEW_TABLE<mgCStack>(null, 6);
		menuutil.MenuInheriteStack(mgCStack, church_sv_stack[0]);
		@file.StartReadBG();
		church_sv_stack[0].Align64();
		mc_icon_data_adr = church_sv_stack[0].GetAddress();
		int sz;
		if (lang_func.LoadFileBG_Lang("menu/mcard2.pak", (FileBytePtr)mc_icon_data_adr, out sz))
		{
			// Reserves what the load used, e.g. a 100-byte file gives 7.
			church_sv_stack[0].Alloc((sz >> 4) + 1);
		}
		else
		{
			// On failure nothing is reserved and the address is cleared.
			mc_icon_data_adr = BytePtr.Null;
		}
		menuutil.MenuInheriteStack(church_sv_stack[0], church_sv_stack[1]);
	}

	public static int ChurchMenuKey(int skey, int pkey)
	{
		if (StateFlowBaseTemplate<ChurchUI, nsChurch.eChurchUIStatus>.Get() == null)
		{
			return 1;
		}
		return 0;
	}
}
