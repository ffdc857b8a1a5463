using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace Rhino_MP3_Player.Tests
{
  public class HostTests
  {
    private static readonly string Root = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../.."));

    // Starts the stand-in Rhino on the built plug-in, types the lines and returns what it printed.
    private static string Run(string input)
    {
      ProcessStartInfo start = new ProcessStartInfo("dotnet")
      {
        ArgumentList = { Path.Combine(Root, "stubs/RhinoCommon/bin/Debug/net10.0/RhinoCommon.dll"), Path.Combine(Root, "src/bin/Debug/net10.0/Rhino_MP3_Player.rhp") },
        RedirectStandardInput = true,
        RedirectStandardOutput = true,
      };
      start.Environment["PATH"] = Path.Combine(Root, "stubs/bin") + ":" + start.Environment["PATH"];
      using (Process host = Process.Start(start))
      {
        host.StandardInput.Write(input);
        host.StandardInput.Close();
        string output = host.StandardOutput.ReadToEnd();
        host.WaitForExit();
        Assert.Equal(0, host.ExitCode);
        return output;
      }
    }

    [Fact]
    public void PlugInLoads()
    {
      Assert.Equal("", Run(""));
    }

    private static string NewFolder()
    {
      string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
      Directory.CreateDirectory(folder);
      return folder;
    }

    // Each command is typed twice in one session, so its second run goes through the loaded script.
    [Theory]
    [InlineData("RhinoMP3")]
    [InlineData("DK_Rmp3")]
    [InlineData("DK_RhinoMP3")]
    public void CommandPlaysTheNamedMp3(string command)
    {
      string folder = NewFolder();
      string first = Path.Combine(folder, "a b.mp3"), second = Path.Combine(folder, "c.mp3");
      File.Copy(Path.Combine(Root, "tests/tone.mp3"), first);
      File.Copy(first, second);
      string output = Run($"{command}\n{first}\n{command}\n{second}\n");
      Assert.Contains("Playing a b.mp3", output);
      Assert.Contains("Playing c.mp3", output);
      for (int i = 0; i < 100 && !(File.Exists(first + ".wav") && File.Exists(second + ".wav")); i++)
        Thread.Sleep(100);
      Assert.True(File.Exists(first + ".wav") && File.Exists(second + ".wav"));
    }

    // A text file is refused, and a prompt cancelled by the end of input ends quietly.
    [Fact]
    public void OtherFileIsRefused()
    {
      string text = Path.Combine(NewFolder(), "song.txt");
      File.WriteAllText(text, "no sound");
      Assert.Equal($"MP3 file to play\nNo MP3 file at {text}\nMP3 file to play\n", Run($"RhinoMP3\n{text}\nRhinoMP3\n"));
      Assert.Empty(Directory.GetFiles(Path.GetDirectoryName(text), "*.wav"));
    }
  }
}
