/*
 * Lets event scripts drive message windows, the camera and event sprites. Each handler gets a
 * ScriptStack positioned at its first argument and reads arguments in order, stepping the stack
 * past each one. It looks up its target, applies the change or writes results into the slots that
 * follow, and returns true. Any failure raises ScriptAssertException instead. Message windows are
 * found through mData.GetEventMessage, GetMes or the scene's GetMessage, and a window's file
 * buffer must be filled by _LOAD_MES before _MES_MAKE_ADD can build text from a numbered entry in
 * it.
 */
using System;
using UnityEngine;

public partial class ScriptExtFunctionCode
{
	/// <summary>
	/// Sets how fast a message's text is drawn, with a negative speed meaning skip drawing. The
	/// message id is read and checked before the speed, so the script must pass the id first.
	/// </summary>
	public bool _SET_MES_DRAWSPEED(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int mes_id = ScriptFunc.GetStackInt(stack++);
		CMessage eventMessage = this.mData.GetEventMessage(mes_id);
		if (eventMessage == null)
		{
			throw new ScriptAssertException("_SET_MES_DRAWSPEED:No Message");
		}
		float speed = ScriptFunc.GetStackFloat(stack++);
		// Math.Sign sorts the speed three ways. For example, -0.5 gives -1 and takes the skip
		// path, 0 gives 0 and is stored as a real speed, and -0f also gives 0. A NaN speed makes
		// Math.Sign throw ArithmeticException.
		if (Math.Sign(speed) == -1)
		{
			// The window table moves forward only on the first negative call, while the skip flag
			// is still clear. A second negative call only sets the flag again, so the move is not
			// repeated.
			if (!eventMessage.GetFontDrawSkipFlg())
			{
				eventMessage.MoveMesWinTbl_forward_skipbutton();
			}
			eventMessage.SetFontDrawSkipFlg(true);
		}
		else
		{
			eventMessage.SetDrawSpeed(speed);
		}
		return true;
	}

	/// <summary>
	/// Unlike most handlers here, a missing message is ignored without error. In that case the line
	/// argument is never read from the stack.
	/// </summary>
	public bool _SET_MES_CURSOR(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int mes_id = ScriptFunc.GetStackInt(stack++);
		CMessage eventMessage = this.mData.GetEventMessage(mes_id);
		if (eventMessage == null)
		{
			return true;
		}
		int gyou = ScriptFunc.GetStackInt(stack++);
		eventMessage.SetCursorGyou(gyou);
		return true;
	}

	/// <summary>
	/// Pushes 1 when the message state is exactly 3, otherwise 0. The result goes into the slot
	/// after the id.
	/// </summary>
	public bool _CHECK_MES_COMPLETE(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int mes_id = ScriptFunc.GetStackInt(stack++);
		CMessage mes = this.GetMes(mes_id);
		if (mes == null)
		{
			throw new ScriptAssertException("_CHECK_MES_COMPLETE:No Message");
		}
		int result = (mes.State() != 3) ? 0 : 1;
		ScriptFunc.SetStack(stack++, result);
		return true;
	}

	/// <summary>
	/// Same pattern as _CHECK_MES_COMPLETE, but it tests for state 5.
	/// </summary>
	public bool _CHECK_MES_WAIT(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int mes_id = ScriptFunc.GetStackInt(stack++);
		CMessage mes = this.GetMes(mes_id);
		if (mes == null)
		{
			throw new ScriptAssertException("_CHECK_MES_WAIT:No Message");
		}
		int result = (mes.State() != 5) ? 0 : 1;
		ScriptFunc.SetStack(stack++, result);
		return true;
	}

	/// <summary>
	/// Same pattern again, pushing 1 only when the state is 0.
	/// </summary>
	public bool _CHECK_MES(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int mes_id = ScriptFunc.GetStackInt(stack++);
		CMessage mes = this.GetMes(mes_id);
		if (mes == null)
		{
			throw new ScriptAssertException("_CHECK_MES:No Message");
		}
		int result = (mes.State() != 0) ? 0 : 1;
		ScriptFunc.SetStack(stack++, result);
		return true;
	}

	public bool _SET_MES_OKURI(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int mes_id = ScriptFunc.GetStackInt(stack++);
		CMessage mes = this.GetMes(mes_id);
		if (mes == null)
		{
			throw new ScriptAssertException("_SET_MES_OKURI:No Message");
		}
		// Any nonzero integer turns DrawOkuri on, for example 2 gives true and 0 gives false.
		mes.DrawOkuri = (ScriptFunc.GetStackInt(stack++) != 0);
		return true;
	}

	public bool _SET_MES_WIN_FLAG(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int mes_id = ScriptFunc.GetStackInt(stack++);
		CMessage mes = this.GetMes(mes_id);
		if (mes == null)
		{
			throw new ScriptAssertException("_SET_MES_WIN_FLAG:No Message");
		}
		throw new ScriptAssertException("_SET_MES_WIN_FLAG: WindowMode set isnot public !!");
	}

