// Stand-in for Rhino's start: `dotnet RhinoCommon.dll PATH-OF-THE-RHP` loads the plug-in and runs
// the commands typed on standard input, as Rhino's command line does.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Rhino.Commands;
using Rhino.PlugIns;

namespace Rhino
{
  internal static class Program
  {
    private static int Main(string[] args)
    {
      Type[] types = Assembly.LoadFrom(Path.GetFullPath(args[0])).GetTypes();
      PlugIn plugIn = (PlugIn)Activator.CreateInstance(types.First(t => t.IsSubclassOf(typeof(PlugIn))));
      string errorMessage = string.Empty;
      if (plugIn.Load(ref errorMessage) != LoadReturnCode.Success)
      {
        Console.WriteLine(errorMessage);
        return 1;
      }
      Command[] commands = types.Where(t => t.IsSubclassOf(typeof(Command))).Select(t => (Command)Activator.CreateInstance(t)).ToArray();
      RhinoDoc doc = new RhinoDoc();
      string line;
      while ((line = Console.ReadLine()) != null)
      {
        string name = line.Trim();
        if (name.Length == 0)
          continue;
        Command command = commands.FirstOrDefault(c => string.Equals(c.EnglishName, name, StringComparison.OrdinalIgnoreCase));
        if (command == null)
        {
          Console.WriteLine("Unknown command: " + name);
          continue;
        }
        try
        {
          command.Run(doc, RunMode.Interactive);
        }
        catch (Exception e)
        {
          Console.WriteLine(e.GetBaseException().Message);
        }
      }
      return 0;
    }
  }
}
