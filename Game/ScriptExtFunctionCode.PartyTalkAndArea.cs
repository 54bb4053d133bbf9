/*
 * Script extension handlers that an event script calls by name. Each handler reads its arguments
 * in order by post-incrementing the ScriptStack cursor, then acts on the event scene, save data,
 * party talk manager or field controllers, and any result goes into the slot right after the last
 * argument read. Many handlers take a leading mode, where 0 sets a value and 1 gets it. A bad
 * argument count, a failed lookup or a rejected mode throws ScriptAssertException. The file
 * loaders can return true early before loading, and _TORODE_CTRL sets retry itself.
 */
using UnityEngine;

public partial class ScriptExtFunctionCode
{
	/// <summary>
	/// Takes exactly one argument, a roll value that is set on the event scene's active camera.
	/// </summary>
	public bool _SET_ROLL(ScriptStack stack, int argc, ref int retry, object obj)
	{
		if (argc != 1)
		{
			throw new ScriptAssertException("_SET_ROLL:Invalid arg num[" + argc + "]");
		}
		float aRoll = ScriptFunc.GetStackFloat(stack++);
		mg_calc.mgAngleLimit(aRoll);
		((dqCScene)this.mData.mEventScene).GetActiveCamera().SetRoll(aRoll);
		return true;
	}

	/// <summary>
	/// Arguments are flag number, flag set and an optional third value. A non-zero third value sets
	/// the flag set directly. Otherwise event/fs.cfg is loaded and its bytes are passed to
	/// CFlagShop.LoadFlagShop.
	/// </summary>
	public bool _FLAG_SHOP(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int aFlagNo = ScriptFunc.GetStackInt(stack++);
		int aFlagSet = ScriptFunc.GetStackInt(stack++);
		int setDirect = 0;
		if (argc >= 3)
		{
			setDirect = ScriptFunc.GetStackInt(stack++);
		}
		if (setDirect != 0)
		{
			CFlagShop.SetFlagSet(aFlagNo, aFlagSet);
		}
		else
		{
			int aSize;
			BytePtr ptr;
			// The bool cast on the returned buffer is the load success test, and a failed load
			// throws instead of parsing.
			if (!(bool)(ptr = (BytePtr)GetLoadBGBuff("event/fs.cfg", out aSize)))
			{
				throw new ScriptAssertException("_FLAG_SHOP: GetLoadBGBuff() fail");
			}
			CFlagShop.LoadFlagShop(ptr, aSize, aFlagNo, aFlagSet);
		}
		return true;
	}
	
