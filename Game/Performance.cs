/*
 * Shows frame time, frame rate and memory figures in an on-screen label. Update averages frame
 * time over each interval and stores the average in a ring buffer spanning the recording time. It
 * then rebuilds the text from that average and from the buffer's minimum and maximum, and OnGUI
 * draws the text each GUI pass. A button logs a dump request. Two recursive helpers can write a
 * GameObject tree, with a memory size for each subtree, to a file in the persistent data path.
 */
using UnityEngine;
using System;
using System.IO;

public class Performance : MonoBehaviour
{
    public bool dumpMemoryUsage;

    public float minMaxSpfRecordTime = 10;
    public float updateInterval = 0.2f;
    public Color textColor = new Color(1, 1, 1);

    public bool minmaxVisible = true;
    public bool memoryVisible = true;

    float minSpf;
    float maxSpf;

    float[] recordSPF;

    int recordSPFNum;
    int recordSPFIndex;

    float accum;
    int frames;
    string text;

    string memory_dump_filename;

    // Use this for initialization
    void Start()
    {
        memory_dump_filename = Application.persistentDataPath + "/memory_dump.txt";
        System.IO.File.Create(memory_dump_filename);

        recordSPFIndex = 0;
        // Slot count is record time over interval: the defaults give 10 / 0.2 = 50 slots. Seeding
        // each with 0.0333 s gives min and max defined values before the buffer fills.
        recordSPFNum = (int)(minMaxSpfRecordTime / updateInterval);
        recordSPF = new float[recordSPFNum];
        for (int i = 0; i < recordSPF.Length; ++i)
        {
            recordSPF[i] = 0.0333f;
        }
    }

    // Update is called once per frame
    void Update()
    {

        accum += Time.deltaTime;
        ++frames;

        if (accum >= updateInterval)
        {
            // Average seconds per frame over the window, e.g. 12 frames in 0.2 s gives 0.0167,
            // shown as MSPF 16.67 and FPS 60.0.
            var spf = accum / frames;

            if (minmaxVisible)
            {
                recordSPF[recordSPFIndex] = spf;
                maxSpf = 0;

                foreach (var _spf in recordSPF)
                {
                    maxSpf = Mathf.Max(maxSpf, _spf);
                }

                // Starts far above any expected frame time so that real entries replace it.
                minSpf = 8;

                foreach (var _spf in recordSPF)
                {
                    minSpf = Mathf.Min(minSpf, _spf);
                }

                recordSPFIndex++;

                if (recordSPFIndex >= recordSPFNum)
                {
                    recordSPFIndex = 0;
                }
            }

            text = "MSPF " + (1000.0f * spf).ToString("f2");

            if (minmaxVisible)
            {
                text += " MSPF Min:" + (1000.0f * minSpf).ToString("f1");
                text += " Max:" + (1000.0f * maxSpf).ToString("f1");
            }

            text += "\n";
            text += "FPS  " + (1.0f / spf).ToString("f1");

            if (minmaxVisible)
            {
                // The slowest frame time gives the lowest frame rate and the fastest gives the
                // highest.
                text += " FPS Min:" + (1.0f / maxSpf).ToString("f1");
                text += " Max:" + (1.0f / minSpf).ToString("f1");
            }

            text += "\n";
            text += "Mem (GC) " + (GC.GetTotalMemory(false) / 1024).ToString().PadLeft(10) + " KB";
            text += "\n";
            text += "Mem (PF) " + (Profiler.usedHeapSize / 1024).ToString().PadLeft(10) + " KB";

            accum = 0;
            frames = 0;
        }
    }

    /// <summary>
    /// Disabling the component stops both Update and OnGUI.
    /// </summary>
    public void Visible(bool visible)
    {
        this.enabled = visible;
    }

    private int GetSizeOfElementInHierarchy(GameObject _GameObject)
    {
        var FoundSize = Profiler.GetRuntimeMemorySize(_GameObject);
        foreach (Transform childTrans in _GameObject.transform)
        {
            FoundSize += this.GetSizeOfElementInHierarchy(childTrans.gameObject);
        }
        return FoundSize;
    }

    /// <summary>
    /// Each line is indented by depth and reports the size of the whole subtree, so a parent's
    /// figure includes its children's.
    /// </summary>
    private void WriteElementInHierarchy(GameObject _GameObject, int _TabSize)
    {
        for (int i = 0; i < _TabSize; ++i)
        {
            System.IO.File.AppendAllText(memory_dump_filename, "\t");
        }
        System.IO.File.AppendAllText(memory_dump_filename, _GameObject.name + " size = " + this.GetSizeOfElementInHierarchy(_GameObject) + " bytes\n");

        foreach (Transform childTrans in _GameObject.transform)
        {
            this.WriteElementInHierarchy(childTrans.gameObject, _TabSize + 1);
        }
    }

    private void DumpBasicResourceInfo()
    {
    }

    private void DumpAdvancedResourceInfo()
    {
    }

    private void DumpMemoryUsage()
    {
        Debug.Log("DumpMemoryUsage()");
        this.DumpAdvancedResourceInfo();
    }

    void OnGUI()
    {
        GUI.color = textColor;
        GUI.Label(new Rect(0, 0, 300, 100), text);

        if (GUI.Button(new Rect(4, 80, 120, 30), "DumpMemory"))
        {
            this.DumpMemoryUsage();
        }
    }
}
