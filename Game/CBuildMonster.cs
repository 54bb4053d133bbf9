/*
 * Builds the battle's monster characters over several frames and keeps them in origin and copy
 * slots. Load picks the monster side's roster and attaches a private heap to the internal stack.
 * Step is then polled each frame: it starts a background read of a unit's files, waits until the
 * read is finished, builds the unit and assigns it to its scene slot. When chagos_scene_id is set,
 * one extra unit is handled before the roster. Build makes an origin for each new character file
 * and then a copy of it, and GetChara hands out unused copies. The delete methods release them,
 * and the memory and party-width check pairs let a caller test how many further monsters would
 * fit.
 */
using Debug = cpp.Debug;
using UnityEngine;

public partial class CBuildMonster
{
    public CBuildMonster()
    {
    }

    public void Init()
    {
        // Resets counters and every slot to empty (id -1, null character, Null address). It leaves
        // the internal stack and its heap untouched.
        this.chr_num = 0;
        this.chr_cnt = 0;
        this.stat = CBuildMonster.BUILD_STAT.INIT;
        this.origin_num = 0;
        for (int i = 0; i < 6; i++)
        {
            this.origin_unit_id[i] = -1;
            this.origin_chr[i] = null;
            this.origin_blur[i] = null;
            this.origin_used[i] = false;
            this.origin_addr[i] = BytePtr.Null;
        }
        this.cpy_num = 0;
        for (int i = 0; i < 32; i++)
        {
            this.cpy_unit_id[i] = -1;
            this.cpy_chr[i] = null;
            this.cpy_blur[i] = null;
            this.cpy_used[i] = false;
            this.cpy_addr[i] = BytePtr.Null;
        }
    }

    public void Load(CBattleCharaMan btl_chr_man, mgCStack monster_stack)
    {
        Init();
        // Fills chr_inf with up to 32 monster-side entries. chr_num becomes how many were
        // returned.
        this.chr_num = btl_chr_man.ChooseSide(GROUP_ABSID.MONSTER, this.chr_inf, 32, true, true, false, -1, true);
        int size = 137625;
        // Reserves one block from monster_stack. It becomes the heap that every later Build and
        // MemoryCheck allocates from, so Load must run before them.
        BytePtr addr = btl_cmn.Alloc64(size, monster_stack);
        this.stack.SetHeapMem(addr, size);
    }