	/// <summary>
	/// A number below 4 selects a main party character head. Any other number is offset by 64 into
	/// the event character head table, so 66 reads mEvCharaTurnHead[2].
	/// </summary>
	public bool _EVCHR_NOTICE_MODE(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int charaNo = ScriptFunc.GetStackInt(stack++);
		CTurnHead turnHead;
		if (charaNo < 4)
		{
			turnHead = dq_mainchara.GetMainCharaHead(charaNo);
		}
		else
		{
			int evCharaIndex = charaNo - 64;
			turnHead = this.mData.mEvCharaTurnHead[evCharaIndex];
		}
		// An empty head slot is not an error. The handler returns true and the notice mode is left
		// unchanged.
		if (turnHead == null)
		{
			return true;
		}
		// The stack is passed by reference, so SetNoticeMode reads the remaining script arguments
		// that follow the character number.
		App.mainEvent.SetNoticeMode(ref stack, argc, turnHead);
		return true;
	}

	
	public bool _GET_PTT_MES_CODE(ScriptStack stack, int argc, ref int retry, object obj)
	{
		// argc counts the output slot. Four inputs (vid, ch, time, count) plus one result slot
		// gives 5.
		if (argc != 5)
		{
			throw new ScriptAssertException("_GET_PTT_MES_CODE: Invalid arg num[" + argc + "]");
		}
		int vid = ScriptFunc.GetStackInt(stack++);
		int ch = ScriptFunc.GetStackInt(stack++);
		int time = ScriptFunc.GetStackInt(stack++);
		int count = ScriptFunc.GetStackInt(stack++);
		CPartyTalkMesManager partyTalkMesMan = ScriptFunc.GetPartyTalkMesMan();
		if (partyTalkMesMan == null)
		{
			throw new ScriptAssertException("_GET_PTT_MES_CODE: CPartyTalkMesManager() fail");
		}
		int messageCode = partyTalkMesMan.GetMessageCode(vid, ch, time, count);
		// The message code goes into the fifth slot, right after count.
		ScriptFunc.SetStack(stack++, messageCode);
		return true;
	}

	
	/// <summary>
	/// Mode 0 reads a third argument and stores it as the talk count for cid. Mode 1 writes the
	/// current count for cid into the third slot.
	/// </summary>
	public bool _PTT_TALK_COUNT(ScriptStack stack, int argc, ref int retry, object obj)
	{
		CPartyTalkMesManager partyTalkMesMan = ScriptFunc.GetPartyTalkMesMan();
		if (partyTalkMesMan == null)
		{
			throw new ScriptAssertException("_PTT_TALK_COUNT: CPartyTalkMesManager() fail");
		}
		int mode = ScriptFunc.GetStackInt(stack++);
		int cid = ScriptFunc.GetStackInt(stack++);
		switch (mode)
		{
			case 0:
			{
				int talkCount = ScriptFunc.GetStackInt(stack++);
				partyTalkMesMan.SetTalkCount(cid, talkCount);
				break;
			}
			case 1:
			{
				int talkCount = partyTalkMesMan.GetTalkCount(cid);
				ScriptFunc.SetStack(stack++, talkCount);
				break;
			}
			default:
				throw new ScriptAssertException("_PTT_TALK_COUNT: wrong mode=" + mode);
		}
		return true;
	}

	
	public bool _PTT_ACTIVE_FNAME(ScriptStack stack, int argc, ref int retry, object obj)
	{
		string fname = string.Empty; 
		fname = ScriptFunc.GetStackString(stack++);
		// The name string is passed on to ScriptFunc.PTT_ACTIVE_FNAME unchanged.
		ScriptFunc.PTT_ACTIVE_FNAME(fname);
		return true;
	}

	
	public bool _PLAY_BGM_VFWAIT(ScriptStack stack, int argc, ref int retry, object obj)
	{
		// Argument order is volume, sound group, sound id, loop flag, and it matches
		// PlayBGMVfWait's parameter order.
		float aVolume = ScriptFunc.GetStackFloat(stack++);
		int aSndGroup = ScriptFunc.GetStackInt(stack++);
		int aSndId = ScriptFunc.GetStackInt(stack++);
		int aLoopFlag = ScriptFunc.GetStackInt(stack++);

		((dqCScene)this.mData.mEventScene).PlayBGMVfWait(aVolume, aSndGroup, aSndId, aLoopFlag);

		return true;
	}

	
	public bool _CANCEL_PLAY_BGM_WAIT(ScriptStack stack, int argc, ref int retry, object obj)
	{
		// The single argument is read before the scene's pending BGM wait is cancelled.
		int retFadeOut = ScriptFunc.GetStackInt(stack++);

		((dqCScene)this.mData.mEventScene).CancelPlayBGMWait();

		return true;
	}

	
	/// <summary>
	/// Mode 0 sets an interrupt and mode 1 writes the current interrupt code into the second slot.
	/// How many more arguments mode 0 reads depends on the interrupt mode.
	/// </summary>
	public bool _PTT_INTERRUPT_CODE(ScriptStack stack, int argc, ref int retry, object obj)
	{
		CPartyTalkMesManager partyTalkMesMan = ScriptFunc.GetPartyTalkMesMan();
		if (partyTalkMesMan == null)
		{
			throw new ScriptAssertException("_PTT_INTERRUPT_CODE: CPartyTalkMesManager() fail");
		}
		int mode = ScriptFunc.GetStackInt(stack++);
		switch (mode)
		{
			case 0:
			{
				int interCode = ScriptFunc.GetStackInt(stack++);
				int interMode = ScriptFunc.GetStackInt(stack++);
				switch ((CPartyTalkMesManager.INTER_MODE)interMode)
				{
					// With INTER_MODE_NONE the code is forced to -1, whatever interCode the script
					// passed.
					case CPartyTalkMesManager.INTER_MODE.INTER_MODE_NONE:
						ScriptFunc.PTT_INTERRUPT_CODE(-1, interMode, 0f, 0f, 0f, 0f);
						break;
					case CPartyTalkMesManager.INTER_MODE.INTER_MODE_FLOOR:
						ScriptFunc.PTT_INTERRUPT_CODE(interCode, interMode, 0f, 0f, 0f, 0f);
						break;
					// Only INTER_MODE_STEPS reads four more floats: a position x, y, z followed by
					// a distance. An interMode outside the three listed cases does nothing.
					case CPartyTalkMesManager.INTER_MODE.INTER_MODE_STEPS:
					{
						Vector3 pos;
						pos.x = ScriptFunc.GetStackFloat(stack++);
						pos.y = ScriptFunc.GetStackFloat(stack++);
						pos.z = ScriptFunc.GetStackFloat(stack++);
						float aDist = ScriptFunc.GetStackFloat(stack++);
						ScriptFunc.PTT_INTERRUPT_CODE(interCode, interMode, pos.x, pos.y, pos.z, aDist);
						break;
					}
				}
				break;
			}
			case 1:
			{
				int interCode = partyTalkMesMan.GetInterCode();
				ScriptFunc.SetStack(stack++, interCode);
				break;
			}
			default:
				throw new ScriptAssertException("_PTT_INTERRUPT_CODE: wrong mode=" + mode);
		}
		return true;
	}

	
	/// <summary>
	/// Mode 0 stores a non-zero second argument as true. Mode 1 writes the flag back as 1 or 0.
	/// </summary>
	public bool _PTT_OUTLINE_FLAG(ScriptStack stack, int argc, ref int retry, object obj)
	{
		CPartyTalkMesManager partyTalkMesMan = ScriptFunc.GetPartyTalkMesMan();
		if (partyTalkMesMan == null)
		{
			throw new ScriptAssertException("_PTT_OUTLINE_FLAG: CPartyTalkMesManager() fail");
		}
		int mode = ScriptFunc.GetStackInt(stack++);
		switch (mode)
		{
			case 0:
			{
				int flagValue = ScriptFunc.GetStackInt(stack++);
				partyTalkMesMan.SetOutlineFlag(flagValue != 0);
				break;
			}
			case 1:
			{
				bool outlineFlag = partyTalkMesMan.GetOutlineFlag();
				int flagValue = (!outlineFlag) ? 0 : 1;
				ScriptFunc.SetStack(stack++, flagValue);
				break;
			}
			default:
				throw new ScriptAssertException("_PTT_OUTLINE_FLAG: wrong mode=" + mode);
		}
		return true;
	}

	
	public bool _PTT_NOW_TALK_CHRID(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int mode = ScriptFunc.GetStackInt(stack++);
		switch (mode)
		{
			case 0:
			{
				// Only mode 0 changes anything, storing the given character id through
				// ScriptFunc.SetNowPartyTalkID.
				int chrId = ScriptFunc.GetStackInt(stack++);
				ScriptFunc.SetNowPartyTalkID(chrId);
				break;
			}
			case 1:
			{
				break;
			}
			default:
				throw new ScriptAssertException("_PTT_NOW_TALK_CHRID: wrong mode=" + mode);
		}
		return true;
	}

	
	public bool _SOUND_PORT_VOL(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int aSndPort = ScriptFunc.GetStackInt(stack++);
		float aVolume = ScriptFunc.GetStackFloat(stack++);
		// The fade time defaults to 0 when the script passes only port and volume.
		float aFadeTime = 0f;

		if (argc >= 3)
		{
			aFadeTime = ScriptFunc.GetStackFloat(stack++);
		}
		// A negative volume resets the port's event sound control instead of fading. Otherwise the
		// fade time is divided by 59.94, so 119.88 becomes 2.
		if (aVolume >= 0f)
		{
			((dqCScene)(object)this.mData.mEventScene).SetEventCtrlSndFade((SND_PORT)aSndPort, aVolume, aFadeTime / 59.94f);

		}
		else
		{
			((dqCScene)(object)this.mData.mEventScene).ResetEventCtrlSnd((SND_PORT)aSndPort);

		}
		return true;
	}

	
	public bool _CREATE_BOUND_BOX(ScriptStack stack, int argc, ref int retry, object obj)
	{
		CMap mainMap;
		// Throws when there is no main map.
		if ((mainMap = mData.mEventScene.GetMainMap()) == null)
		{
			throw new ScriptAssertException("_CREATE_BOUND_BOX: Empty main map");
		}
		CMapParts parts = null;
		// The argument's type is checked before it is read. An int selects a place part by number
		// and a string selects it by name.
		SCRIPT_DATA_TYPE stackType = stack.GetStackType();
		switch (stackType)
		{
			case SCRIPT_DATA_TYPE.TYPE_INT:
			{
				int partsNo = ScriptFunc.GetStackInt(stack++);
				parts = mainMap.GetPlaceParts(partsNo);
				if (parts == null)
				{
					throw new ScriptAssertException("_CREATE_BOUND_BOX: GetPlaceParts() fail");
				}
				break;
			}
			case SCRIPT_DATA_TYPE.TYPE_STR:
			{
				string aName = ScriptFunc.GetStackString(stack++);
				// An empty name is allowed and creates nothing. A non-empty name that matches no
				// part throws.
				if (aName != string.Empty)
				{
					parts = mainMap.GetPlaceParts(aName);
					if (parts == null)
					{
						throw new ScriptAssertException("_CREATE_BOUND_BOX: GetPlaceParts() fail");
					}
				}
				break;
			}
		}
		// parts stays null for an empty name or any other argument type. In those cases no
		// bounding box is made and the argument is not consumed.
		if (parts != null)
		{
			parts.CreateBoundBox();
		}
		return true;
	}

	
	public bool _TV_WIDE_MODE(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int mode = ScriptFunc.GetStackInt(stack++);

		// Mode 0 reads a second argument. Mode 1 always writes 0 into the second slot. Any other
		// mode does nothing.
		switch (mode)
		{
			case 0:
			{
				int wideMode = ScriptFunc.GetStackInt(stack++);
				break;
			}
			case 1:
			{
				ScriptFunc.SetStack(stack++, 0);
				break;
			}
		}
		return true;
	}

	
	public bool _SET_BGM_SOUND_ID(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int aSndGroup = ScriptFunc.GetStackInt(stack++);
		int aSndId = ScriptFunc.GetStackInt(stack++);

		((dqCScene)(object)this.mData.mEventScene).SetBgmSndIDTrue((SND_ID)aSndGroup, aSndId);

		return true;
	}

	
	public bool _SAVE_BGM(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int mode = ScriptFunc.GetStackInt(stack++);

		// Mode 0 stores a BGM number in save data and mode 1 reads it back into the second slot.
		// Any other mode does nothing.
		switch (mode)
		{
			case 0:
			{
				int aBgmNo = ScriptFunc.GetStackInt(stack++);
				savedata.SetSaveDataBgmNo(aBgmNo);
				break;
			}
			case 1:
			{
				int saveDataBgmNo = savedata.GetSaveDataBgmNo();
				ScriptFunc.SetStack(stack++, saveDataBgmNo);
				break;
			}
		}


		return true;
	}

	
	public bool _SET_EVENT_BGM_MODE(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int mode = ScriptFunc.GetStackInt(stack++);

		// Mode 0 cancels event BGM mode. Any non-zero mode enables it, with a tempo taken from the
		// second argument only when argc is exactly 2 and 1 otherwise.
		if (mode == 0)
		{
			((dqCScene)(object)this.mData.mEventScene).CancelEventBgmMode();

		}
		else
		{
			if (argc == 2)
			{
				float aFlTempo = ScriptFunc.GetStackFloat(stack++);
				((dqCScene)(object)this.mData.mEventScene).SetEventBgmMode(true, aFlTempo);

			}
			else
			{
				((dqCScene)(object)this.mData.mEventScene).SetEventBgmMode(true, 1f);

			}
		}
		return true;
	}

	
	public bool _CHECK_SWORD_TYPE(ScriptStack stack, int argc, ref int retry, object obj)
	{
		CUserData userData = dq_main.SaveData.UserData;
		if (userData == null)
		{
			throw new ScriptAssertException("_CHECK_SWORD_TYPE: dq_main.SaveData.UserData fail");
		}
		int cid = ScriptFunc.GetStackInt(stack++);
		// The sword type check result for cid goes into the slot after cid.
		ScriptFunc.SetStack(stack++, userData.CheckSwordType(cid));
		return true;
	}

	
	/// <summary>
	/// argc 1 means no mode argument, so the only slot gets the area number. With argc 2, mode 0
	/// also returns the area number and mode 1 returns the encounter tile number.
	/// </summary>
	public bool _GET_AREA_NO(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int mode = 0;
		if (argc == 2)
		{
			mode = ScriptFunc.GetStackInt(stack++);
		}
		int encountTileNo = dq_ctrl.main_ctrl_info.GetEncountTileNo();
		if (argc == 2 && mode == 1)
		{
			ScriptFunc.SetStack(stack++, encountTileNo);
		}
		else
		{
			// Accepted shapes are argc 1, or argc 2 with mode 0. Mode 1 was already handled above,
			// so argc 2 with mode 5, or argc 3, throws here.
			if (argc != 1 && (argc != 2 || mode != 0))
			{
				throw new ScriptAssertException("_GET_AREA_NO: wrong mode=" + mode + " : argc=" + argc);
			}
			int areaNo = 0;
			int areaCode = dq_ctrl.main_ctrl_info.GetAreaCode();

			// Area codes are collapsed to numbers 0 to 15. Codes 6 and 7 both give 4, codes 2 and
			// 5 give 5, and codes 17 and 27 give 13.
			switch (areaCode)
			{
				case 0:
					areaNo = 0;
					break;
				case 1:
					areaNo = 1;
					break;
				case 3:
					areaNo = 2;
					break;
				case 4:
					areaNo = 3;
					break;
				case 6:
				case 7:
					areaNo = 4;
					break;
				case 2:
				case 5:
					areaNo = 5;
					break;
				case 9:
					areaNo = 6;
					break;
				case 10:
					areaNo = 7;
					break;
				case 15:
					areaNo = 8;
					break;
				case 11:
					areaNo = 9;
					break;
				case 16:
					areaNo = 10;
					break;
				case 13:
					areaNo = 11;
					break;
				case 14:
					areaNo = 12;
					break;
				case 17:
				case 27:
					areaNo = 13;
					break;
				case 8:
					areaNo = 14;
					break;
				case 18:
					areaNo = 15;
					break;
				// Unlisted codes such as 12 or 19 give 0, the same result as code 0.
				default:
					areaNo = 0;
					break;
			}
			ScriptFunc.SetStack(stack++, areaNo);
		}
		return true;
	}

	
	public bool _SET_MES_STR_MONS_TEAM(ScriptStack stack, int argc, ref int retry, object obj)
	{
		// Argument order is message window number, string slot, then team id. The team id is read
		// only after the window and save data checks pass.
		int mesWinNo = ScriptFunc.GetStackInt(stack++);
		int strSlot = ScriptFunc.GetStackInt(stack++);
		CMessage mes = GetMes(mesWinNo);
		if (mes == null)
		{
			throw new ScriptAssertException("_SET_MES_STR_MONS_TEAM: GetMes() fail mes_win_no=" + mesWinNo);
		}
		if (dq_main.SaveData == null)
		{
			throw new ScriptAssertException("_SET_MES_STR_MONS_TEAM: dq_main.SaveData fail");
		}
		CMonsterTeamData monsterTeam = dq_main.SaveData.MonsterTeam;
		if (monsterTeam == null)
		{
			throw new ScriptAssertException("_SET_MES_STR_MONS_TEAM: MonsterTeam fail");
		}
		int teamId = ScriptFunc.GetStackInt(stack++);
		string teamName = monsterTeam.GetTeamName(teamId);
		// The script's slot is one-based, so slot 1 writes string index 0 of the message.
		mes.SetStr(strSlot - 1, teamName);
		return true;
	}

	
	public bool _SET_MONS_TEAM_NAME(ScriptStack stack, int argc, ref int retry, object obj)
	{
		if (dq_main.SaveData == null)
		{
			throw new ScriptAssertException("_SET_MONS_TEAM_NAME: dq_main.SaveData fail");
		}
		CMonsterTeamData monsterTeam = dq_main.SaveData.MonsterTeam;
		if (monsterTeam == null)
		{
			throw new ScriptAssertException("_SET_MONS_TEAM_NAME: MonsterTeam fail");
		}
		// Mode 0 looks the name up as a system string by id, and mode 1 takes a literal string
		// argument. Any other mode leaves the name empty and so throws below.
		int mode = ScriptFunc.GetStackInt(stack++);
		int teamId = ScriptFunc.GetStackInt(stack++);
		string name;
		if (mode != 0)
		{
			if (mode != 1)
			{
				name = string.Empty;
			}
			else
			{
				name = ScriptFunc.GetStackString(stack++);
			}
		}
		else
		{
			int anNameID = ScriptFunc.GetStackInt(stack++);
			name = mloop.GetSystemString(anNameID);
		}
		// An empty name is rejected, so an empty literal or a system string that resolves to empty
		// also throws.
		if (name == string.Empty)
		{
			throw new ScriptAssertException("_SET_MONS_TEAM_NAME: no name");
		}
		monsterTeam.SetTeamName(teamId, name);
		return true;
	}
	
