using System;
using System.Diagnostics;
using System.IO;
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
  }
}