	/// <summary>
	/// Reads x, y and z floats and hands them to the camera as a Vector4.
	/// </summary>
	public bool _SET_CAMERA_POS(ScriptStack stack, int argc, ref int retry, object obj)
	{
		CCameraControl camera = this.GetCamera();
		if (camera == null)
		{
			throw new ScriptAssertException("_SET_CAMERA_POS:Empty camera");
		}
		Vector4 pos;
		pos.x = ScriptFunc.GetStackFloat(stack++);
		pos.y = ScriptFunc.GetStackFloat(stack++);
		pos.z = ScriptFunc.GetStackFloat(stack++);
		// w is fixed at 1. Also, every field of the struct local must be assigned before pos is
		// passed on, or it will not compile.
		pos.w = 1f;
		camera.SetPos(pos);
		return true;
	}

	/// <summary>
	/// Takes no input arguments and writes three floats, x, y and z, into the current and next two
	/// slots. It requires argc of at least 3, and it checks argc before checking that the camera
	/// exists.
	/// </summary>
	public bool _GET_CAMERA_POS(ScriptStack stack, int argc, ref int retry, object obj)
	{
		CCameraControl camera = this.GetCamera();
		if (argc < 3)
		{
			throw new ScriptAssertException("_GET_CAMERA_POS:Invalid arg num[" + argc + "]");
		}
		if (camera == null)
		{
			throw new ScriptAssertException("_GET_CAMERA_POS:Empty camera");
		}
		Vector3 pos = camera.GetPos();
		ScriptFunc.SetStack(stack++, pos.x);
		ScriptFunc.SetStack(stack++, pos.y);
		ScriptFunc.SetStack(stack++, pos.z);
		return true;
	}

	/// <summary>
	/// Reads three floats in x, y, z order and passes them to the camera's SetRef.
	/// </summary>
	public bool _SET_CAMERA_REF(ScriptStack stack, int argc, ref int retry, object obj)
	{
		CCameraControl camera = this.GetCamera();
		if (camera == null)
		{
			throw new ScriptAssertException("_SET_CAMERA_REF:Empty camera");
		}
		Vector3 lap;
		lap.x = ScriptFunc.GetStackFloat(stack++);
		lap.y = ScriptFunc.GetStackFloat(stack++);
		lap.z = ScriptFunc.GetStackFloat(stack++);
		camera.SetRef(lap);
		return true;
	}

	/// <summary>
	/// Mirror of _GET_CAMERA_POS for the camera's ref vector: it needs argc of at least 3 and
	/// writes x, y, z into three slots.
	/// </summary>
	public bool _GET_CAMERA_REF(ScriptStack stack, int argc, ref int retry, object obj)
	{
		CCameraControl camera = this.GetCamera();
		if (argc < 3)
		{
			throw new ScriptAssertException("_GET_CAMERA_REF:Invalid arg num[" + argc + "]");
		}
		if (camera == null)
		{
			throw new ScriptAssertException("_GET_CAMERA_REF:Empty camera");
		}
		Vector3 lap = camera.GetRef();
		ScriptFunc.SetStack(stack++, lap.x);
		ScriptFunc.SetStack(stack++, lap.y);
		ScriptFunc.SetStack(stack++, lap.z);
		return true;
	}

	public bool _SET_CAMERA_SPEED(ScriptStack stack, int argc, ref int retry, object obj)
	{
		CCameraControl camera = this.GetCamera();
		if (camera == null)
		{
			throw new ScriptAssertException("_SET_CAMERA_SPEED:Empty camera");
		}
		// Only the first SetSpeed argument comes from the script; the second is always -1f.
		camera.SetSpeed(ScriptFunc.GetStackFloat(stack++), -1f);
		return true;
	}

	public bool _CAMERA_STEP(ScriptStack stack, int argc, ref int retry, object obj)
	{
		CCameraControl camera = this.GetCamera();
		if (camera == null)
		{
			throw new ScriptAssertException("_CAMERA_STEP:Empty camera");
		}
		// Step runs first with the script's integer, and the step-cancel flag is set only after
		// it.
		camera.Step(ScriptFunc.GetStackInt(stack++));
		camera.SetStepCancel(true);
		return true;
	}

	public bool _SET_MES_WINDOW_MODE(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int mes_id = ScriptFunc.GetStackInt(stack++);
		CMessage eventMessage = this.mData.GetEventMessage(mes_id);
		if (eventMessage == null)
		{
			throw new ScriptAssertException("_SET_MES_WINDOW_MODE:No Message");
		}
		eventMessage.SetWindowMode(ScriptFunc.GetStackInt(stack++));
		return true;
	}

	public bool _SET_MES_PRESET(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int mes_id = ScriptFunc.GetStackInt(stack++);
		CMessage eventMessage = this.mData.GetEventMessage(mes_id);
		if (eventMessage == null)
		{
			throw new ScriptAssertException("_SET_MES_PRESET:No Message");
		}
		// Passes the preset number through unchanged; what each number applies is decided inside
		// Preset.
		int preset = ScriptFunc.GetStackInt(stack++);
		eventMessage.Preset(preset);
		return true;
	}

	/// <summary>
	/// Stores an item number in a message slot as given, without translation. Script slots are
	/// 1-based, so slot 1 becomes index 0.
	/// </summary>
	public bool _SET_MES_ITEM_DIRECT(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int mes_id = ScriptFunc.GetStackInt(stack++);
		CMessage eventMessage = this.mData.GetEventMessage(mes_id);
		if (eventMessage == null)
		{
			throw new ScriptAssertException("_SET_MES_ITEM_DIRECT:No Message");
		}
		int slot = ScriptFunc.GetStackInt(stack++);
		int item_no = ScriptFunc.GetStackInt(stack++);
		eventMessage.SetItemNo(slot - 1, item_no);
		return true;
	}

