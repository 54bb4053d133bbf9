using System;
using System.Globalization;
using System.IO;
using UnityEngine;

// Token: 0x020005C7 RID: 1479
public class StaffRollData
{
    // Token: 0x06002D22 RID: 11554 RVA: 0x001085DC File Offset: 0x001069DC
    public void Create()
    {
        // Counting must come before Parse, because Parse fills arrays that CreateDataBuffer sizes.
        // IsCreate stays false if the file fails to load.
        if (this.Load())
        {
            this.CreateDataBuffer();
            this.Parse();
            this.IsCreate = true;
        }
        else
        {
            this.IsCreate = false;
        }
        // The raw text is dropped after parsing, so Create must be called again to reload it.
        this._readText = null;
    }

    // Token: 0x06002D23 RID: 11555 RVA: 0x00043F59 File Offset: 0x00042359
    public StaffRollScrollData GetScrollData(int index)
    {
        // Returns null past the end or before Create has run; a negative index still throws.
        if (this._scrollData == null || this._scrollData.Length <= index)
        {
            return null;
        }
        return this._scrollData[index];
    }

    // Token: 0x06002D24 RID: 11556 RVA: 0x00043F7C File Offset: 0x0004237C
    public StaffRollFadeData GetFadeData(int index)
    {
        if (this._fadeData == null || this._fadeData.Length <= index)
        {
            return null;
        }
        return this._fadeData[index];
    }

    // Token: 0x06002D26 RID: 11558 RVA: 0x00108640 File Offset: 0x00106A40
    private bool Load()
    {
        int size = 0;
        FileBytePtr read = new FileBytePtr();
        bool success = lang_func.LoadFile2_Lang(StaffRollData.STAFFROLLDATA_FILEPATH, ref read, out size);
        if (!success)
        {
            return false;
        }
        this._readText = read.byteptr.GetFileString(size);
        return success;
    }

    // Token: 0x06002D27 RID: 11559 RVA: 0x00108688 File Offset: 0x00106A88
    private void CreateDataBuffer()
    {
        if (this._readText == null)
        {
            return;
        }
        StringReader reader = new StringReader(this._readText);
        bool isScrollData = false;
        int scrollDataCount = 0;
        int fadeDataCount = 0;
        // First pass only sizes the arrays. Every line from the first "<Scroll>" line on, that tag
        // line included and blank lines too, becomes one scroll entry; lines before it count one
        // fade page per line containing "<Job>".
        while (reader.Peek() > -1)
        {
            string line = reader.ReadLine();
            if (line == this._scrollTag)
            {
                isScrollData = true;
            }
            if (isScrollData)
            {
                scrollDataCount++;
            }
            else if (line.Contains(this._jobTag))
            {
                fadeDataCount++;
            }
        }
        this._scrollData = new StaffRollScrollData[scrollDataCount];
        this._fadeData = new StaffRollFadeData[fadeDataCount];
        reader.Close();
    }

    // Token: 0x06002D28 RID: 11560 RVA: 0x00108728 File Offset: 0x00106B28
    private void Parse()
    {
        if (this._readText == null)
        {
            return;
        }
        StringReader reader = new StringReader(this._readText);
        bool isScrollData = false;
        int scrollDataCount = 0;
        int fadeDataCount = 0;
        while (reader.Peek() > -1)
        {
            string line = reader.ReadLine();
            if (line == this._scrollTag)
            {
                isScrollData = true;
            }
            if (isScrollData)
            {
                this.SetScrollData(scrollDataCount, line);
                scrollDataCount++;
            }
            else if (!(line == string.Empty))
            {
                // A new fade page starts at a "<Job>" line only once the current page already has
                // a staff line; title and other lines before that Job go to the current page.
                // Lines after the last counted page are dropped by SetFadeData's bounds check.
                if (line.Contains(this._jobTag) && this._fadeData[fadeDataCount] != null && this._fadeData[fadeDataCount].staff != null)
                {
                    fadeDataCount++;
                }
                this.SetFadeData(fadeDataCount, line);
            }
        }
        // With the same text in both passes the counts should agree; the resize only trims the
        // array if they differ.
        if (scrollDataCount != this.ScrollDataNum)
        {
            Debug.LogWarning("StaffRollData : ScrollDataNum is incorrect");
            Array.Resize<StaffRollScrollData>(ref this._scrollData, scrollDataCount);
        }
        // fadeDataCount is the index of the last page, not a count, hence the +1 when checking and
        // resizing. Resize may truncate or leave trailing null entries.
        if (fadeDataCount+1 != this.FadeDataNum)
        {
            Debug.LogWarning("StaffRollData : FadeDataNum is incorrect");
            Array.Resize<StaffRollFadeData>(ref this._fadeData, fadeDataCount+1);
        }
        reader.Close();
    }

