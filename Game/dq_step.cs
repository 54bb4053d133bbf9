/*
 * Advances the scene by one frame in a fixed order, and bits of the main draw info can skip parts
 * of it. First the camera is stepped. Outside edit-debug mode the sky, maps, effects, characters,
 * field extras, the barrel object, thrown objects, messages, fades, villagers and head turning
 * follow. dqMainStep drives the whole frame, and StepMainChara, dqMessageStep and DqCameraStep are
 * its helpers. The integer that DqCameraStep returns decides whether dqMainStep also steps the
 * camera itself.
 */
using UnityEngine;

public static class dq_step
{
    static dq_step()
    {
    }

    public static void dqMainStep(dqCScene scene)
    {
        float frame_step_rate = mloop_sub.GetStepRateByFrameRate();
        CCameraControl activeCamera = scene.GetActiveCamera();
        // DqCameraStep returns 0 only when it found no usable scene or camera, so the extra camera
        // step runs only then; 1 or 2 mean it already drove or stepped the camera. When bit 0x200
        // is set, the short circuit skips DqCameraStep and the camera step both.
        if (!dq_main.GetMainDrawInfo().CheckBit(0x200) && dq_step.DqCameraStep(scene) == 0 && activeCamera)
        {
            activeCamera.Step(1f);
        }
        if (dq_main.GetMainCtrlMode() != CM.CM_EDEBUG)
        {
            // This rate depends on the scene time, and only the sky step below uses it.
            float step_rate = dq_scene.scene_ext_step(scene.GetTime());
            if (!dq_main.GetMainDrawInfo().CheckBit(128))
            {
                scene.StepSky(1f * step_rate, -1);
                CCharacter2 controlChara = scene.GetControlChara();
                CMap[] active_maps = new CMap[xscene.SCN_MAP_NUM];
                // GetActiveMap fills the array and returns how many entries are valid, so the loop
                // reads only that many.
                int active_map_num = scene.GetActiveMap(active_maps, xscene.SCN_MAP_NUM);
                CObjAnimeEnv anime_env = new CObjAnimeEnv();
                // The controlling character's position feeds map animation and is reused for the
                // field-map fade below.
                anime_env.look_pos = controlChara.GetPosition();
                for (int i = 0; i < active_map_num; i++)
                {
                    if (active_maps[i])
                    {
                        active_maps[i].AnimeStep(anime_env);
                        active_maps[i].Step(1f);
                    }
                }
                scene.EffectStep();
                dq_fieldmap.FieldMapFadeStep(scene, anime_env.look_pos);
            }
            if (!dq_main.GetMainDrawInfo().CheckBit(256))
            {
                // Slots 0 to 19 are stepped first through StepMainChara. The loops below then step
                // 32-39, 64-127, 40-55 and 160-191 in that order, so slots 20-31, 56-63 and
                // 128-159 are never stepped here.
                dq_step.StepMainChara(scene, 0);
                if (!dq_main.GetMainDrawInfo().CheckBit(4096))
                {
                    for (int j = 32; j < 40; j++)
                    {
                        scene.StepChara(j);
                    }
                    for (int k = 64; k < 96; k++)
                    {
                        scene.StepChara(k);
                    }
                    for (int l = 96; l < 128; l++)
                    {
                        scene.StepChara(l);
                    }
                    for (int m = 40; m < 56; m++)
                    {
                        scene.StepChara(m);
                    }
                    for (int n = 160; n < 192; n++)
                    {
                        scene.StepChara(n);
                    }
                }
                partytalk.StepPartyTalk(scene);
                ride_obj.StepRideObject(scene);
                dq_mainchara.StepWhipCollision(scene);
                if (dq_main.GetDqFootEffect())
                {
                    // The foot effect takes the frame-rate-derived rate, while most other steps
                    // use a fixed 1.
                    dq_main.GetDqFootEffect().Step(frame_step_rate);
                }
                if (dq_ctrl.HaveTorch())
                {
                    dq_ctrl.StepTorchFire(scene, 0);
                }
                scene.StepWeather();
                dq_fieldmap.StepFieldNPCSnd();
            }
            if (!dq_main.GetMainDrawInfo().CheckBit(2048))
            {
                CCPoly[] work_poly = null;
                int work_poly_max = 0;
                float chara_alpha = scene.GetControlChara().GetCharaAlpha();
                if (dq_main.g_taru_obj.GetStatus() != 0)
                {
                    // The call gets a null polygon array with a maximum of 0, plus the character's
                    // current alpha.
                    dq_main.g_taru_obj.Step(work_poly, work_poly_max, chara_alpha);
                }
            }
            dq_main.DqTrowObjMan.Step(scene);
            // The flag is overwritten every frame, set to 1 if message 0 is in use before the
            // messages step. In pad mode, bit 4 is then added when StepMessPlayerParam returns
            // nonzero, and bit 2 while the player parameter display is active.
            dq_ctrl.main_ctrl_info.mes_draw_sys = ((!dq_mes.check_used_message(scene.GetMessage(0))) ? (byte)0 : (byte)1);
            dq_step.dqMessageStep(scene);
            if (dq_main.GetMainCtrlMode() == CM.CM_PAD)
            {
                int mess_end = dq_mes.StepMessPlayerParam();
                if (mess_end != 0)
                {
                    dq_ctrl.main_ctrl_info.mes_draw_sys |= 4;
                }
                if (dq_mes.IsMessPlayerParam())
                {
                    dq_ctrl.main_ctrl_info.mes_draw_sys |= 2;
                }
            }
            CMapObjAnimeManager mapObjAnimeManager;
            if ((mapObjAnimeManager = ScriptFunc.GetMapObjAnimeManager()))
            {
                mapObjAnimeManager.Step();
            }
            scene.FadeStep();
            dq_draw.enc_screen_info.Step();
            if (!dq_main.GetMainDrawInfo().CheckBit(256))
            {
                // In menu mode villagers step directly; otherwise their loading and scripts are
                // stepped through npcload.
                if (dq_main.IsMenuMode(0))
                {
                    scene.StepVillager();
                    scene.StepVillagerScript();
                }
                else
                {
                    npcload.StepVillagerLoad(0);
                    npcload.StepVillagerScript(scene);
                }
            }
            ScriptFunc.StepEvChrTurnHead();
            CPartyTalkMesManager partyTalkMesMan;
            if ((partyTalkMesMan = ScriptFunc.GetPartyTalkMesMan()))
            {
                partyTalkMesMan.InterruptModeStep(scene);
            }
            dq_ctrl.main_ctrl_info.StepOwnView();
            guidmap.StepBlackDog();
        }
    }

