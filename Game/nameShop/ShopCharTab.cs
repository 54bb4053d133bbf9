/*
 * Begins and ends the field character tab state flow behind a flag, so a repeated Open or Close
 * returns false and doesn't begin or end the flow again.
 */
namespace nameShop
{
	public class ShopCharTab
	{
		private bool	charTabFlg;

		public ShopCharTab()
		{
			charTabFlg = false;
		}

		public bool Open()
		{
			bool ret = false;
			if (charTabFlg == false)
			{
				StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().BeginNoBtn();
				charTabFlg = true;
				ret = true;
			}
			return ret;
		}

		public bool Close()
		{
			bool ret = false;
			if (charTabFlg == true)
			{
				StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().End();
				StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().CallQuit();
				charTabFlg = false;
				ret	= true;
			}
			return ret;
		}
	}
}