	public bool _CANCEL_SNDCTRL_RESET(ScriptStack stack, int argc, ref int retry, object obj)
	{
		((dqCScene)(object)this.mData.mEventScene).EventCtrlSndResetCancel();

		return true;
	}

	
	public bool _LOAD_WEAPON(ScriptStack stack, int argc, ref int retry, object obj)
	{
		// Argument order is stack index, weapon id, character id, config name, then two character
		// numbers. The first number receives the .chr entry and the second the s.chr entry.
		int[] charaNo = new int[2];

		int stackId = ScriptFunc.GetStackInt(stack++);
		int wid = ScriptFunc.GetStackInt(stack++);
		int cid = ScriptFunc.GetStackInt(stack++);
		string cfgName = ScriptFunc.GetStackString(stack++);
		charaNo[0] = ScriptFunc.GetStackInt(stack++);
		charaNo[1] = ScriptFunc.GetStackInt(stack++);
		string filepath = string.Empty;
		// Called with true, this gives the pack file to load. The call with false further down
		// gives the entry names inside that pack.
		dq_mainchara.GetWeaponFileName(ref filepath, cid, wid, true);
		filepath += ".chr";
		// Returns true before loading while ReadyFileRead reports false. ReadyFileRead receives
		// retry by reference.
		if (!ReadyFileRead(filepath, ref retry))
		{
			return true;
		}
		FileBytePtr loadBGBuff;
		if ((loadBGBuff = GetLoadBGBuff(filepath)) == null)
		{
			throw new ScriptAssertException("_LOAD_WEAPON: Read data error filename=" + filepath);
		}
		dq_mainchara.GetWeaponFileName(ref filepath, cid, wid, false);
		string chrName = filepath + ".chr";
		string chrNameS = filepath + "s.chr";
		FileBytePtr[] chrFile = new FileBytePtr[2];
		// Two entries are taken from the same pack, name.chr and names.chr. Each then gets a file
		// path built from the pack's path with the entry name swapped in.
		chrFile[0] = file.GetPackFile(loadBGBuff, chrName);
		chrFile[1] = file.GetPackFile(loadBGBuff, chrNameS);
		chrFile[0].filepath = file.ReplaceFilename(loadBGBuff.filepath, chrName);
		chrFile[1].filepath = file.ReplaceFilename(loadBGBuff.filepath, chrNameS);

		// The script's stack index is mapped through the event info's stack_id table to the
		// scene's load stack.
		mgCStack loadStack = mData.mEventScene.GetStack(mData.mEvInfo.stack_id[stackId]);

		// Both character numbers must lie in 0 to 127. This check runs only after the pack file
		// has been read.
		if (charaNo[0] < 0 || 128 <= charaNo[0])
		{
			throw new ScriptAssertException("_LOAD_WEAPON: chara_no[0]=" + charaNo[0]);
		}
		if (charaNo[1] < 0 || 128 <= charaNo[1])
		{
			throw new ScriptAssertException("_LOAD_WEAPON: chara_no[1]=" + charaNo[1]);
		}
		// The block is derived from the first character number only. For 70 it is 132 + 70 - 96 =
		// 106, and that block is deleted before the new characters load.
		int textureBlock = 132 + charaNo[0] - 96;

		mgCTextureManager textureManager = mglib.mgGetTextureManager();
		textureManager.DeleteBlock(textureBlock);

		string aTextureNameCat = "_ev" + charaNo[0];
		// For first numbers 64 and above, the texture name suffix "_ev" plus the number stays set
		// across both LoadChara calls and is then cleared with null.
		if (64 <= charaNo[0])
		{
			textureManager.TextureNameCat(aTextureNameCat);
		}
		((dqCScene)(object)mData.mEventScene).LoadChara(charaNo[0], chrFile[0], cfgName, loadStack, true);
		((dqCScene)(object)mData.mEventScene).LoadChara(charaNo[1], chrFile[1], cfgName, loadStack, true);
		if (64 <= charaNo[0])
		{
			textureManager.TextureNameCat(null);
		}

		return true;
	}

	
	public bool _FIELD_AUTO_ONOFF_SWITCH(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int onOff = ScriptFunc.GetStackInt(stack++);

		// A non-zero argument turns the field map's automatic on/off switch on.
		dq_fieldmap.FieldMapAutoOnOffSwitch(onOff != 0);

		return true;
	}

	
	/// <summary>
	/// Modes 0 to 4 act on the scene's blur info object, and modes 10 to 12 act on the scene
	/// itself. Any other mode does nothing.
	/// </summary>
	public bool _CHARA_BLUR_INFO(ScriptStack stack, int argc, ref int retry, object obj)
	{
		dqCScene scMainScene = (dqCScene)mData.mEventScene;
		
		CChrBlurInfo charaBlurInfo = scMainScene.GetCharaBlurInfo();
		int mode = ScriptFunc.GetStackInt(stack++);

		switch (mode)
		{
			case 0:
			{
				charaBlurInfo.Initialize();
				break;
			}
			case 1:
			{
				int value = ScriptFunc.GetStackInt(stack++);
				if (value != 0)
				{
					charaBlurInfo.Enable();
				}
				else
				{
					charaBlurInfo.Disable();
				}
				break;
			}
			case 2:
			{
				// The color is read in r, g, b, a order from four float arguments.
				Color stackColor;
				stackColor.r = ScriptFunc.GetStackFloat(stack++);
				stackColor.g = ScriptFunc.GetStackFloat(stack++);
				stackColor.b = ScriptFunc.GetStackFloat(stack++);
				stackColor.a = ScriptFunc.GetStackFloat(stack++);
				charaBlurInfo.SetColor(stackColor);
				break;
			}
			case 3:
			{
				int value = ScriptFunc.GetStackInt(stack++);
				charaBlurInfo.SetAlphaBlend(value);
				break;
			}
			case 4:
			{
				int value = ScriptFunc.GetStackInt(stack++);
				charaBlurInfo.TexMapOff(value != 0);
				break;
			}
			case 10:
			{
				scMainScene.ResetCharaBlurAll();
				break;
			}
			case 11:
			{
				float aRatio = ScriptFunc.GetStackFloat(stack++);
				scMainScene.SetCharaBlurRatio(aRatio);
				break;
			}
			case 12:
			{
				scMainScene.ResetCharaBlur();
				break;
			}
		}
		return true;
	}

	
	public bool _SET_CHARA_BLUR(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int charaId = ScriptFunc.GetStackInt(stack++);
		int on = ScriptFunc.GetStackInt(stack++);
		float ratio = ScriptFunc.GetStackFloat(stack++);

		((dqCScene)(object)this.mData.mEventScene).SetCharaBlur(charaId, on != 0, ratio, false);

		return true;
	}

	
	public bool _GET_SOUND_TEST(ScriptStack stack, int argc, ref int retry, object obj)
	{
		// Writes 1 into the only slot when the debug flag EV_SND_TEST is set, and 0 otherwise.
		int aRet = ((mloop.DebugInfo.CheckAlwaysFlag(eDBG_VIEW_AL.EV_SND_TEST)) ? 1 : 0);

		ScriptFunc.SetStack(stack++, aRet);
		return true;
	}

	
	public bool _SET_NORTH(ScriptStack stack, int argc, ref int retry, object obj)
	{
		CMap lightingMap = ((dqCScene)this.mData.mEventScene).GetLightingMap();
		
		// The float argument is written into the lighting map's info as north.
		lightingMap.GetMapInfo().north = ScriptFunc.GetStackFloat(stack++);

		return true;
	}

	
	public bool _SAVE_BGM_MCLOAD(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int mcLoad = 0;
		int mode = ScriptFunc.GetStackInt(stack++);

		// Mode 0 stores a non-zero value as true in save data. Mode 1 reads the flag back as 1 or
		// 0.
		switch (mode)
		{
			case 0:
			{
				mcLoad = ScriptFunc.GetStackInt(stack++);
				savedata.SetSaveDataBgmMcLoad(mcLoad != 0);
				break;
			}
			case 1:
			{
				mcLoad = ((!savedata.GetSaveDataBgmMcLoad()) ? 0 : 1);
				ScriptFunc.SetStack(stack++, mcLoad);
				break;
			}
		}
		return true;
	}

	
	public bool _DRAW_MONEY_FLAG(ScriptStack stack, int argc, ref int retry, object obj)
	{
		CDQMes moneyMes = dq_mes.GetMoneyMes();
		// Both mode and on are read before the switch, so every mode consumes two arguments.
		int mode = ScriptFunc.GetStackInt(stack++);
		int on = ScriptFunc.GetStackInt(stack++);
		switch (mode)
		{
			case 0:
			{
				// When drawing is switched on and a money message exists, its scissor Y is reset
				// before MoneyDrawSet.
				if (on != 0 && moneyMes != null)
				{
					moneyMes.ResetScissorY();
				}
				dq_mes.MoneyDrawSet(on != 0);
				break;
			}
			case 1:
			{
				dq_mes.MoneyDrawActive(on != 0);
				break;
			}
		}
		return true;
	}

	
	public bool _GET_MENU_END_VOL(ScriptStack stack, int argc, ref int retry, object obj)
	{
		// argc is the number of output slots. argc 3 writes endvol[0], endvol[1] and endvol[2]
		// into consecutive slots.
		for (int i = 0; i < argc; i++)
		{
			ScriptFunc.SetStack(stack++, dq_menu.GetCmdArgInfo().endvol[i]);
		}
		return true;
	}

	
	public bool _CREATE_EFFECT_SPT(ScriptStack stack, int argc, ref int retry, object obj)
	{
		string fpath = ScriptFunc.GetStackString(stack++);
		Vector3 pos;
		pos.x = ScriptFunc.GetStackFloat(stack++);
		pos.y = ScriptFunc.GetStackFloat(stack++);
		pos.z = ScriptFunc.GetStackFloat(stack++);

		CEffectScriptMan dqFootEffect = dq_main.GetDqFootEffect();
		// The effect is created first, and its position is then set through SetScriptVect1 from
		// the three floats read after the path.
		dqFootEffect.CreateEffSpt(fpath, -1, false, 0);
		dqFootEffect.SetScriptVect1(pos, -1, -1);
		
		return true;
	}

	
	public bool _RESET_TARU_HOLD(ScriptStack stack, int argc, ref int retry, object obj)
	{
		// Calls dq_ctrl.ResetTaruHold and takes no arguments.
		dq_ctrl.ResetTaruHold();

		return true;
	}

	
	public bool _LEAVE_PARTY_CHARA(ScriptStack stack, int argc, ref int retry, object obj)
	{
		CUserData userData = dq_main.SaveData.UserData;
		if (userData == null)
		{
			throw new ScriptAssertException("_LEAVE_PARTY_CHARA: UserDataManager fail");
		}
		int unitId = ScriptFunc.GetStackInt(stack++);

		// The party line is checked after the unit is removed from the party.
		userData.LeavePartyChara(unitId);
		userData.CheckPartyLine();
		return true;
	}

	
	public bool _TARU_INIT(ScriptStack stack, int argc, ref int retry, object obj)
	{
		// Calls JoroOff on the active taru, reinitialises the throw object manager and clears foot
		// effects from level 1.
		CTaru taru = dq_ctrl.pGetActiveTaru();
		taru.JoroOff();
		dq_main.DqTrowObjMan.Initialize();
		dq_main.GetDqFootEffect().ClearEffectFromLevel(1);
		return true;
	}

	
	public bool _CASINO_COIN(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int coin = 0;

		if (dq_main.SaveData == null)
		{
			throw new ScriptAssertException("_CASINO_COIN: GetSaveData() fail");
		}

		// Mode 0 overwrites the casino coin count with the second argument. Mode 1 writes the
		// current count into the second slot.
		int mode = ScriptFunc.GetStackInt(stack++);
		switch (mode)
		{
			case 0:
			{
				coin = ScriptFunc.GetStackInt(stack++);
				dq_main.SaveData.CasinoData.Coin = coin;
				break;
			}
			case 1:
			{
				coin = dq_main.SaveData.CasinoData.Coin;
				ScriptFunc.SetStack(stack++, coin);
				break;
			}
		}
		return true;
	}

	
	public bool _SET_RIDE_MODE(ScriptStack stack, int argc, ref int retry, object obj)
	{
		dqCScene scMainScene = (dqCScene)mData.mEventScene;

		int mode = ScriptFunc.GetStackInt(stack++);
		// Mode 1 initialises the ride object. Any other mode turns ride mode off on the scene and
		// then deletes the ride object.
		if (mode == 1)
		{
			dq_main.scRideObjInit();
		}
		else
		{
			ride_obj.SetRideMode(scMainScene, false);
			ride_obj.DeleteRideObj(scMainScene);
		}
		return true;
	}

	
	public bool _EXIT_PUSH_CTRL(ScriptStack stack, int argc, ref int retry, object obj)
	{
		dq_ctrl_ext.ExitPushCtrl();
		// After push control ends, the field GUI hidden under the PadTouchOnHold pattern is
		// restored.
		FieldGUIManager.Get().RestoreRequest(FieldGUIManager.HideRequestPatturn.PadTouchOnHold);
		return true;
	}

	
	public bool _T03_ZOU_POS(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int mode = ScriptFunc.GetStackInt(stack++);
		int zouNo = ScriptFunc.GetStackInt(stack++);
		// The index is range-checked against T03_ZOU_NUM before the mode is examined.
		if (zouNo < 0 || ScriptExtFunctionCode.T03_ZOU_NUM <= zouNo)
		{
			throw new ScriptAssertException("_T03_ZOU_POS: zou_no= " + zouNo);
		}

		// T03ZouPos is static, so stored positions are shared and stay set across script runs.
		// Mode 0 stores three floats and mode 1 returns them in x, y, z order.
		switch (mode)
		{
			case 0:
				ScriptExtFunctionCode.T03ZouPos[zouNo, 0] = ScriptFunc.GetStackFloat(stack++);
				ScriptExtFunctionCode.T03ZouPos[zouNo, 1] = ScriptFunc.GetStackFloat(stack++);
				ScriptExtFunctionCode.T03ZouPos[zouNo, 2] = ScriptFunc.GetStackFloat(stack++);
				return true;
			case 1:
				ScriptFunc.SetStack(stack++, ScriptExtFunctionCode.T03ZouPos[zouNo, 0]);
				ScriptFunc.SetStack(stack++, ScriptExtFunctionCode.T03ZouPos[zouNo, 1]);
				ScriptFunc.SetStack(stack++, ScriptExtFunctionCode.T03ZouPos[zouNo, 2]);
				return true;
		}
		throw new ScriptAssertException("_T03_ZOU_POS: mode= " + mode);
	}

	
	public bool _GET_HP(ScriptStack stack, int argc, ref int retry, object obj)
	{
		CUserData userData = dq_main.SaveData.UserData;
		if (userData == null)
		{
			throw new ScriptAssertException("_GET_HP: UserDataManager fail");
		}

		int mode = ScriptFunc.GetStackInt(stack++);
		int cid = ScriptFunc.GetStackInt(stack++);

		// Modes 0 and 1 are cast straight to GETUSER_PARAM for GetHp. Mode 2 returns the HP rate
		// check instead.
		if (mode == 0 || mode == 1)
		{
			ScriptFunc.SetStack(stack++, userData.GetHp(cid, (GETUSER_PARAM)mode));
			return true;
		}
		if (mode == 2)
		{
			ScriptFunc.SetStack(stack++, userData.CheckHpRate(cid));
			return true;
		}
		throw new ScriptAssertException("_GET_HP: mode= " + mode);
	}

	
	public bool _GET_VILL_PROG_NO(ScriptStack stack, int argc, ref int retry, object obj)
	{
		// argc 2 means one input, the unique id, and one output slot for the villager program
		// number.
		if (argc != 2)
		{
			throw new ScriptAssertException("_GET_VILL_PROG_NO: argc error");
		}
		int uniqueId = ScriptFunc.GetStackInt(stack++);

		int villagerProgNo = npcload.GetVillagerProgNo(uniqueId);
		ScriptFunc.SetStack(stack++, villagerProgNo);
		return true;
	}

	
	public bool _VOL_FADE(ScriptStack stack, int argc, ref int retry, object obj)
	{
		// All six values are read whatever the mode. Mode 0 fades in, mode 1 fades out, and other
		// modes do nothing.
		int mode = ScriptFunc.GetStackInt(stack++);
		int ctrlId = ScriptFunc.GetStackInt(stack++);
		float time = ScriptFunc.GetStackFloat(stack++);
		float wait = ScriptFunc.GetStackFloat(stack++);
		float stackFloat3 = ScriptFunc.GetStackFloat(stack++);
		float stackFloat4 = ScriptFunc.GetStackFloat(stack++);

		switch (mode)
		{
			case 0:
				((dqCScene)(object)this.mData.mEventScene).SndCtrlFadeIn(ctrlId, time, wait, stackFloat3, stackFloat4);

				break;
			case 1:
				((dqCScene)(object)this.mData.mEventScene).SndCtrlFadeOut(ctrlId, time, wait, stackFloat3, stackFloat4);

				break;
		}
		return true;
	}

	
	public bool _SAVE_DATA_CTRL(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int preset = ScriptFunc.GetStackInt(stack++);

		// The integer argument is cast to SVCTRL_PRESET and applied to the current save data.
		savedata.SaveDataCtrl(dq_main.SaveData, (SVCTRL_PRESET)preset);

		return true;
	}

	
	public bool _TORODE_CTRL(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int mode = ScriptFunc.GetStackInt(stack++);

		switch (mode)
		{
			case 0:
				// While TorodeCtrlBegin reports false, retry is set to 1 and the handler returns.
				// Every other path clears retry to 0 at the end.
				if (!dq_ctrl_ext.TorodeCtrlBegin((dqCScene)mData.mEventScene))
				{
					retry = 1;
					return true;
				}
				break;
			case 1:
			{
				dq_ctrl_ext.TorodeCtrlEnd((dqCScene)mData.mEventScene);
				break;
			}
			case 2:
			{
				// Mode 2 writes the IsTorodeCtrl result into the second slot.
				ScriptFunc.SetStack(stack++, dq_ctrl_ext.IsTorodeCtrl((dqCScene)mData.mEventScene));
				break;
			}
		}
		retry = 0;
		return true;
	}

	
	public bool _GET_BATTLE_RESULT(ScriptStack stack, int argc, ref int retry, object obj)
	{
		// The battle result is written as its integer value.
		ScriptFunc.SetStack(stack++, (int)btl_ext_func.GetBattleResult());

		return true;
	}

	
	/// <summary>
	/// Argument order is level, monster id, texture name suffix, character number. The monster's
	/// .chr file name comes from its battle data entry under chara/.
	/// </summary>
	public bool _LOAD_MONSTER(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int level = ScriptFunc.GetStackInt(stack++);
		int monsterId = ScriptFunc.GetStackInt(stack++);
		string aTextureNameCat = ScriptFunc.GetStackString(stack++);
		int charaNo = ScriptFunc.GetStackInt(stack++);

		MONSTER_DATA monsterData = dq_battle_data.btlMonsterID.GetData(monsterId);
		if (monsterData == null)
		{
			throw new ScriptAssertException("_LOAD_MONSTER: MONSTER_DATA is null");
		}
		string filepath = "chara/" + monsterData.szCHRFileName;
		// Returns true before loading while ReadyFileRead reports false, in the same way as
		// _LOAD_WEAPON.
		if (!ReadyFileRead(filepath, ref retry))
		{
			return true;
		}
		FileBytePtr bg;
		if (((bg = GetLoadBGBuff(filepath)) == null))
		{
			throw new ScriptAssertException(string.Concat(new object[]
			{
				"_LOAD_MONSTER: Read data error fpath=",
				filepath,
				": unique=",
				monsterId
			}));
		}
		// Loading and placement are done by _LOAD_CHARA_sub, and its false result is turned into
		// an exception.
		if (!_LOAD_CHARA_sub(level, aTextureNameCat, charaNo, bg))
		{
			throw new ScriptAssertException("_LOAD_MONSTER: _LOAD_CHARA_sub() fail");
		}
		return true;
	}
}