    public bool Step(dqCScene scene, mgCStack read_stack)
    {
        CCharacter2 ppNewChara = null;
        CCharacter2 ppNewChara2 = null;
        // The result is false in every state. Completion is read through IsDone.
        switch (this.stat)
        {
            case BUILD_STAT.INIT:
                // The extra unit is built first only when its scene id is positive. Otherwise the
                // roster starts at once.
                if (dq_battle.btlMainInfo.chagos_scene_id > 0)
                    this.stat = BUILD_STAT.LOAD_CHAGOS;
                else
                    this.stat = BUILD_STAT.LOAD;
                break;

            case BUILD_STAT.LOAD_CHAGOS:
            {
                int unit_id = dq_battle.btlMainInfo.chagos_unit_id;
                file.StartReadBG();
                // Clearing read_stack first means LoadBG places the files at its start.
                // BUILD_CHAGOS then reads them from the background-read buffers.
                read_stack.Clear();
                this.LoadBG(unit_id, read_stack);
                this.stat = BUILD_STAT.BUILD_CHAGOS;
                break;
            }

            case BUILD_STAT.BUILD_CHAGOS:
            {
                // While dqReadBGSync returns true the state stays unchanged, so the build is
                // retried on the next Step call.
                if (dq_main.dqReadBGSync())
                    break;
                int scene_id = dq_battle.btlMainInfo.chagos_scene_id;
                int unit_id = dq_battle.btlMainInfo.chagos_unit_id;
                this.Build(scene, unit_id, read_stack);
                this.GetChara(unit_id, ref ppNewChara, ref ppNewChara2);
                if (ppNewChara != null)
                {
                    scene.AssignChara(scene_id, ppNewChara, (mgCObject)null);
                    // Unlike roster monsters in BUILD, this unit is made active without
                    // SHADOW_OFF, so its shadow setting is left as is.
                    scene.SetStatus(SCNID.CHARA, scene_id, SCN_ST.ACTIVE | SCN_ST.LOAD | SCN_ST.ASSIGN);
                    scene.SetType(SCNID.CHARA, scene_id, SCN_TYPE.NPC);
                }
                CCharacter2 character = scene.GetCharacter(scene_id);
                // The sound id is set on whatever character the scene holds at scene_id, even when
                // GetChara found no copy.
                if (character != null) character.SetSoundID(dq_battle.btlMainInfo.BasicBtlSndID);
                this.stat = BUILD_STAT.LOAD;
                break;
            }

            case BUILD_STAT.LOAD:
            {
                // Reads the roster entry at chr_cnt. The assert reports a negative unit id before
                // the file read starts.
                int unit_id = this.chr_inf[this.chr_cnt].unit_id;
                int scene_id = this.chr_inf[this.chr_cnt].scene_id;
                Debug.AssertMsg(unit_id >= 0, string.Format("CBuildMonster.Step(): unit_id({0}) is wrong. \n", unit_id));
                file.StartReadBG();
                read_stack.Clear();
                this.LoadBG(unit_id, read_stack);
                this.stat = BUILD_STAT.BUILD;
                break;
            }

            case BUILD_STAT.BUILD:
            {
                // Same wait as in BUILD_CHAGOS: nothing is built until the background read reports
                // finished.
                if (dq_main.dqReadBGSync())
                    break;
                int unit_id = this.chr_inf[this.chr_cnt].unit_id;
                int scene_id = this.chr_inf[this.chr_cnt].scene_id;
                this.Build(scene, unit_id, read_stack);
                // Build leaves an unused copy registered for this unit_id, and GetChara takes it
                // and marks it used so the next roster entry with the same id gets another copy.
                this.GetChara(unit_id, ref ppNewChara, ref ppNewChara2);
                if (ppNewChara != null)
                {
                    scene.AssignChara(scene_id, ppNewChara, (mgCObject)null);
                    scene.SetStatus(SCNID.CHARA, scene_id, SCN_ST.ACTIVE | SCN_ST.LOAD | SCN_ST.ASSIGN | SCN_ST.SHADOW_OFF);
                    scene.SetType(SCNID.CHARA, scene_id, SCN_TYPE.NPC);
                }
                // Advancing chr_cnt before the comparison means the last entry leads to DONE. For
                // example, with chr_num 3, the third build makes chr_cnt 3 and stat DONE.
                ++this.chr_cnt;
                if (this.chr_cnt < this.chr_num)
                    this.stat = BUILD_STAT.LOAD;
                else
                    this.stat = BUILD_STAT.DONE;
                break;
            }
        }
        return false;
    }

    public bool IsDone()
    {
        return this.stat == BUILD_STAT.DONE;
    }

    public bool IsLoad()
    {
        // True once the chagos phase is over (or skipped). It is false during INIT, LOAD_CHAGOS
        // and BUILD_CHAGOS.
        return this.stat == BUILD_STAT.LOAD || this.stat == BUILD_STAT.BUILD || this.stat == BUILD_STAT.DONE;
    }

    /// <summary>
    /// Matches by character file name, not by unit id. Two unit ids sharing a file share one
    /// origin, and ret_origin_unit_id receives the origin's id, which may differ from unit_id.
    /// Slots whose lookup yields null are skipped.
    /// </summary>
    public CCharacter2 GetOriginChara(int unit_id, ref int ret_origin_unit_id)
    {
        MONSTER_DATA data = dq_battle_data.btlMonsterID.GetData(unit_id);
        for (int index = 0; index < 6; ++index)
        {
            MONSTER_DATA data2 = dq_battle_data.btlMonsterID.GetData(this.origin_unit_id[index]);
            if (data2 != null && data.szCHRFileName == data2.szCHRFileName)
            {
                ret_origin_unit_id = this.origin_unit_id[index];
                return this.origin_chr[index];
            }
        }
        return null;
    }

    public CCharacter2 GetOriginChara(int unit_id)
    {
        int index = 0;
        return this.GetOriginChara(unit_id, ref index);
    }