    public static void StepMainChara(dqCScene scene, int execute_position)
    {
        // Bit 0x400 skips both the main characters and their head turning.
        if (dq_main.GetMainDrawInfo().CheckBit(0x400))
        {
            return;
        }
        for (int i = 0; i < 20; i++)
        {
            // The controlling character is stepped with the scene's character step rate, and only
            // when it is active, drawn and present. All other slots go through StepChara.
            if (i == scene.GetControlCharaID())
            {
                CCharacter2 character = scene.GetCharacter(i);
                if (scene.IsActive(SCNID.CHARA, i) && scene.CheckDrawChara(i) && character)
                {
                    character.Step(scene.GetCharaStepRate());
                }
            }
            else
            {
                scene.StepChara(i);
            }
        }
        // Four head-turn controllers, empty ones skipped.
        for (int j = 0; j < 4; j++)
        {
            CTurnHead mainCharaHead = dq_mainchara.GetMainCharaHead(j);
            if (mainCharaHead)
            {
                mainCharaHead.Step(scene);
            }
        }
    }

    public static void dqMessageStep(dqCScene scene)
    {
        // All nine message slots are stepped, skipping empty ones.
        for (int i = 0; i < 9; i++)
        {
            CMessage message = scene.GetMessage(i);
            if (message)
            {
                message.Step();
            }
        }
    }

    public static int DqCameraStep(dqCScene scene)
    {
        if (!scene)
        {
            return 0;
        }
        CCameraControl activeCamera = scene.GetActiveCamera();
        if (!activeCamera)
        {
            return 0;
        }
        CCharacter2 result = null;
        // The first active CAMERA_PASS slot out of all 192 ends the search, even if it holds no
        // character; result then stays null and the camera falls back to a plain step.
        for (int i = 0; i < 192; i++)
        {
            if (scene.GetType(SCNID.CHARA, i) == SCN_TYPE.CAMERA_PASS)
            {
                if (scene.IsActive(SCNID.CHARA, i))
                {
                    result = scene.GetCharacter(i);
                    if (result)
                    {
                        Vector3 position = result.GetPosition();
                        Vector3 rotation = result.GetRotation();
                        Vector3 scale = result.GetScale();
                        // The camera takes the character's transform, its motion then drives the
                        // camera, and the projection is refreshed from the resulting field of
                        // view.
                        activeCamera.SetTransMatrix(position, rotation, scale);
                        result.GetMotionManager().DriveCameraMotion(0, activeCamera);
                        mgCDrawManager mgCDrawManager = mglib.mgGetDrawManager();
                        float fovRad = activeCamera.GetFovRad();
                        mgCDrawManager.SetProjMatrixFov(fovRad);
                    }
                    break;
                }
            }
        }
        // With no driving character the camera is stepped here and 2 is returned; 1 means
        // character motion drove it and it was not stepped.
        if (!result)
        {
            activeCamera.Step(1f);
            return 2;
        }
        return 1;
    }
}