	/// <summary>
	/// All three arguments are read before the null check, so the stack is consumed even when the
	/// message is missing. The item number is converted with itemdata.GetItemNameSystemNo before
	/// storing, which is how this handler differs from _SET_MES_ITEM_DIRECT.
	/// </summary>
	public bool _SET_MES_ITEM(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int mes_id = ScriptFunc.GetStackInt(stack++);
		CMessage mes = this.GetMes(mes_id);
		int slot = ScriptFunc.GetStackInt(stack++);
		int item_no = ScriptFunc.GetStackInt(stack++);
		if (mes == null)
		{
			throw new ScriptAssertException("_SET_MES_ITEM:No Message");
		}
		mes.SetItemNo(slot - 1, itemdata.GetItemNameSystemNo(item_no));
		return true;
	}

	public bool _SET_MES_VALUE(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int mes_id = ScriptFunc.GetStackInt(stack++);
		CMessage mes = this.GetMes(mes_id);
		int slot = ScriptFunc.GetStackInt(stack++);
		int value = ScriptFunc.GetStackInt(stack++);
		if (mes == null)
		{
			throw new ScriptAssertException("_SET_MES_VALUE:No Message");
		}
		// Slot 0 selects the one-argument SetValue overload. Any other slot is made 0-based; for
		// example, slot 3 calls SetValue(2, value, 0).
		if (slot == 0)
		{
			mes.SetValue(value);
		}
		else
		{
			mes.SetValue(slot - 1, value, 0);
		}
		return true;
	}

	public bool _GET_MES_STATUS(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int mes_id = ScriptFunc.GetStackInt(stack++);
		CMessage eventMessage = this.mData.GetEventMessage(mes_id);
		if (eventMessage == null)
		{
			throw new ScriptAssertException("_GET_MES_STATUS:No Message");
		}
		// While App.mainEvent.mesExit is 1, the script receives 10 in place of the message's real
		// state.
		if (App.mainEvent.mesExit == 1)
		{
			ScriptFunc.SetStack(stack++, 10);
		}
		else
		{
			ScriptFunc.SetStack(stack++, eventMessage.State());
		}
		return true;
	}

	public bool _GET_PARTY_CHARA_MES_NO(ScriptStack stack, int argc, ref int retry, object obj)
	{
		throw new ScriptAssertException("_GET_PARTY_CHARA_MES_NO: is not availe ps2 file");
	}

	public bool _GET_MES_WINDOW_MODE(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int mes_id = ScriptFunc.GetStackInt(stack++);
		CMessage mes = this.GetMes(mes_id);
		if (mes == null)
		{
			throw new ScriptAssertException("_GET_MES_WINDOW_MODE:No Message");
		}
		int windowMode = mes.WindowMode;
		ScriptFunc.SetStack(stack++, windowMode);
		return true;
	}

	/// <summary>
	/// Reads no arguments and pushes the voice value from the current event info into the first
	/// slot.
	/// </summary>
	public bool _GET_MES_VOICE(ScriptStack stack, int argc, ref int retry, object obj)
	{
		ScriptFunc.SetStack(stack++, this.mData.mEvInfo.voice);
		return true;
	}

	public bool _SET_MES_QUESTION_GYOU(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int mes_id = ScriptFunc.GetStackInt(stack++);
		CMessage mes = this.GetMes(mes_id);
		if (mes == null)
		{
			throw new ScriptAssertException("_SET_MES_QUESTION_GYOU:No Message");
		}
		throw new ScriptAssertException("_SET_MES_QUESTION_GYOU: QuestionGyou set isnot public !!");
	}

	public bool _GET_MES_QUESTION_GYOU(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int mes_id = ScriptFunc.GetStackInt(stack++);
		CMessage mes = this.GetMes(mes_id);
		if (mes == null)
		{
			throw new ScriptAssertException("_GET_MES_QUESTION_GYOU:No Message");
		}
		// Pushes the message's QuestionGyou value into the slot after the id.
		ScriptFunc.SetStack(stack++, mes.QuestionGyou);
		return true;
	}

	public bool _SET_MES_CLOSE_CNT(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int mes_id = ScriptFunc.GetStackInt(stack++);
		CMessage mes = this.GetMes(mes_id);
		if (mes == null)
		{
			throw new ScriptAssertException("_SET_MES_CLOSE_CNT:No Message");
		}
		throw new ScriptAssertException("_SET_MES_CLOSE_CNT: AutoCloseCnt set isnot public !!");
	}

	/// <summary>
	/// Appends a system string to msg, putting a newline between them only when msg already has
	/// text. For example, "" plus entry 5 gives just that entry, while "A" gives "A\n" followed by
	/// the entry. A null msg throws on the Length check.
	/// </summary>
	protected string MsgCombine(string msg, int msg_no)
	{
		string separator = string.Empty;
		if (msg.Length != 0)
		{
			separator = "\n";
		}
		return msg + separator + mloop.GetSystemString(msg_no);
	}

