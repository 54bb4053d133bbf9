/*
 * Runs one frame of touch-menu input. It calls the always-on handler, then the LRPUSH handler
 * while LPUSH is held, then scans the active key table for pressed buttons. The returned value
 * comes only from the first two handlers.
 */
using UnityEngine;

public class TouchCMenuPartsCtrlIF : CMenuPartsCtrlIF
{
	public TouchCMenuPartsCtrlIF()
		: base()
	{
	}

	public override int KeyStep()
	{
		CPadControl pad = mloop.GetMainPadCtrl();
		int cvs_type = -1;

		//まず常時入力の処理
		over_flow_status = 0;
		MKEY_FUNC_ARG arg = new MKEY_FUNC_ARG(act_key.env, this);

		MENU_FUNC_TABLE func;
		int result_cvs = 0;

		// Defaults to CONTINUE when neither handler runs.
		result_cvs |= 1 * (int)result_cvs_ctrl.CONTINUE;		//処理継続

		func = SearchFunc(_keycode.ALWAYS);
		if (func != null)
		{
			if (CheckFrmBit(_frm_bit.CLOSE_INIT) == 0)
			{
				result_cvs = func.func(arg, this.act_group);
			}
		}

		if (pad.Btn((int)CellMenuBtnType.LPUSH) == true)
		{
			func = SearchFunc(_keycode.LRPUSH);
			if (func != null)
			{
				if (CheckFrmBit(_frm_bit.CLOSE_INIT) == 0)
				{
					result_cvs = func.func(arg, this.act_group);

					// END from the LRPUSH handler flags the menu to close through its close event.
					if (result_cvs == (int)result_cvs_ctrl.END)
					{
						SetFrmBit(_frm_bit.CLOSE_CALL_EVENT, true);
					}
				}
			}
		}
		// キープレスの走査
		if (CheckFrmBit(_frm_bit.CLOSE_ALL) == 0)
		{
			MENU_FUNC_TABLE[] call_key = act_key.def.call_fnc;

			for (int i = 0; ; i++)
			{
				// Codes above 999 are skipped, and a negative code ends the table, so the table
				// must end with one.
				if (999 < call_key[i].call_input)
				{
					continue;
				}
				if (call_key[i].call_input < 0)
				{
					break;			/*最後だった*/
				}

				int cvs_temp = 0;

				// 押されたキーがあった
				if (pad.Btn(call_key[i].call_input))
				{
					arg.input_work = (call_key[i].call_input);

					if (call_key[i].func != null && CheckFrmBit(_frm_bit.CLOSE_INIT) == 0)
					{
						cvs_temp = call_key[i].func(arg, this.act_group);
					}
				}

				// Any result other than CONTINUE stops the scan.
				if (cvs_temp != (int)result_cvs_ctrl.CONTINUE)
				{
					break;
				}
			}
		}

		return result_cvs;
	}
}
