using UnityEngine;

/// <summary>
/// Per-channel volumes read from a text settings file, each stored as a 0..1 factor where 1 is the
/// default.
/// </summary>
public class VolumeSetting
{
    // Token: 0x06001CD6 RID: 7382 RVA: 0x000FCE98 File Offset: 0x000FB298
    private void Init()
    {
        // Every value is reset to 1 first, so any channel missing from the file keeps full volume.
        this.bgmVol = 1f;
        this.meVol = 1f;
        this.seVol = 1f;
        for (int i = 0; i < this.portVol.Length; i++)
        {
            this.portVol[i] = 1f;
        }
    }

    /// <summary>
    /// Resets to defaults, then parses the whole buffer as one string; the Clone keeps the parsed
    /// text apart from the buffer's own string.
    /// </summary>
    public void LoadTxt(BytePtr read)
    {
        this.Init();
        string txt = read.GetString(read.remain, true).Clone() as string;
        this.LoadTxt(txt, txt.Length);
    }

    // Token: 0x06001CD8 RID: 7384 RVA: 0x000FCF18 File Offset: 0x000FB318
    private void LoadTxt(string txt, int size)
    {
        string[] buf = new string[3];
        int index = 0;
        int txt_size = size;
        // Lines before the "Android" section are skipped; if that section is absent, the first
        // loop runs to the end of the text and nothing is read, leaving all defaults.
        string section_name = "Android";
        do
        {
            index = dq_sound.GetLine(buf, txt, index, txt_size);
        }
        while (buf[0] != section_name && index < txt_size);

        while (index < txt_size)
        {
            index = dq_sound.GetLine(buf, txt, index, txt_size);
            // "END" stops parsing, so lines after it are ignored even if they name channels.
            if (buf[0] == "END")
            {
                break;
            }
            short ps2_vol;
            // A missing or non-numeric value falls back to 127, which GetVolume maps to 1.0.
            if (!short.TryParse(buf[1], out ps2_vol))
            {
                ps2_vol = 127;
            }
            // Unknown keys are read and ignored; each known key writes one slot, and a key seen
            // twice keeps its last value.
            switch (buf[0])
            {
                case "BGM":
                    this.bgmVol = this.GetVolume(ps2_vol);
                    break;
                case "ME":
                    this.meVol = this.GetVolume(ps2_vol);
                    break;
                case "SE":
                    this.seVol = this.GetVolume(ps2_vol);
                    break;
                case "SY":
                    // Only port slots 3 to 9 are ever loaded; the remaining slots of the 16 stay
                    // at 1.
                    this.portVol[6] = this.GetVolume(ps2_vol);
                    break;
                case "BS":
                    this.portVol[3] = this.GetVolume(ps2_vol);
                    break;
                case "CH":
                    this.portVol[7] = this.GetVolume(ps2_vol);
                    break;
                case "EV":
                    this.portVol[4] = this.GetVolume(ps2_vol);
                    break;
                case "FG":
                    this.portVol[9] = this.GetVolume(ps2_vol);
                    break;
                case "EN":
                    this.portVol[5] = this.GetVolume(ps2_vol);
                    break;
                case "SP":
                    this.portVol[8] = this.GetVolume(ps2_vol);
                    break;
            }
        }
    }

    // Token: 0x06001CD9 RID: 7385 RVA: 0x000FD0A5 File Offset: 0x000FB4A5
    private float GetVolume(short ps2vol)
    {
        // The file uses a 0..127 scale: 127 gives 1.0, 64 gives about 0.504. Values above 127 give
        // more than 1 and negatives give less than 0; nothing clamps them.
        return ps2vol / 127f;
    }

    // Token: 0x17000AC1 RID: 2753
    // (get) Token: 0x06001CDA RID: 7386 RVA: 0x000FD0AF File Offset: 0x000FB4AF
    public float BgmVol
    {
        get
        {
            return this.bgmVol;
        }
    }

    // Token: 0x17000AC2 RID: 2754
    // (get) Token: 0x06001CDB RID: 7387 RVA: 0x000FD0B7 File Offset: 0x000FB4B7
    public float MeVol
    {
        get
        {
            return this.meVol;
        }
    }

    // Token: 0x17000AC3 RID: 2755
    // (get) Token: 0x06001CDC RID: 7388 RVA: 0x000FD0BF File Offset: 0x000FB4BF
    public float SeVol
    {
        get
        {
            return this.seVol;
        }
    }

    // Token: 0x06001CDD RID: 7389 RVA: 0x000FD0C7 File Offset: 0x000FB4C7
    public float GetPortVol(int port_no)
    {
        // No range check: port_no must be 0..15 or the array access throws.
        return this.portVol[port_no];
    }

    // Token: 0x04002234 RID: 8756
    private float bgmVol;

    // Token: 0x04002235 RID: 8757
    private float meVol;

    // Token: 0x04002236 RID: 8758
    private float seVol;

    // Token: 0x04002237 RID: 8759
    private float[] portVol = new float[16];
}