	/// <summary>
	/// A sub-command dispatcher for message settings. After the id comes a type number, and each
	/// type then reads its own count of further arguments: types 6, 16, 17 and 18 read none, type 4
	/// reads two floats, and type 20 reads four values.
	/// </summary>
	public bool _SET_MES_ETC(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int mes_id = ScriptFunc.GetStackInt(stack++);
		CMessage eventMessage = this.mData.GetEventMessage(mes_id);
		if (eventMessage == null)
		{
			throw new ScriptAssertException("_SET_MES_ETC:No Message");
		}
		switch (ScriptFunc.GetStackInt(stack++))
		{
		case 0:
			eventMessage.AutoCenteringH = ScriptFunc.GetStackBool(stack++);
			break;
		case 1:
			eventMessage.CursorAutoCenteringH = ScriptFunc.GetStackBool(stack++);
			break;
		case 2:
			eventMessage.SetHalfFontWPercent(ScriptFunc.GetStackFloat(stack++));
			break;
		case 3:
			eventMessage.SetWindowCloseFlg(ScriptFunc.GetStackBool(stack++));
			break;
		case 4:
		{
			float cp_x = ScriptFunc.GetStackFloat(stack++);
			float cp_y = ScriptFunc.GetStackFloat(stack++);
			eventMessage.SetDQWinCP(cp_x, cp_y);
			break;
		}
		case 5:
		{
			int gyouSpace = ScriptFunc.GetStackInt(stack++);
			eventMessage.SetGyouSpace(gyouSpace);
			break;
		}
		case 6:
			eventMessage.SetSurprise();
			break;
		case 7:
			eventMessage.SetWindowFlg(ScriptFunc.GetStackBool(stack++));
			break;
		case 8:
			// The integer is cast straight to font.FUCHI. An enum cast in C# accepts any int, so
			// out-of-range values are not rejected here.
			eventMessage.SetDrawFuchi((font.FUCHI)ScriptFunc.GetStackInt(stack++));
			break;
		case 9:
			throw new ScriptAssertException("_SET_MES_ETC:Delete Type(Ryujin)");
		case 10:
			eventMessage.Font.SetKagikakkoGaijiDrawFlg(ScriptFunc.GetStackInt(stack++));
			break;
		case 11:
			eventMessage.SetAsterkakkoClearanceFlg(ScriptFunc.GetStackBool(stack++));
			break;
		case 12:
			eventMessage.Set_Kagikakko_NonVoiceSe_Flg(ScriptFunc.GetStackBool(stack++));
			break;
		case 13:
			eventMessage.SetVoiceStreamFlag(ScriptFunc.GetStackBool(stack++));
			break;
		case 14:
			// A negative script integer wraps around when cast to uint.
			eventMessage.SetAutoLinefeedW((uint)ScriptFunc.GetStackInt(stack++));
			break;
		case 15:
			eventMessage.SetWindowKind((message.WINDOW_KIND)ScriptFunc.GetStackInt(stack++));
			break;
		case 16:
			// The tutorial preset is applied before the text buffer is replaced with message 0's
			// line table. Message 0 is fetched without a null check.
			DummyFunc.PresetTutorialMessage(eventMessage);
			eventMessage.SetBuff(this.mData.GetEventMessage(0).lpTextLineTbl);
			break;
		case 17:
			// Clears the message's text buffer by passing null.
			eventMessage.SetBuff((byte[])null);
			break;
		case 18:
			// Resets the message to preset 0 and then applies the tutorial recovery. Where the two
			// write the same settings, the recovery's values are the ones left in place.
			eventMessage.Preset(0);
			DummyFunc.RecoverTutorialMessage(eventMessage);
			break;
		case 19:
		{
			// Reads a second message id and copies settings from that message into this one, with
			// mode 1. A missing second message is an error.
			CMessage eventMessage2 = this.mData.GetEventMessage(ScriptFunc.GetStackInt(stack++));
			if (eventMessage2 == null)
			{
				throw new ScriptAssertException("_SET_MES_ETC:No Message(oya)");
			}
			eventMessage.SetEtc(eventMessage2, 1);
			break;
		}
		case 20:
		{
			int gyouSpace = ScriptFunc.GetStackInt(stack++);
			bool windowFlg = ScriptFunc.GetStackBool(stack++);
			int fontW = ScriptFunc.GetStackInt(stack++);
			uint autoLinefeedW = (uint)ScriptFunc.GetStackInt(stack++);
			eventMessage.SetGyouSpace(gyouSpace);
			eventMessage.SetWindowFlg(windowFlg);
			eventMessage.FontW = fontW;
			eventMessage.SetAutoLinefeedW(autoLinefeedW);
			break;
		}
		case 21:
			// Changes a global draw mode rather than this message. Even so, a valid message id is
			// still required above.
			dq_draw.SetMainMessageMode(ScriptFunc.GetStackInt(stack++));
			break;
		default:
			throw new ScriptAssertException("_SET_MES_ETC:Invalid type");
		}
		return true;
	}