    /// <summary>
    /// Same search as GetOriginChara, but compares blur file names and returns the origin's blur.
    /// </summary>
    public CCharacter2 GetOriginBlur(int unit_id)
    {
        MONSTER_DATA data = dq_battle_data.btlMonsterID.GetData(unit_id);
        for (int index = 0; index < 6; ++index)
        {
            MONSTER_DATA data2 = dq_battle_data.btlMonsterID.GetData(this.origin_unit_id[index]);
            if (data2 != null && data.szBlurFileName == data2.szBlurFileName)
                return this.origin_blur[index];
        }
        return null;
    }

    public bool Regist(int unit_id, CCharacter2 chr, CCharacter2 blur, BytePtr addr)
    {
        // The first build for a character file becomes an origin. Any later one, including the
        // copy Build makes right after the origin, goes into the first copy slot whose character
        // is null, so slots freed by Delete are reused.
        if (this.GetOriginChara(unit_id) == null)
        {
            Debug.AssertMsg(this.origin_num >= 0 && this.origin_num < this.origin_unit_id.Length,
                string.Format("assert message: file = \"{0}\"", chr.unityCharacter.filepath));
            this.origin_unit_id[this.origin_num] = unit_id;
            this.origin_chr[this.origin_num] = chr;
            this.origin_blur[this.origin_num] = blur;
            this.origin_addr[this.origin_num] = addr;
            ++this.origin_num;
            BattleDebug.Log(string.Format("buildMonster: regist_origin unit_id = {0}\n", unit_id));
        }
        else
        {
            int index;
            for (index = 0; index < 32; ++index)
            {
                if (this.cpy_chr[index] == null)
                    break;
            }
            if (index == 32)
                Debug.AssertMsg(false, "error : Regist()\n");
            this.cpy_unit_id[index] = unit_id;
            this.cpy_chr[index] = chr;
            this.cpy_blur[index] = blur;
            this.cpy_addr[index] = addr;
            ++this.cpy_num;
            BattleDebug.Log(string.Format("buildMonster: regist_copy unit_id = {0}\n", unit_id));
        }
        return true;
    }

    public void LoadBG(int unit_id, mgCStack read_stack)
    {
        // Nothing is read for ids outside 100..999 or when an origin already exists, since copies
        // are built from the origin in memory rather than from files.
        if (unit_id < 100 || unit_id >= 1000 || this.GetOriginChara(unit_id) != null)
            return;
        MONSTER_DATA data = dq_battle_data.btlMonsterID.GetData(unit_id);
        if (data == null)
            return;
        string path = btl_file.GetCharacterDirFixPath(data.szCHRFileName);
        FileBytePtr fileStackPtr1 = (FileBytePtr)read_stack.GetAddress();
        int length;
        // The file is read at read_stack's current address. The stack is then advanced by
        // length/16 plus one block and aligned to 64, so the next file lands after it. For
        // example, 1000 bytes advances it by 63 blocks.
        file.LoadFileBG(path, ref fileStackPtr1, out length);
        read_stack.Alloc((length >> 4) + 1);
        read_stack.Align64();
        // Units with no blur file load only the character file.
        if (data.szBlurFileName == string.Empty)
            return;
        string path2 = btl_file.GetCharacterDirFixPath(data.szBlurFileName);
        FileBytePtr fileStackPtr2 = (FileBytePtr)read_stack.GetAddress();
        file.LoadFileBG(path2, ref fileStackPtr2, out length);
        read_stack.Alloc((length >> 4) + 1);
        read_stack.Align64();
    }

