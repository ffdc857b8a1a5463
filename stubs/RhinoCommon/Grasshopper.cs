// Stand-in for Grasshopper and its archive (GH_IO): a definition is XML of named chunks and items,
// and each object's "Code" item is run as Python when the definition is played.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Grasshopper.Kernel;
using Rhino;
using Rhino.Commands;
using Rhino.Runtime;

namespace Grasshopper.Kernel
{
  public class GH_Document
  {
    internal List<string> m_codes = new List<string>();
    internal bool m_expired;

    public void ExpireSolution()
    {
      m_expired = true;
    }
  }
}

namespace GH_IO.Serialization
{
  public class GH_Archive
  {
    private XDocument m_xml;

    public bool Deserialize_Binary(byte[] data)
    {
      return Deserialize_Xml(Encoding.UTF8.GetString(data));
    }

    public bool Deserialize_Xml(string xml)
    {
      m_xml = XDocument.Parse(xml);
      return true;
    }

    public bool ExtractObject(GH_Document doc, string name)
    {
      XElement chunk = m_xml.Elements("chunk").FirstOrDefault(c => (string)c.Attribute("name") == name);
      if (chunk == null)
        return false;
      foreach (XElement obj in chunk.Elements("chunk"))
        doc.m_codes.Add(obj.Elements("item").First(i => (string)i.Attribute("name") == "Code").Value);
      return true;
    }
  }
}

namespace Grasshopper
{
  public class GrasshopperPlayer
  {
    public Result RunAsCommand(GH_Document doc, Command command, RhinoDoc rhinoDoc, RunMode mode)
    {
      if (!doc.m_expired)
        return Result.Success;
      foreach (string code in doc.m_codes)
      {
        PythonScript script = PythonScript.Create();
        PythonCompiledCode compiled = script.Compile(code);
        if (compiled == null)
          return Result.Failure;
        script.ScriptContextDoc = rhinoDoc;
        compiled.Execute(script);
      }
      doc.m_expired = false;
      return Result.Success;
    }
  }
}