	/// <summary>
	/// Getter counterpart of _SET_MES_ETC for types 0, 1, 3 and 13 only; any other type throws. A
	/// missing message returns without writing any result, so the result slot keeps whatever it
	/// held.
	/// </summary>
	public bool _GET_MES_ETC(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int mes_id = ScriptFunc.GetStackInt(stack++);
		CMessage eventMessage = this.mData.GetEventMessage(mes_id);
		if (eventMessage == null)
		{
			return true;
		}
		int type = ScriptFunc.GetStackInt(stack++);
		switch (type)
		{
		case 0:
			ScriptFunc.SetStack(stack++, eventMessage.AutoCenteringH);
			break;
		case 1:
			ScriptFunc.SetStack(stack++, eventMessage.CursorAutoCenteringH);
			break;
		case 3:
			ScriptFunc.SetStack(stack++, eventMessage.GetWindowCloseFlg());
			break;
		case 13:
			ScriptFunc.SetStack(stack++, eventMessage.GetVoiceStreamFlag());
			break;
		default:
			throw new ScriptAssertException("_GET_MES_ETC:Invalid type");
		}
		return true;
	}

	/// <summary>
	/// Loads a text file into a message's file buffer. It reads three arguments: the message id, an
	/// index into the event's stack table, and a path. An index of -1 or lower just clears the
	/// buffer and returns before the path is read.
	/// </summary>
	public bool _LOAD_MES(ScriptStack stack, int argc, ref int retry, object obj)
	{
		BytePtr bytePtr;
		CMessage eventMessage;
		if ((eventMessage = this.mData.GetEventMessage(ScriptFunc.GetStackInt(stack++))) == null)
		{
			throw new ScriptAssertException("_LOAD_MES:No Message");
		}
		int stack_index;
		if ((stack_index = ScriptFunc.GetStackInt(stack++)) <= -1)
		{
			eventMessage.SetMesFileBuff((byte[])null, 0);
			return true;
		}
		mgCStack mes_stack;
		int size;
		string path = ScriptFunc.GetStackString(stack++);
		byte[] bytes;
		string filePath = EVENT_TEXT_PACK_FILE_NAME;
		string lang_path;
		// The pack file name is turned into its language-specific path before loading.
		lang_func.ConvertLanguageFilePath(filePath, out lang_path);
		// The BytePtr's bool conversion is the success test here and in the lookup below.
		if (!(bool)(bytePtr = this.GetLoadBGBuff(lang_path, out size)))
		{
			throw new ScriptAssertException("_LOAD_MES:Load error");
		}
		string paramPath;
		string fileName;
		// Only the file-name part of the script path is used to find an entry inside the pack.
		file.DivPathName(path, out paramPath, out fileName);
		// If the pack has no entry with that name, the full path is loaded on its own as a
		// fallback. Either way, bytePtr and size end up describing the data to copy.
		if (!(bool)(bytePtr = file.GetPackFile((FileBytePtr)bytePtr, fileName, out size)) && !(bool)(bytePtr = this.GetLoadBGBuff(path, out size)))
		{
			throw new ScriptAssertException("_LOAD_MES:no data");
		}
		// stack_index selects an entry of mEvInfo.stack_id, and that entry names the scene stack
		// that will own the copy.
		if ((mes_stack = this.mData.mEventScene.GetStack(this.mData.mEvInfo.stack_id[stack_index])) == null)
		{
			throw new ScriptAssertException("_LOAD_MES:Stack empty");
		}
		mes_stack.Align64();
		// The allocation count is size / 16 + 1; for example, size 100 asks for 7. The code then
		// copies size bytes into the returned array.
		if ((bytes = mes_stack.Alloc(size / 16 + 1).bytes) == null)
		{
			throw new ScriptAssertException("_LOAD_MES:Memory alloc error");
		}
		System.Buffer.BlockCopy(bytePtr.bytes, bytePtr.pos, bytes, 0, size);
		// From here on the message holds the copied bytes and their size, which _MES_MAKE_ADD
		// reads later.
		eventMessage.SetMesFileBuff(bytes, size);
		return true;
	}

	/// <summary>
	/// Plays a message sound effect chosen by kind. With exactly two arguments, the first is a
	/// message id and the kind follows it; with any other count, only the kind is read.
	/// </summary>
	public bool _MES_SE_PLAY(ScriptStack stack, int argc, ref int retry, object obj)
	{
		bool play_kind0 = true;
		if (argc == 2)
		{
			int mes_id = ScriptFunc.GetStackInt(stack++);
			CMessage message = ((dqCScene)this.mData.mEventScene).GetMessage(mes_id);
			if (message == null)
			{
				throw new ScriptAssertException("_MES_SE_PLAY:Message is NULL");
			}
			// When the message's window-close flag is set and it is on page 0, the kind 0 sound is
			// suppressed; kind 1 still plays. For example, a call with argc 2 and kind 0 on that
			// first page makes no sound.
			if (message.GetWindowCloseFlg() && message.GetNowPage() == 0)
			{
				play_kind0 = false;
			}
		}
		int kind = ScriptFunc.GetStackInt(stack++);
		switch (kind)
		{
		case 0:
			if (play_kind0)
			{
				snd_mngr.sndSePlay(dq_sound.GetSystemSndID(), 0, 0);
			}
			break;
		case 1:
			snd_mngr.sndSePlay(dq_sound.GetSystemSndID(), 1, 0);
			break;
		// Kinds 2 and 3 are accepted but play nothing; any other kind throws.
		case 2:
		case 3:
			break;
		default:
			throw new ScriptAssertException("_MES_SE_PLAY:Invalid kind type[" + kind + "]");
		}
		return true;
	}

