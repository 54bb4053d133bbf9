/*
 * Reads the monster model file. MONSTER_DATA_FILE.Load reads a count and skips the rest of a
 * 32-byte file header. It then reads that many fixed 128-byte MONSTER_DATA records back to back,
 * each made of three 32-byte strings, numeric fields and 4 trailing bytes.
 */
using System.Collections.Generic;

[System.Serializable]
public class MONSTER_DATA : CppClass {
    public MONSTER_DATA() {
    }

    public void Load(ref BytePtr rawData) {
	this.szMonsterName = rawData.GetString(32, false);
	// The model file name is lowercased as it is read.
	this.szCHRFileName = rawData.GetString(32, false).ToLower();
	this.szBlurFileName = rawData.GetString(32, false);
	this.width = rawData.GetInt32();
	this.height = rawData.GetInt32();
	this.unique_id = rawData.GetInt16();
	this.dmy_s = rawData.GetInt16();
	this.dic_draw_scale = rawData.GetFloat();
	this.dic_draw_y = rawData.GetFloat();
	this.length = rawData.GetInt32();
	this.fly_height = rawData.GetInt32();
	// Skips the last 4 bytes of the 128-byte record.
	rawData += 4;
	this.szBlurFileName = string.Empty;
	// Three monsters, matched by their exact stored names, have their height set to 18 whatever
	// the file says.
	switch (this.szMonsterName) {
	case "パペットこぞう":
	case "マペットマン":
	case "ドールマスター":
	    this.height = 18;
	    break;
	}
    }

    public string szMonsterName;

    public string szCHRFileName;

    public string szBlurFileName;

    public int width;

    public int height;

    public short unique_id;

    public short dmy_s;

    public float dic_draw_scale;

    public float dic_draw_y;

    public int length;

    public int fly_height;

    private static Dictionary<string, int> nm;
};

public class MONSTER_DATA_FILE : CppClass {
    public MONSTER_DATA_FILE() {
    }

    public void Load(ref BytePtr rawData) {
	this.monster_num = rawData.GetInt32();
	// Skips the 28 bytes after the count, completing the 32-byte file header.
	rawData += 28;
	this.data = mg_memory.NEW_TABLE<MONSTER_DATA>(null, this.monster_num);
	for (int i = 0; i < this.data.Length; i++) {
	    this.data[i].Load(ref rawData);
	}
    }


    public int monster_num;

    public MONSTER_DATA[] data;
};