    public bool Build(dqCScene scene, int unit_id, mgCStack read_stack, bool direct = false, bool copy = false)
    {
        // An existing origin decides the size: a new unit gets (total + 30) KB and a copy gets
        // (ret_memory_size + 12) KB, each as 16-byte blocks. For example, a total of 100 gives 130
        // * 64 = 8320 blocks.
        CCharacter2 character = this.GetOriginChara(unit_id);
        // With copy set, nothing is built unless an origin already exists.
        if (copy && character == null)
            return false;
        int UseMemorySize;
        int ret_memory_size = 0;
        if (character == null)
        {
            UseMemorySize = dq_battle_data.btlMonsterID.GetUseMemorySize(unit_id, ref ret_memory_size);
            UseMemorySize = (UseMemorySize + 30) * 1024 / 16;
        }
        else
        {
            UseMemorySize = dq_battle_data.btlMonsterID.GetUseMemorySize(unit_id, ref ret_memory_size);
            UseMemorySize = (ret_memory_size + 12) * 1024 / 16;
        }
        if (!direct)
        {
            buildMonster.btl_build_test_flg = true;
            // When not direct and the size plus read_stack's used part stays under 80% of its
            // size, the size is replaced by the fixed 1280.
            if (UseMemorySize + read_stack.GetUsed() < read_stack.GetSize() * 0.8f)
                UseMemorySize = 1280;
        }
        // These two unit ids get a fixed extra amount on top of the computed size.
        if (unit_id == 174)
            UseMemorySize += 20480;
        if (unit_id == 440)
            UseMemorySize += 28800;
        BattleDebug.Log(string.Format("buildMonster: id = {0}, memory size = {1}\n", unit_id, UseMemorySize));
        buildMonster.btl_build_test_flg = false;
        // The block comes from the heap set up by Load. Its address is stored with the
        // registration so Delete or DeleteOrigin can free it later.
        BytePtr addr = btl_cmn.Alloc(UseMemorySize, this.stack);
        int size = UseMemorySize;
        mgCStack buildStack = new mgCStack();
        buildStack.SetBuffer(addr, size);
        CCharacter2 chr = this.BuildChara(unit_id, new mgCStack(), direct);
        CCharacter2 blur = this.BuildBlur(unit_id, new mgCStack(), direct);
        this.Regist(unit_id, chr, blur, addr);
        // After a new origin is registered, the recursive call finds it and builds a copy. One
        // Build of a new unit therefore leaves an origin plus one copy that GetChara can hand out.
        if (character == null)
            this.Build(scene, unit_id, read_stack);
        return true;
    }

    private CCharacter2 BuildChara(int unit_id, mgCStack stack, bool direct)
    {
        int origin_unit_id = -1;
        CCharacter2 origin = this.GetOriginChara(unit_id, ref origin_unit_id);
        // tex_b depends on how many origins exist at the time of the call.
        int tex_b = 230 + this.origin_num;
        CCharacter2 character = null;
        if (origin == null)
        {
            MONSTER_DATA data = dq_battle_data.btlMonsterID.GetData(unit_id);
            if (data == null)
                return null;
            string filename = btl_file.GetCharacterDirFixPath(data.szCHRFileName);
            character = this.Build(unit_id, stack, filename, tex_b, direct);
            Debug.AssertMsg(character != null, "build monster failed : " + filename);
        }
        else
        {
            // A copy is a new character cloned from the origin in the given stack, so no file data
            // is needed.
            character = mg_memory.NEW<CCharacter2>(stack);
            character.Initialize(true);
            origin.Copy(character, stack);
            // Copies under a different unit id than their origin get their motion info copied from
            // the origin's id when none is registered yet.
            if (btl_motinfo.btlMotInfoMan.Search(unit_id, false) == null)
                btl_motinfo.btlMotInfoMan.Copy(unit_id, origin_unit_id);
        }
        if (character != null)
        {
            character.SetMotion("立ち", MTN.PLAY);
            // Fade is turned on with a step of 0.05 each way, so a full fade in or out takes 20
            // steps. Distance clipping is turned off.
            character.SetFadeFlag(true);
            character.SetDistClipFlag(false);
            character.SetFadeInStep(0.05f);
            character.SetFadeOutStep(0.05f);
            character.ResetAlphaFade();
        }
        return character;
    }

    private CCharacter2 BuildBlur(int unit_id, mgCStack stack, bool direct)
    {
        // Same flow as BuildChara, but keyed by blur file name. There is no assert here, so a unit
        // whose blur cannot be built returns null, which the delete methods check for.
        CCharacter2 origin = this.GetOriginBlur(unit_id);
        int tex_b = -1;
        CCharacter2 character = null;
        if (origin == null)
        {
            MONSTER_DATA data = dq_battle_data.btlMonsterID.GetData(unit_id);
            if (data == null)
                return null;
            string filename = btl_file.GetCharacterDirFixPath(data.szBlurFileName);
            character = this.Build(unit_id, stack, filename, tex_b, direct);
        }
        else
        {
            character = mg_memory.NEW<CCharacter2>(stack);
            character.Initialize(true);
            origin.Copy(character, stack);
        }
        if (character != null)
        {
            character.SetMotion("立ち", MTN.PLAY);
            character.SetFadeFlag(true);
            character.SetDistClipFlag(false);
            character.SetFadeInStep(0.05f);
            character.SetFadeOutStep(0.05f);
            character.ResetAlphaFade();
        }
        return character;
    }