	public bool _SET_MES_STR(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int mes_id = ScriptFunc.GetStackInt(stack++);
		CMessage mes = this.GetMes(mes_id);
		if (mes == null)
		{
			throw new ScriptAssertException("_SET_MES_STR:No Message");
		}
		// The slot is 1-based, so slot 1 writes string index 0.
		int slot = ScriptFunc.GetStackInt(stack++);
		string str = ScriptFunc.GetStackString(stack++);
		mes.SetStr(slot - 1, str);
		return true;
	}

	public bool _GET_MES_OKURI(ScriptStack stack, int argc, ref int retry, object obj)
	{
		// Requires argc to be exactly 1, the message id. The flag is written into the slot right
		// after it.
		if (argc != 1)
		{
			throw new ScriptAssertException("_GET_MES_OKURI: Invalid argc=" + argc);
		}
		int mes_id = ScriptFunc.GetStackInt(stack++);
		CMessage mes = this.GetMes(mes_id);
		if (mes == null)
		{
			throw new ScriptAssertException("_GET_MES_OKURI:No Message");
		}
		ScriptFunc.SetStack(stack++, mes.DrawOkuri);
		return true;
	}

	public bool _CHECK_MES_NO(ScriptStack stack, int argc, ref int retry, object obj)
	{
		// Requires argc to be exactly 3: the message id, the number to test, and a slot that
		// receives 1 on a match or 0 otherwise.
		if (argc != 3)
		{
			throw new ScriptAssertException("_CHECK_MES_NO: Invalid argc=" + argc);
		}
		int mes_id = ScriptFunc.GetStackInt(stack++);
		int mes_no = ScriptFunc.GetStackInt(stack++);
		CMessage mes = this.GetMes(mes_id);
		if (mes == null)
		{
			throw new ScriptAssertException("_CHECK_MES_NO: GetMes( mes_id) fail mes_id=" + mes_id);
		}
		bool matched = mes.CheckMesNo(mes_no);
		int result = (!matched) ? 0 : 1;
		ScriptFunc.SetStack(stack++, result);
		return true;
	}

	/// <summary>
	/// Builds window text for a message. The next argument's type decides the path, and
	/// GetStackType checks it without consuming it. An int is an entry number and a string is
	/// literal text; any other type does nothing.
	/// </summary>
	public bool _MES_MAKE_ADD(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int mes_id = ScriptFunc.GetStackInt(stack++);
		CMessage message = ((dqCScene)this.mData.mEventScene).GetMessage(mes_id);
		if (message == null)
		{
			throw new ScriptAssertException("_MES_MAKE_ADD:Message is NULL");
		}
		SCRIPT_DATA_TYPE stackType = stack.GetStackType();
		if (stackType == SCRIPT_DATA_TYPE.TYPE_INT)
		{
			int mes_no = ScriptFunc.GetStackInt(stack++);
			// An entry number of -1 is passed to MakeMesWinAdd, bypassing the file buffer.
			if (mes_no == -1)
			{
				message.MakeMesWinAdd(mes_no);
			}
			else
			{
				// When _LOAD_MES has filled the buffer, the numbered entry is found inside it.
				// Otherwise MakeMesWin looks the number up itself.
				if (message.GetMesFileBuff() != null && message.GetMesFileSize() >= 0)
				{
					string mesFileBuff = message.GetMesFileBuff();
					if (mesFileBuff == null)
					{
						throw new ScriptAssertException("_MES_MAKE_ADD:Message is NULL");
					}
					int mesFileSize = message.GetMesFileSize();
					if (mesFileSize <= 0)
					{
						throw new ScriptAssertException("_MES_MAKE_ADD:Message is NULL");
					}
					// The located entry is stored on the message, then read back with
					// GetMesMakePtr, so MakeMesWin2 receives whatever value the message keeps.
					string buffMesIdPtr = CMessage.GetBuffMesIdPtr(mesFileBuff, mesFileSize, mes_no);
					message.SetMesMakePtr(buffMesIdPtr);
					buffMesIdPtr = message.GetMesMakePtr();
					message.MakeMesWin2(buffMesIdPtr, false);
				}
				else
				{
					message.MakeMesWin(mes_no);
				}
			}
		}
		else if (stackType == SCRIPT_DATA_TYPE.TYPE_STR)
		{
			// String arguments are drawn as given through MakeMesWin2, skipping any file buffer.
			string mes_str = ScriptFunc.GetStackString(stack++);
			message.MakeMesWin2(mes_str, false);
		}
		return true;
	}

	public bool _SET_MES_VOICE_SE(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int mes_id = ScriptFunc.GetStackInt(stack++);
		int stackInt2 = ScriptFunc.GetStackInt(stack++);
		CMessage mes;
		if ((mes = this.GetMes(mes_id)) == null)
		{
			throw new ScriptAssertException("_SET_MES_VOICE_SE:No Message");
		}
		return true;
	}

	public bool _ASQ_INIT(ScriptStack stack, int argc, ref int retry, object obj)
	{
		throw new ScriptAssertException("_ASQ_INIT: not availe ps2 file");
	}

	public bool _ASQ_SYNC_CHARA(ScriptStack stack, int argc, ref int retry, object obj)
	{
		throw new ScriptAssertException("_ASQ_SYNC_CHARA: not availe ps2 file");
	}

	public bool _ASQ_SET_POS(ScriptStack stack, int argc, ref int retry, object obj)
	{
		throw new ScriptAssertException("_ASQ_SET_POS: not availe ps2 file");
	}

