using System;
using System.Diagnostics;
using System.IO;
using Xunit;

/// <summary>
/// The start as the README's command runs it (the host example, in a process of its own so that the
/// game's statics start fresh): startup screen, title, the default tap, a new game on the field.
/// </summary>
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
        try
        {
            var start = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
            {
                WorkingDirectory = AppContext.BaseDirectory,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Host.dll"));
            start.ArgumentList.Add((Program.TitleTapFrame + 30).ToString());
            using (Process host = Process.Start(start))
            {
                var errors = host.StandardError.ReadToEndAsync();
                string output = host.StandardOutput.ReadToEnd();
                host.WaitForExit();

                Assert.True(host.ExitCode == 0, output + errors.Result);
                Assert.Contains("main loop mode TITLE", output);
                Assert.Contains("main loop mode MAIN (LM_WALK, CM_PAD)", output);
            }
        }
        finally
        {
            File.Delete(obb);
        }
    }
}