    private CCharacter2 Build(int unit_id, mgCStack stack, string filename, int tex_b, bool direct)
    {
        CCharacter2 newChara = null;
        BG_READ_INFO bgReadFile = file.GetReadBGFile(filename);
        FileBytePtr fileStackPtr1 = (FileBytePtr)BytePtr.Null;
        // In direct mode a file not read in the background is loaded synchronously into
        // btlMainInfo.stack_read. Otherwise the background-read buffer from LoadBG is required,
        // and null is returned without it.
        if (direct)
        {
            if (bgReadFile == null)
            {
                FileBytePtr fileStackPtr2 = (FileBytePtr)dq_battle.btlMainInfo.stack_read.GetAddress();
                int length;
                if (!file.LoadFile2(filename, ref fileStackPtr2, out length))
                    return null;
                fileStackPtr1 = (FileBytePtr)dq_battle.btlMainInfo.stack_read.GetAddress();
            }
            else
                fileStackPtr1 = bgReadFile.GetFileBytePtr();
        }
        else
        {
            if (bgReadFile == null)
                return null;
            fileStackPtr1 = bgReadFile.GetFileBytePtr();
        }
        // Every early return comes before TextureNameCat(name), so no prefix is left set on
        // failure.
        if (fileStackPtr1.isNull)
            return null;
        int last_tex_no = 0;
        // tex_no is always 1 here, so the texture name prefix is always "btl1".
        int tex_no = last_tex_no + 1;
        if (tex_no > 32)
            tex_no = 0;
        string name = "btl" + tex_no;
        mgCTextureManager textureManager = mglib.mgGetTextureManager();
        // Sets a texture name prefix for the loading below. The TextureNameCat(null) at the end
        // clears it so later loads are not affected.
        textureManager.TextureNameCat(name);
        newChara = mg_memory.NEW<CCharacter2>(stack);
        newChara.Initialize(true);
        newChara.Name = file.GetBaseName(filename);
        newChara.SetEffectMngr(mloop.GetEffectManager());

        dqCScene mainScene = mloop.GetMainScene();
        if (mainScene != null)
        {
            newChara.SetSeLoopMan(mainScene.GetLoopSeMngr());
        }

        // sLoadInfo is shared, so Init clears fields from any earlier load before this pack is
        // described. Model and motion data both go into the same stack.
        btl_cmn.sLoadInfo.Init();
        btl_cmn.sLoadInfo.pack = fileStackPtr1;
        btl_cmn.sLoadInfo.info = mloop._chara_build_cfgname;
        btl_cmn.sLoadInfo.model_stack = stack;
        btl_cmn.sLoadInfo.motion_stack = stack;
        btl_cmn.sLoadInfo.ol_flag = true;
        newChara.LoadChrFile(btl_cmn.sLoadInfo);
        mloop.GetMainScene().SetCharaConfig(newChara);
        if (!buildMonster.btl_build_test_flg || direct)
        {
            SND_ID sndId = btl_ext_func.SndTranslate(SND_PORT.ENEMY, fileStackPtr1);
            // The translated sound id is applied only when it is not SND_ERROR.
            if (sndId != snd_def.SND_ERROR)
                newChara.SetSoundID(sndId);
        }
        newChara.SetExSoundID(dq_battle.btlMainInfo.BasicSndID);
        // Registers motion info for unit_id from the pack. Copies of another unit id get theirs
        // through btlMotInfoMan.Copy in BuildChara.
        btl_motinfo.btlMotInfoMan.SetFromBGInfo(unit_id, (BytePtr)fileStackPtr1);
        if (!buildMonster.btl_build_test_flg)
        {
            int length;
            // If the pack contains dead.chr, scene chara slot 189 is reloaded from it after
            // texture block 395 and the old character are deleted. The slot is then typed as
            // EFFECT and reset to inactive.
            FileBytePtr packFile = file.GetPackFile(fileStackPtr1, "dead.chr", out length);
            if (!packFile.isNull)
            {
                dqCScene scene = mloop.GetMainScene();
                textureManager.DeleteBlock(395);
                scene.DeleteChara(189);
                scene.LoadChara(189, packFile, mloop._chara_build_cfgname, stack);
                scene.SetStatus(SCNID.CHARA, 189, SCN_ST.ACTIVE | SCN_ST.LOAD | SCN_ST.ASSIGN);
                scene.SetType(SCNID.CHARA, 189, SCN_TYPE.EFFECT);
                scene.ResetActive(SCNID.CHARA, 189);
            }
        }
        textureManager.TextureNameCat(null);
        return newChara;
    }