	public bool _ASQ_MOVE(ScriptStack stack, int argc, ref int retry, object obj)
	{
		throw new ScriptAssertException("_ASQ_MOVE: not availe ps2 file");
	}

	public bool _ASQ_MOVE_STEP(ScriptStack stack, int argc, ref int retry, object obj)
	{
		throw new ScriptAssertException("_ASQ_MOVE_STEP: not availe ps2 file");
	}

	public bool _ASQ_ROT_REF(ScriptStack stack, int argc, ref int retry, object obj)
	{
		throw new ScriptAssertException("_ASQ_ROT_REF: not availe ps2 file");
	}

	public bool _ASQ_ROT_ANGLE(ScriptStack stack, int argc, ref int retry, object obj)
	{
		throw new ScriptAssertException("_ASQ_ROT_ANGLE: not availe ps2 file");
	}

	public bool _ASQ_CLEAR_ROT(ScriptStack stack, int argc, ref int retry, object obj)
	{
		throw new ScriptAssertException("_ASQ_CLEAR_ROT: not availe ps2 file");
	}

	public bool _ASQ_WAIT_ROT(ScriptStack stack, int argc, ref int retry, object obj)
	{
		throw new ScriptAssertException("_ASQ_WAIT_ROT: not availe ps2 file");
	}

	public bool _ASQ_ROT_MOVE(ScriptStack stack, int argc, ref int retry, object obj)
	{
		throw new ScriptAssertException("_ASQ_ROT_MOVE: not availe ps2 file");
	}

	public bool _ASQ_SET_ROT(ScriptStack stack, int argc, ref int retry, object obj)
	{
		throw new ScriptAssertException("_ASQ_SET_ROT: not availe ps2 file");
	}

	public bool _ASQ_DELAY_ROT(ScriptStack stack, int argc, ref int retry, object obj)
	{
		throw new ScriptAssertException("_ASQ_DELAY_ROT: not availe ps2 file");
	}

	public bool _ASQ_CHECK(ScriptStack stack, int argc, ref int retry, object obj)
	{
		throw new ScriptAssertException("_ASQ_CHECK: not availe ps2 file");
	}

	public bool _ASQ_MOTION_TRG(ScriptStack stack, int argc, ref int retry, object obj)
	{
		throw new ScriptAssertException("_ASQ_MOTION_TRG: not availe ps2 file");
	}

	public bool _ASQ_MOTION_PLAY(ScriptStack stack, int argc, ref int retry, object obj)
	{
		throw new ScriptAssertException("_ASQ_MOTION_PLAY: not availe ps2 file");
	}

	public bool _ASQ_MOTION_STOP(ScriptStack stack, int argc, ref int retry, object obj)
	{
		throw new ScriptAssertException("_ASQ_MOTION_STOP: not availe ps2 file");
	}

	public bool _ASQ_MOTION_NEXT(ScriptStack stack, int argc, ref int retry, object obj)
	{
		throw new ScriptAssertException("_ASQ_MOTION_NEXT: not availe ps2 file");
	}

	public bool _ASQ_ANIME_TRG(ScriptStack stack, int argc, ref int retry, object obj)
	{
		throw new ScriptAssertException("_ASQ_ANIME_TRG: not availe ps2 file");
	}

	public bool _ASQ_ANIME(ScriptStack stack, int argc, ref int retry, object obj)
	{
		throw new ScriptAssertException("_ASQ_ANIME: not availe ps2 file");
	}

	public bool _ASQ_SE_PLAY(ScriptStack stack, int argc, ref int retry, object obj)
	{
		throw new ScriptAssertException("_ASQ_SE_PLAY: not availe ps2 file");
	}

	public bool _IMG_SET_DRAW(ScriptStack stack, int argc, ref int retry, object obj)
	{
		throw new ScriptAssertException("_IMG_SET_DRAW: is comment ps2 file");
	}

	public bool _IMG_SET_GET(ScriptStack stack, int argc, ref int retry, object obj)
	{
		throw new ScriptAssertException("_IMG_SET_GET: is comment ps2 file");
	}

	public bool _IMG_SET_PUT(ScriptStack stack, int argc, ref int retry, object obj)
	{
		throw new ScriptAssertException("_IMG_SET_PUT: is comment ps2 file");
	}

	public bool _IMG_SET_NAME(ScriptStack stack, int argc, ref int retry, object obj)
	{
		throw new ScriptAssertException("_IMG_SET_NAME: is comment ps2 file");
	}

	public bool _IMG_SET_MOVE(ScriptStack stack, int argc, ref int retry, object obj)
	{
		throw new ScriptAssertException("_IMG_SET_MOVE: is comment ps2 file");
	}

	public bool _IMG_SET_FADE(ScriptStack stack, int argc, ref int retry, object obj)
	{
		throw new ScriptAssertException("_IMG_SET_FADE: is comment ps2 file");
	}

	public bool _IMG_SET_COLOR(ScriptStack stack, int argc, ref int retry, object obj)
	{
		throw new ScriptAssertException("_IMG_SET_COLOR: is comment ps2 file");
	}

