// Stand-in for Rhino's SDK (RhinoCommon): only the members that the plug-in calls.
using System;
using IronPython.Hosting;
using Microsoft.Scripting;
using Microsoft.Scripting.Hosting;
using Rhino.Commands;

namespace Rhino
{
  public class RhinoDoc
  {
  }

  public static class RhinoApp
  {
    public static void WriteLine(string message)
    {
      Console.WriteLine(message);
    }

    public static void WriteLine(string format, object arg0)
    {
      Console.WriteLine(format, arg0);
    }

    public static object GetPlugInObject(string plugin)
    {
      return plugin == "Grasshopper" ? new Grasshopper.GrasshopperPlayer() : null;
    }
  }
}

namespace Rhino.PlugIns
{
  public enum LoadReturnCode { Success, ErrorShowDialog, ErrorNoDialog }

  public abstract class PlugIn
  {
    protected virtual LoadReturnCode OnLoad(ref string errorMessage)
    {
      return LoadReturnCode.Success;
    }

    internal LoadReturnCode Load(ref string errorMessage)
    {
      return OnLoad(ref errorMessage);
    }
  }
}

namespace Rhino.Commands
{
  public enum Result { Success, Cancel, Nothing, Failure }

  public enum RunMode { Interactive, Scripted }

  [Flags]
  public enum Style { None = 0, Hidden = 1, ScriptRunner = 2 }

  [AttributeUsage(AttributeTargets.Class)]
  public class CommandStyleAttribute : Attribute
  {
    public CommandStyleAttribute(Style styles)
    {
    }
  }

  public abstract class Command
  {
    public abstract string EnglishName { get; }

    protected abstract Result RunCommand(RhinoDoc doc, RunMode mode);

    internal Result Run(RhinoDoc doc, RunMode mode)
    {
      return RunCommand(doc, mode);
    }
  }
}

namespace Rhino.Runtime
{
  // Runs Python through IronPython, each script in its own scope.
  public class PythonScript
  {
    private static ScriptEngine m_engine;
    internal ScriptScope m_scope;

    public static PythonScript Create()
    {
      if (m_engine == null)
      {
        m_engine = Python.CreateEngine();
        m_engine.Runtime.LoadAssembly(typeof(RhinoDoc).Assembly);
        // As in Rhino on .NET Framework, where System.dll holds Process.
        m_engine.Runtime.LoadAssembly(typeof(System.Diagnostics.Process).Assembly);
      }
      return new PythonScript { m_scope = m_engine.CreateScope() };
    }

    public RhinoDoc ScriptContextDoc { get; set; }

    public PythonCompiledCode Compile(string script)
    {
      try
      {
        return new PythonCompiledCode { m_code = m_engine.CreateScriptSourceFromString(script, SourceCodeKind.Statements).Compile() };
      }
      catch (SyntaxErrorException)
      {
        return null;
      }
    }

    public void SetVariable(string name, object value)
    {
      m_scope.SetVariable(name, value);
    }
  }

  public class PythonCompiledCode
  {
    internal CompiledCode m_code;

    public void Execute(PythonScript scriptContext)
    {
      m_code.Execute(scriptContext.m_scope);
    }
  }
}

namespace Rhino.Input
{
  public static class RhinoGet
  {
    // The next line typed is the answer; end of input cancels.
    public static Result GetString(string prompt, bool acceptNothing, ref string outputString)
    {
      RhinoApp.WriteLine(prompt);
      string line = Console.ReadLine();
      if (line == null)
        return Result.Cancel;
      outputString = line;
      return Result.Success;
    }
  }
}

namespace Rhino.Geometry.Collections
{
  internal class Placeholder
  {
  }
}

namespace Rhino.Input.Custom
{
  internal class Placeholder
  {
  }
}

namespace Rhino.DocObjects.Tables
{
  internal class Placeholder
  {
  }
}