    public bool GetChara(int unit_id, ref CCharacter2 chr, ref CCharacter2 blur)
    {
        // Both outputs are nulled first, so a false result leaves them null.
        chr = null;
        blur = null;
        int origin_cnt = 0;
        int copy_cnt = 0;
        // Origin and copy counts are gathered only for the log message.
        for (int index = 0; index < 6; ++index)
        {
            if (this.origin_unit_id[index] >= 0) ++origin_cnt;
        }
        for (int index = 0; index < 32; ++index)
        {
            if (this.cpy_unit_id[index] >= 0) ++copy_cnt;
        }
        string msg = string.Format("buildMonster GetChara():\n  now regist unit num\n  origin = {0}\n  copy   = {1}\n", origin_cnt, copy_cnt);
        BattleDebug.Log(msg);
        // Only copy slots are searched, never origins. The first copy with a matching unit_id that
        // is not yet used is marked used and returned.
        for (int index = 0; index < 32; ++index)
        {
            if (this.cpy_unit_id[index] == unit_id && !this.cpy_used[index])
            {
                this.cpy_used[index] = true;
                chr = this.cpy_chr[index];
                blur = this.cpy_blur[index];
                return true;
            }
        }
        return false;
    }

    public void Delete(CCharacter2 chr)
    {
        for (int index = 0; index < 6; ++index)
        {
            // An origin is kept alive here, with only its used flag cleared, so later builds of
            // the same file can still copy it.
            if (chr == this.origin_chr[index])
            {
                this.origin_used[index] = false;
                return;
            }
        }
        for (int index = 0; index < 32; ++index)
        {
            if (chr == this.cpy_chr[index])
            {
                BattleDebug.Log(string.Format("buildMosnter.Delete() : unit_id = {0}\n", this.cpy_unit_id[index]));
                chr.DeleteChara();
                if (this.cpy_blur[index] != null)
                    this.cpy_blur[index].DeleteChara();
                // A copy's memory block is freed and its slot emptied, which lets Regist reuse the
                // slot.
                this.stack.Free(this.cpy_addr[index]);
                this.cpy_used[index] = false;
                this.cpy_chr[index] = null;
                this.cpy_blur[index] = null;
                this.cpy_unit_id[index] = -1;
                this.cpy_addr[index] = BytePtr.Null;
                break;
            }
        }
    }

    /// <summary>
    /// Like Delete, but an origin is actually destroyed: both characters are deleted, its block is
    /// freed, and the slot is emptied so GetOriginChara no longer finds it. Other characters fall
    /// through to the copy path.
    /// </summary>
    public void DeleteOrigin(CCharacter2 chr)
    {
        for (int index = 0; index < 6; ++index)
        {
            if (chr == this.origin_chr[index])
            {
                BattleDebug.Log(string.Format("buildMosnter.DeleteOrigin() : origin copy : unit_id = {0}\n", this.origin_unit_id[index]));
                chr.DeleteChara();
                if (this.origin_blur[index] != null)
                    this.origin_blur[index].DeleteChara();
                this.stack.Free(this.origin_addr[index]);
                this.origin_used[index] = false;
                this.origin_chr[index] = null;
                this.origin_blur[index] = null;
                this.origin_unit_id[index] = -1;
                this.origin_addr[index] = BytePtr.Null;
                return;
            }
        }
        for (int index = 0; index < 32; ++index)
        {
            if (chr == this.cpy_chr[index])
            {
                BattleDebug.Log(string.Format("buildMosnter.DeleteOrigin() : delete copy : unit_id = {0}\n", this.cpy_unit_id[index]));
                chr.DeleteChara();
                if (this.cpy_blur[index] != null)
                    this.cpy_blur[index].DeleteChara();
                this.stack.Free(this.cpy_addr[index]);
                this.cpy_used[index] = false;
                this.cpy_chr[index] = null;
                this.cpy_blur[index] = null;
                this.cpy_unit_id[index] = -1;
                this.cpy_addr[index] = BytePtr.Null;
                break;
            }
        }
    }

