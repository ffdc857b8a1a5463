using System;
using System.Reflection;
using System.Resources;
using System.Security.Cryptography;
using System.Text;
using System.Linq;
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.Geometry.Collections;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;
using Grasshopper.Kernel;
using GH_IO.Serialization;

namespace Rhino_MP3_Player
{
  [CommandStyle(Style.Hidden | Style.ScriptRunner)]
  public class Command_DK_RhinoMP3 : Rhino.Commands.Command
  {
    private GH_Document _ghDoc = null;
    private string _definitionName = "DK_RhinoMP3.gh";

    public override string EnglishName { get { return "DK_RhinoMP3"; } }

    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
      // Retrieve encrypted definition from the resources
      if (_ghDoc == null)
      {
        GH_Archive archive = new GH_Archive();

        ResourceManager rm = new ResourceManager("ScriptCode", Assembly.GetExecutingAssembly());
        string definitionXml = rm.GetString("DK_RhinoMP3");

        // Decrypt the content using the same key as used to encrypt the content
        definitionXml = DecryptString(definitionXml);
        // The name is a fixed constant ending in ".gh", so the binary branch is the one taken and
        // the decrypted text must be Base64 of a binary archive.
        if (_definitionName.EndsWith(".gh", StringComparison.OrdinalIgnoreCase))
        {
          // decode from base64
          byte[] bytes = Convert.FromBase64String(definitionXml);
          archive.Deserialize_Binary(bytes);
        }
        else
          archive.Deserialize_Xml(definitionXml);

        // Convert the archive to a GH_Document
        _ghDoc = new GH_Document();
        // The archive must hold its root chunk under the name "Definition"; the extracted objects
        // go into the cached document.
        archive.ExtractObject(_ghDoc, "Definition");
      }

      // Find Grasshopper plug-in
      object gh = Rhino.RhinoApp.GetPlugInObject("Grasshopper");
      // RunAsCommand is looked up by reflection so the plug-in still loads and reports failure
      // when the host's Grasshopper lacks it.
      MethodInfo mi = (null != gh ? gh.GetType().GetMethod("RunAsCommand") : null);
      if (null == mi)
      {
        RhinoApp.WriteLine("GrasshopperPlayer functionality not found. Make sure you are runninng at least Rhino 7");
        return Result.Failure;
      }

      // Run document
      _ghDoc.ExpireSolution();
      // The arguments must match RunAsCommand's parameter order, and its return value is cast
      // straight to Result.
      return (Result)mi.Invoke(gh, new object[] { _ghDoc, this, doc, mode });
    }

    private string DecryptString(string text)
    {
      if (text == null) throw new ArgumentNullException("text");
      // An empty resource returns empty text, which then decodes as zero bytes before
      // deserializing.
      if (text.Length == 0) return string.Empty;
      byte[] encrypted = Convert.FromBase64String(text);
      RijndaelManaged csp = new RijndaelManaged();
      csp.KeySize = 128;
      csp.BlockSize = 128;
      Guid id = Guid.Empty;
      csp.Key = id.ToByteArray();
      csp.IV = id.ToByteArray();
      csp.Mode = CipherMode.CBC;
      csp.Padding = PaddingMode.PKCS7;
      ICryptoTransform decryptor = csp.CreateDecryptor();
      byte[] bytes = decryptor.TransformFinalBlock(encrypted, 0, encrypted.Length);
      return Encoding.UTF8.GetString(bytes);
    }
  }
}