	/// <summary>
	/// Sprite handlers look sprites up by id with GetEventSprite. A missing sprite throws, with its
	/// id in the message.
	/// </summary>
	public bool _SPRITE_INIT(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int sprite_id = ScriptFunc.GetStackInt(stack++);
		CEventSprite2 eventSprite;
		if ((eventSprite = this.GetEventSprite(sprite_id)) == null)
		{
			throw new ScriptAssertException("_SPRITE_INIT:Empty sprite2 [" + sprite_id + "]");
		}
		eventSprite.Initialize();
		return true;
	}

	public bool _SPRITE_SET_DRAW(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int sprite_id = ScriptFunc.GetStackInt(stack++);
		// Here and in the sprite handlers below, all arguments are read before the lookup, so the
		// stack is fully consumed even when the sprite is missing.
		bool draw = ScriptFunc.GetStackBool(stack++);
		CEventSprite2 eventSprite;
		if ((eventSprite = this.GetEventSprite(sprite_id)) == null)
		{
			throw new ScriptAssertException("_SPRITE_SET_DRAW:Empty sprite2 [" + sprite_id + "]");
		}
		eventSprite.SetDrawFlag(draw);
		return true;
	}

	public bool _SPRITE_SET_TYPE(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int sprite_id = ScriptFunc.GetStackInt(stack++);
		int type = ScriptFunc.GetStackInt(stack++);
		CEventSprite2 eventSprite;
		if ((eventSprite = this.GetEventSprite(sprite_id)) == null)
		{
			throw new ScriptAssertException("_SPRITE_SET_TYPE:Empty sprite2 [" + sprite_id + "]");
		}
		// The integer is cast to SPRITETYPE without a range check.
		eventSprite.SetSpriteType((CEventSprite2.SPRITETYPE)type);
		return true;
	}

	public bool _SPRITE_SET_TEXTURE(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int sprite_id = ScriptFunc.GetStackInt(stack++);
		int mipmapbias;
		// The texture name comes before the mip-map bias, so the script must pass them in that
		// order.
		string texName = ScriptFunc.GetStackString(stack++);
		mipmapbias = ScriptFunc.GetStackInt(stack++);
		CEventSprite2 eventSprite;
		if ((eventSprite = this.GetEventSprite(sprite_id)) == null)
		{
			throw new ScriptAssertException("_SPRITE_SET_TEXTURE:Empty sprite2 [" + sprite_id + "]");
		}
		eventSprite.SetTexture(texName, mipmapbias);
		return true;
	}

	public bool _SPRITE_SET_POS(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int sprite_id = ScriptFunc.GetStackInt(stack++);
		// z starts at 0 and is read only when argc is 4 or more. For example, a call with id, x
		// and y has argc 3 and places the sprite at z 0.
		Vector3 pos = Vector3.zero;
		pos[0] = ScriptFunc.GetStackFloat(stack++);
		pos[1] = ScriptFunc.GetStackFloat(stack++);
		if (argc >= 4)
		{
			pos[2] = ScriptFunc.GetStackFloat(stack++);
		}
		CEventSprite2 eventSprite;
		if ((eventSprite = this.GetEventSprite(sprite_id)) == null)
		{
			throw new ScriptAssertException("_SPRITE_SET_POS:Empty sprite2 [" + sprite_id + "]");
		}
		eventSprite.SetPosition(pos);
		return true;
	}

	public bool _SPRITE_SET_PUTSIZE(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int sprite_id = ScriptFunc.GetStackInt(stack++);
		int px = ScriptFunc.GetStackInt(stack++);
		int py = ScriptFunc.GetStackInt(stack++);
		CEventSprite2 eventSprite;
		if ((eventSprite = this.GetEventSprite(sprite_id)) == null)
		{
			throw new ScriptAssertException("_SPRITE_SET_PUTSIZE:Empty sprite2 [" + sprite_id + "]");
		}
		eventSprite.SetPutSize(px, py);
		return true;
	}

	public bool _SPRITE_SET_UVSIZE(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int sprite_id = ScriptFunc.GetStackInt(stack++);
		int u = ScriptFunc.GetStackInt(stack++);
		int v = ScriptFunc.GetStackInt(stack++);
		int w = ScriptFunc.GetStackInt(stack++);
		// Reads four integers in u, v, width, height order.
		int h = ScriptFunc.GetStackInt(stack++);
		CEventSprite2 eventSprite;
		if ((eventSprite = this.GetEventSprite(sprite_id)) == null)
		{
			throw new ScriptAssertException("_SPRITE_SET_UVSIZE:Empty sprite2 [" + sprite_id + "]");
		}
		eventSprite.SetUvSize(u, v, w, h);
		return true;
	}

	public bool _SPRITE_SET_COLOR(ScriptStack stack, int argc, ref int retry, object obj)
	{
		Vector4 color = new Vector4();
		int sprite_id = ScriptFunc.GetStackInt(stack++);
		// Components are read into indexes 0 to 3, which are x, y, z and w of the Vector4, in that
		// order.
		color[0] = ScriptFunc.GetStackFloat(stack++);
		color[1] = ScriptFunc.GetStackFloat(stack++);
		color[2] = ScriptFunc.GetStackFloat(stack++);
		color[3] = ScriptFunc.GetStackFloat(stack++);
		CEventSprite2 eventSprite;
		if ((eventSprite = this.GetEventSprite(sprite_id)) == null)
		{
			throw new ScriptAssertException("_SPRITE_SET_COLOR:Empty sprite2 [" + sprite_id + "]");
		}
		eventSprite.SetColor(color);
		return true;
	}
}