    public void DeleteOriginAll()
    {
        // Deletes every origin and frees its block.
        for (int index = 0; index < 6; ++index)
        {
            if (!(this.origin_chr[index] == null))
            {
                BattleDebug.Log("\ninfo : delete origin : unit_id = " + this.origin_unit_id[index] + "\n\n");
                this.origin_chr[index].DeleteChara();
                if (this.origin_blur[index] != null)
                    this.origin_blur[index].DeleteChara();
                this.stack.Free(this.origin_addr[index]);
                this.origin_used[index] = false;
                this.origin_chr[index] = null;
                this.origin_blur[index] = null;
                this.origin_unit_id[index] = -1;
                this.origin_addr[index] = BytePtr.Null;
            }
        }
        // Clearing the stack and detaching its heap releases all remaining allocations at once.
        // Load must run again before anything more is built.
        this.stack.Clear();
        this.stack.SetHeapMem(BytePtr.Null, 0);
        // Copies are only deleted and their slots emptied, since their memory went with the stack
        // clear above.
        for (int index = 0; index < 32; ++index)
        {
            if (!(this.cpy_chr[index] == null))
            {
                this.cpy_chr[index].DeleteChara();
                this.cpy_used[index] = false;
                this.cpy_chr[index] = null;
                this.cpy_blur[index] = null;
                this.cpy_unit_id[index] = -1;
                this.cpy_addr[index] = BytePtr.Null;
            }
        }
    }

    /// <summary>
    /// Trial-allocates the memory each listed unit would need from the internal heap, then frees
    /// all of it. The result is how many leading units fit. Lists of 12 or more return 0, which
    /// keeps at most two blocks per unit inside the 24-entry array.
    /// </summary>
    public int MemoryCheck(int[] unit_id, int num)
    {
        CCharacter2 ret_origin_chr = null;
        bool copy_only = false;
        BytePtr[] ptrArray = new BytePtr[2 * 12];
        int ret_memory_size1 = 0;
        int mem_num = 0;
        for (int index = 0; index < ptrArray.Length; ++index)
            ptrArray[index] = BytePtr.Null;
        if (num >= 12)
            return 0;
        int index1;
        for (index1 = 0; index1 < num; ++index1)
        {
            ret_origin_chr = this.GetOriginChara(unit_id[index1]);
            // copy_only is set per unit, so only a unit that is a duplicate or has an origin is sized
            // as a copy only.
            copy_only = ret_origin_chr != null;
            if (!copy_only)
            {
                for (int index2 = 0; index2 < index1; ++index2)
                {
                    if (unit_id[index2] == unit_id[index1])
                    {
                        copy_only = true;
                        break;
                    }
                }
            }
            int UseMemorySize = dq_battle_data.btlMonsterID.GetUseMemorySize(unit_id[index1], ref ret_memory_size1);
            // A new unit needs a full block of (total + 50) KB plus a copy block of (ret + 26) KB.
            // With total 100 and ret 20 that is 9600 and 2944 blocks of 16 bytes.
            UseMemorySize = (UseMemorySize + 48 + 2) * 1024 / 16;
            ret_memory_size1 = (ret_memory_size1 + 24 + 2) * 1024 / 16;
            if (!copy_only)
            {
                ptrArray[mem_num] = this.stack.Malloc(UseMemorySize);
                // On the first failed allocation the loop stops, and index1 is the count of units
                // that fully fit. Any partial allocation for the failing unit is freed below.
                if (ptrArray[mem_num].isNull)
                    break;
                ++mem_num;
            }
            ptrArray[mem_num] = this.stack.Malloc(ret_memory_size1);
            if (ptrArray[mem_num].isNull)
                break;
            ++mem_num;
        }
        // Every trial block is released again, so the heap is left as it was before the call.
        for (int index = 0; index < ptrArray.Length; ++index)
        {
            if (!ptrArray[index].isNull)
                this.stack.Free(ptrArray[index]);
        }
        return index1;
    }