    // Token: 0x06002D29 RID: 11561 RVA: 0x00108874 File Offset: 0x00106C74
    private void SetScrollData(int index, string str)
    {
        if (this._scrollData == null || this._scrollData.Length <= index)
        {
            return;
        }
        if (this._scrollData[index] == null)
        {
            this._scrollData[index] = new StaffRollScrollData();
        }
        // Tags are matched anywhere in the line, but the value is taken right after the tag's
        // length, so a tag is expected at the start of the line. A "<Wait>" value that is not a
        // number throws in float.Parse.
        if (str.Contains(this._titleTag))
        {
            this._scrollData[index].text = str.Substring(this._titleTag.Length);
            this._scrollData[index].fontType = StaffRollScrollData.FontType.Title;
        }
        else if (str.Contains(this._jobTag))
        {
            this._scrollData[index].text = str.Substring(this._jobTag.Length);
            this._scrollData[index].fontType = StaffRollScrollData.FontType.Job;
        }
        else if (str.Contains(this._waitTag))
        {
            this._scrollData[index].waitTime = float.Parse(str.Substring(this._waitTag.Length), CultureInfo.InvariantCulture);
            this._scrollData[index].fontType = StaffRollScrollData.FontType.Wait;
        }
        else if (str == string.Empty)
        {
            this._scrollData[index].fontType = StaffRollScrollData.FontType.None;
        }
        else if (!str.Contains("<!") && !str.Contains(this._fadeWaitTag) && !str.Contains(this._fadingTag) && !str.Contains(this._scrollTag))
        {
            this._scrollData[index].text = str;
            this._scrollData[index].fontType = StaffRollScrollData.FontType.Staff;
        }
        this._scrollData[index].isDisplay = false;
    }

    // Token: 0x06002D2A RID: 11562 RVA: 0x00108A14 File Offset: 0x00106E14
    private void SetFadeData(int index, string str)
    {
        if (this._fadeData == null || this._fadeData.Length <= index)
        {
            return;
        }
        if (this._fadeData[index] == null)
        {
            this._fadeData[index] = new StaffRollFadeData();
        }
        if (str.Contains(this._titleTag))
        {
            this._fadeData[index].title = str.Substring(this._titleTag.Length);
        }
        else if (str.Contains(this._jobTag))
        {
            this._fadeData[index].job = str.Substring(this._jobTag.Length);
        }
        else if (str.Contains(this._waitTag))
        {
            this._fadeData[index].waitTime = float.Parse(str.Substring(this._waitTag.Length), CultureInfo.InvariantCulture);
        }
        else if (str.Contains(this._fadingTag))
        {
            // Fading and FadeWait lines set one shared timing for all pages; a later line
            // overrides an earlier one.
            this.FadingTime = float.Parse(str.Substring(this._fadingTag.Length), CultureInfo.InvariantCulture);
        }
        else if (str.Contains(this._fadeWaitTag))
        {
            this.FadeWaitTime = float.Parse(str.Substring(this._fadeWaitTag.Length), CultureInfo.InvariantCulture);
        }
        else if (!str.Contains("<!") && !str.Contains(this._scrollTag))
        {
            this._fadeData[index].staff = str;
        }
        this._fadeData[index].isDisplay = false;
    }

    // Token: 0x17000CD9 RID: 3289
    // (get) Token: 0x06002D2B RID: 11563 RVA: 0x00043F9F File Offset: 0x0004239F
    // (set) Token: 0x06002D2C RID: 11564 RVA: 0x00043FA7 File Offset: 0x000423A7
    public bool IsCreate { get; private set; }

    // Token: 0x17000CDA RID: 3290
    // (get) Token: 0x06002D2D RID: 11565 RVA: 0x00108B9F File Offset: 0x00106F9F
    public int ScrollDataNum
    {
        get
        {
            if (this._scrollData == null)
            {
                return 0;
            }
            return this._scrollData.Length;
        }
    }

    // Token: 0x17000CDB RID: 3291
    // (get) Token: 0x06002D2E RID: 11566 RVA: 0x00108BB5 File Offset: 0x00106FB5
    public int FadeDataNum
    {
        get
        {
            if (this._fadeData == null)
            {
                return 0;
            }
            return this._fadeData.Length;
        }
    }

    // Token: 0x17000CDD RID: 3293
    // (get) Token: 0x06002D33 RID: 11571 RVA: 0x00043FB0 File Offset: 0x000423B0
    public float FadingTime { get; private set; }

    // Token: 0x17000CDE RID: 3294
    // (get) Token: 0x06002D34 RID: 11572 RVA: 0x00043FB9 File Offset: 0x000423B9
    public float FadeWaitTime { get; private set; }

    // Token: 0x04002C1B RID: 11291
    public const string STAFFROLLDATA_FILEPATH = "menu/staffroll.txt";

    // Token: 0x04002C20 RID: 11296
    private string _readText;

    // Token: 0x04002C21 RID: 11297
    private StaffRollFadeData[] _fadeData;

    // Token: 0x04002C22 RID: 11298
    private StaffRollScrollData[] _scrollData;

    // Token: 0x04002C23 RID: 11299
    private readonly string _titleTag = "<Title>";

    // Token: 0x04002C24 RID: 11300
    private readonly string _jobTag = "<Job>";

    // Token: 0x04002C25 RID: 11301
    private readonly string _scrollTag = "<Scroll>";

    // Token: 0x04002C26 RID: 11302
    private readonly string _fadingTag = "<Fading>";

    // Token: 0x04002C27 RID: 11303
    private readonly string _fadeWaitTag = "<FadeWait>";

    // Token: 0x04002C28 RID: 11304
    private readonly string _waitTag = "<Wait>";
}
