using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The start, as the host runs it: startup screen, title, a new game on the field.</summary>
public class StartTests
{
    [Fact]
    public void NewGameFromTheTitleWalksTheField()
    {
        // The expansion file the downloader leaves on the device: the startup screen then goes on to the title.
        string dir = GooglePlayDownloader.GetExpansionFilePath();
        Directory.CreateDirectory(dir);
        string obb = dir + "/main.1." + Path.GetFileName(dir) + ".obb";
        File.WriteAllBytes(obb, new byte[] { 1 });
        var touches = new Dictionary<int, Vector2> { { Program.TitleTapFrame, new Vector2(Screen.width / 2f, Screen.height / 2f) } };
        try
        {
            int result = Program.Run(Program.TitleTapFrame + 30, touches, new Dictionary<int, KeyCode>());

            Assert.Equal(0, result);
            Assert.Equal("MAIN (LM_WALK, CM_PAD)", Program.LoopMode());
        }
        finally
        {
            File.Delete(obb);
        }
    }
}