    public int MemoryCheck2(int[] unit_id, int num)
    {
        // Accepts every unit without checking anything.
        return num;
    }

    public int BeginMemoryCheck()
    {
        for (int index = 0; index < 32; ++index)
        {
            this.chk_unit_id[index] = -1;
            this.chk_addr[index] = BytePtr.Null;
        }
        this.chk_addr_num = 0;
        return 0;
    }

    public int EndMemoryCheck()
    {
        for (int index = 0; index < 32; ++index)
        {
            if (!this.chk_addr[index].isNull)
                this.stack.Free(this.chk_addr[index]);
        }
        return 0;
    }

    /// <summary>
    /// Counts how many leading units of the list can join the party. BeginPartyWidthCheck must run
    /// first to seed the running count and width with the current monsters, and the totals persist
    /// across calls until EndPartyWidthCheck.
    /// </summary>
    public int PartyWidthCheck(int caller_id, GROUP_ID caller_group_id, int[] unit_id_list, int num)
    {
        if (num >= 12)
            return 0;
        int maxMonster = dq_battle.EncountMonsters.TileInfo().cMaxMonster;
        // A tile maximum of 0 is treated as 12.
        if (maxMonster == 0)
            maxMonster = 12;
        int count = 0;
        float totalWidth = 0f;
        for (int index = 0; index < num; ++index)
        {
            int unit_id = unit_id_list[index];
            float width = dq_battle_data.btlMonsterID.GetWidth(unit_id);
            ++this.chk_party_num;
            this.chk_party_width += width;
            totalWidth += width;
            int area_code = dq_battle.EncountMonsters.getAreaCode();
            // The unit has already been counted, so exceeding the maximum undoes the count and
            // stops. For example, with maximum 12 and 10 current monsters, a list of 3 returns 2
            // (when the width checks pass).
            bool inRange = this.chk_party_num <= maxMonster;
            if (!inRange)
            {
                --this.chk_party_num;
                this.chk_party_width -= width;
                break;
            }
            if (btl_putmons.btlPutMons)
            {
                // A unit is accepted if half its checked width is in range for the area, or within
                // 2 of half the current width. A rejected unit undoes its count and pops the
                // pushed width, while an accepted one keeps its push.
                btl_putmons.btlPutMons.PushCheckWidth();
                float nowWidth = btl_putmons.btlPutMons.CheckNowWidth() / 2f;
                float checkWidth = btl_putmons.btlPutMons.CheckWidth(caller_id, (int)caller_group_id, unit_id) / 2f;
                bool inWidth = dq_encounter.IsInRangeOfMonstersWidth1(checkWidth, area_code);
                if (Conversion.fabs(nowWidth - checkWidth) < 2f)
                    inWidth = true;
                if (!inWidth)
                {
                    --this.chk_party_num;
                    this.chk_party_width -= width;
                    btl_putmons.btlPutMons.PopCheckWidth();
                    break;
                }
            }
            ++count;
        }
        return count;
    }

    public int BeginPartyWidthCheck()
    {
        this.chk_party_num = 0;
        this.chk_party_width = 0f;
        // Counts the monster side's current members and widths as the starting totals for
        // PartyWidthCheck, skipping entries that evaluate as false.
        BTL_CHARA_INFO[] infos = new BTL_CHARA_INFO[32];
        int count = dq_battle.btlChrMan.ChooseSide(GROUP_ABSID.MONSTER, infos, 32, true, false, false, -1, false);
        for (int index = 0; index < count; ++index)
        {
            if (infos[index])
            {
                int unit_id = infos[index].unit_id;
                float width = dq_battle_data.btlMonsterID.GetWidth(unit_id);
                ++this.chk_party_num;
                this.chk_party_width += width;
            }
        }
        if (btl_putmons.btlPutMons)
            btl_putmons.btlPutMons.BeginCheckWidth();
        return 0;
    }

    public int EndPartyWidthCheck()
    {
        // Resets the running totals and ends the placement width check started in
        // BeginPartyWidthCheck.
        this.chk_party_num = 0;
        this.chk_party_width = 0f;
        if (btl_putmons.btlPutMons)
            btl_putmons.btlPutMons.EndCheckWidth();
        return 0;
    }

    public void DebugDraw()
    {
    }
}
