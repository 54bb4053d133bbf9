using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

public class CoreTests
{
    [Fact]
    public void SkyDomeFollowsItsTargetOnTheGroundAfterTheFrame()
    {
        GameObject target = new GameObject("camera");
        target.transform.position = new Vector3(120f, 35f, -40f);
        GameObject sky = new GameObject("sky");
        SkyDome dome = sky.AddComponent<SkyDome>();
        dome.followTarget = target.transform;

        EngineLoop.Step();                  // Start registers the dome's late update
        LatestUpdateEngine.LateUpdate();

        Assert.Equal(new Vector3(120f, 0f, -40f), sky.transform.position);
        Object.Destroy(sky);
        EngineLoop.Step();
    }

    [Fact]
    public void BridgeSquareHoldsOnlyPointsOnTheBridge()
    {
        Vector3[] square = new Vector3[4];
        dq_wind_forUnity.tkCreateSquareFromSegment(square, new[] { new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 100f) }, 20f);
        Vector3[] half = { square[0], square[1], square[2] };

        Assert.True(dq_wind_forUnity.tkInTriangleY(new Vector3(5f, 30f, 40f), half) || dq_wind_forUnity.tkInTriangleY(new Vector3(5f, 30f, 40f), new[] { square[2], square[3], square[0] }));
        Assert.False(dq_wind_forUnity.tkInTriangleY(new Vector3(15f, 0f, 40f), half) || dq_wind_forUnity.tkInTriangleY(new Vector3(15f, 0f, 40f), new[] { square[2], square[3], square[0] }));
        Assert.Equal(7f, dq_wind_forUnity.tkPerpendicularLength(Vector3.zero, new Vector3(0f, 0f, 100f), new Vector3(7f, 0f, 30f)), 3);
    }

    // TileData_10.bin layout: 80-byte header, 64-byte tiles, 16-byte special parties, 76-byte
    // table, 8-byte area codes. Two tiles share id 1205: tile 0 by night (monster 9), tile 1 by day
    // (monster 7), each with one single group of range 1 (3 to 3 monsters).
    private static byte[] TileData()
    {
        MemoryStream ms = new MemoryStream();
        BinaryWriter w = new BinaryWriter(ms);
        w.Write(new byte[48]);
        foreach (int v in new[] { 2, 80, 1, 208, 1, 224, 1, 300 }) w.Write(v);
        foreach (int t in new[] { 0, 1 })
        {
            w.Write(new byte[] { 10, 0, 0, 1, 0, 8, (byte)(t == 0 ? 2 : 1), 0, 0, 0, 0, 0 });
            w.Write(1205u);
            for (int i = 0; i < 5; i++) { w.Write((byte)0); w.Write((byte)1); w.Write((ushort)0xffff); }
            w.Write((byte)1); w.Write((byte)1); w.Write((ushort)(t == 0 ? 9 : 7));
            for (int i = 1; i < 5; i++) { w.Write((byte)0); w.Write((byte)0); w.Write((ushort)0xffff); }
            w.Write((byte)0); w.Write((byte)255); w.Write(new byte[6]);
        }
        for (int i = 0; i < 4; i++) { w.Write((ushort)0xffff); w.Write((ushort)0); }
        for (int i = 0; i < 8; i++) w.Write((ushort)256);           // land rates
        w.Write(new byte[8]);                                         // first-attack rates
        for (int i = 0; i < 12; i++) w.Write((ushort)256);          // tile step rates
        for (int i = 0; i < 12; i++) { w.Write((byte)3); w.Write((byte)3); }
        w.Write(1f);                                                  // meters per step
        w.Write((ushort)12); w.Write((ushort)2); w.Write(0u);         // area 12: tiles 0..1
        return ms.ToArray();
    }

    // The countdown falls by distance/20 per step (either direction); at zero the day tile's
    // group is drawn.
    [Fact]
    public void EncounterCountdownRunsOutAndTheDayTileGroupIsDrawn()
    {
        CEncountMonsters enc = dq_battle.EncountMonsters;
        enc.SetHeader(new BytePtr(TileData()));
        enc.NextEncountDistance = 3f;

        Assert.False(enc.decEncountStep(1205, 0, 40f, CEncountMonsters.TIMESLOT.DAY));
        Assert.Equal(1f, enc.getEncountDistance(), 4);
        Assert.False(enc.decEncountStep(1205, 0, 40f, CEncountMonsters.TIMESLOT.DAY, 16));   // holy water: no count
        Assert.True(enc.decEncountStep(1205, 0, -40f, CEncountMonsters.TIMESLOT.DAY));

        enc.set(1205, 8.0f);
        Assert.Equal(1, enc.getTileNo());
        enc.executeEncountProcess();
        ENCOUNT_MONSTER_LIST list = enc.getMonsterList();
        Assert.Equal(1, list.groupCount);
        Assert.Equal(7, list.info[0].monsterID);
        Assert.Equal(3, list.info[0].monsterCount);

        enc.set(1205, 22.0f);
        Assert.Equal(0, enc.getTileNo());
    }

    // A field block list script, both tag forms and a tag the loader does not take (skipped),
    // read through the field's own loader.
    [Fact]
    public void FieldBlockScriptFillsTheMemoryMapTable()
    {
        byte[] script = Encoding.UTF8.GetBytes("// blocks\nNUM 2\nWORLD 3, 4\nMAP \"b0102\", 0, \"c\", \"cam_on\", \"lgt_dusk\"\nMAP( b0300, 0, a,\n   drw_after ); /* end */\n");
        field_sub.LoadFieldMemMapFile(new BytePtr(script), script.Length);

        FLDMEM_MAPTABLE a = field_sub.GetMemMapTableID(0);
        Assert.Equal("b0102", a.block_name);
        Assert.Equal(2 * 32 + 1, a.field_cord);
        Assert.Equal((FIELD_AREA)3, a.area_type);
        Assert.Equal(1, a.bit_flag);
        Assert.Equal("dusk", a.light_file);
        FLDMEM_MAPTABLE b = field_sub.GetMemMapTable(3, FIELD_AREA.A_WORLD);
        Assert.Equal("b0300", b.block_name);
        Assert.Equal(2, b.bit_flag);
        Assert.Null(field_sub.GetMemMapTable(3, FIELD_AREA.B_WORLD));
        Assert.Null(field_sub.GetMemMapTableID(2));
    }

    // Member 0 holds weapon 10 (the shipped item list's) equipped in slot 0 and item 1 in slot 1. The weapon taken by
    // its slot, as a script or a battle's use takes it, leaves item 1 packed into slot 0 and not equipped.
    [Fact]
    public void ItemTakenBySlotTakesItsEquipWithIt()
    {
        itemdata.LoadItemListFile(new FileBytePtr(new byte[1 << 16]));
        CPartyItemData items = new CPartyItemData();
        items.GetItem(0, 10);
        items.GetItem(0, 1);
        Assert.Equal((int)EQUIP_ITEM.EQUIP_ITEM_WEAPON, items.EquipItem(0, 0));
        Assert.Equal(1, items.DeleteItemOrder(0, 0, 1));
        Assert.Equal(1, items.GetItemListNo(0, 0));
        Assert.Equal(0, items.CheckEquipListNo(0, 0));
    }

    // A placed tree of the H11xx range (here H1105) is a tree: its model is tree_105.
    [Fact]
    public void PlacedTreeOfTheH1100RangeTakesItsTreeModel()
    {
        dq_mapeffect.get_place_obj_path(out string path, (DQ_FP_PLACE_DATAID)1105);
        Assert.Equal("map/place/tree_105.chr", path);
    }

    // A pointer moved past the start of a string with no zero after it: the rest of the bytes.
    [Fact]
    public void PeekStringAllFromAMovedPointerReadsToTheEnd()
    {
        BytePtr p = new BytePtr(Encoding.ASCII.GetBytes("c001_base1"), 5);
        Assert.Equal("base1", p.PeekStringAll());
    }

    // The NPC and progress info of a block of another world area are skipped: its NPC entries
    // leave the last read group's table as it was, and its progress entry is passed over.
    [Fact]
    public void FieldSubInfoSkipsTheEntriesOfABlockOfAnotherArea()
    {
        byte[] map = Encoding.UTF8.GetBytes("NUM 2\nMAP b0102, 0, a\nMAP b0300, 0, b\n");
        field_sub.LoadFieldMemMapFile(new BytePtr(map), map.Length);
        byte[] sub = Encoding.UTF8.GetBytes("SUB_IFNUM b0102, 1\nSUB_IF 127, 0, 1\nSUB_AD 10\n"
            + "SUB_IFNUM b0300, 1\nSUB_IF 127, 0, 1\nSUB_AD 20\nPRG_NUM b0300, 1, 0\nPRG 1, x\n");
        field_sub.InitFieldMemSubInfo();
        field_sub.LoadFieldMemMapFileSub(new BytePtr(sub), sub.Length, FIELD_AREA.A_WORLD);

        Assert.Equal(10, field_sub.GetNpcFieldInfo(10).unique_id);
        Assert.Null(field_sub.GetNpcFieldInfo(20));
        field_sub.InitFieldMemSubInfo();
    }

    // A stack of 1024 units (16384 bytes): the bottom address for 0x200 bytes lies in its last
    // 0x200 bytes plus the 128-unit margin, so the bytes written there end inside the stack.
    [Fact]
    public void StackBottomAddressLeavesTheSizeAtTheStackEnd()
    {
        mgCStack st = new mgCStack();
        st.SetBuffer(BytePtr.Null, 1024);
        BytePtr bottom = btl_ext_func.GetStackBottomAddress(st, 0x200);
        Assert.InRange(16384 - bottom.pos, 0x200, 0x200 + 128 * 16);
    }

    // A memory whose heap pointer sits 32 bytes into its array, then bound to a buffer of its own:
    // the first allocation is the buffer's start.
    [Fact]
    public void BoundBufferAllocatesFromItsStart()
    {
        mgCStack st = new mgCStack();
        st.SetHeapMem(new BytePtr(new byte[64], 32), 2);
        BytePtr buff = new BytePtr(new byte[256]);
        st.SetBuffer(buff, 16);
        Assert.Equal(0, st.Alloc(1).pos);
    }
}
