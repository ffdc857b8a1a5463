using System;
using System.Reflection;
using System.Resources;
using System.IO;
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
using Rhino.Runtime;

namespace Rhino_MP3_Player
{
  [CommandStyle(Style.ScriptRunner)]
  public class Command_RhinoMP3 : Rhino.Commands.Command
  {
    private Rhino.Runtime.PythonScript m_script = null;
    private Rhino.Runtime.PythonCompiledCode m_compiledCode = null;

    public override string EnglishName { get { return "RhinoMP3"; } }

    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
      CompilerPlugin.LoadLibraries();

      // Retrieve encrypted script code from the resources
      if (m_compiledCode == null)
      {
        ResourceManager rm = new ResourceManager("ScriptCode", Assembly.GetExecutingAssembly());
        string sourceCode = rm.GetString("RhinoMP3");

        // Decrypt the content using the same key as used to encrypt the content
        sourceCode = DecryptString(sourceCode);

        // Compile the script
        m_script = Rhino.Runtime.PythonScript.Create();
        m_compiledCode = m_script.Compile(sourceCode);
      }

      // A failed compile leaves the cache null, so the next run tries the whole load again.
      if (null == m_compiledCode)
      {
        RhinoApp.WriteLine("The script code for {0} could not be retrieved or compiled.", EnglishName);
        return Result.Failure;
      }

      // Run command
      m_script.ScriptContextDoc = doc;
      // Setting the name lets a script guarded by a main check run its body as if launched
      // directly.
      m_script.SetVariable("__name__", "__main__");
      m_compiledCode.Execute(m_script);
      return Result.Success;
    }

    private string DecryptString(string text)
    {
      // Null is rejected here, but an empty string passes through as empty and then compiles as an
      // empty script.
      if (text == null) throw new ArgumentNullException("text");
      if (text.Length == 0) return string.Empty;
      byte[] encrypted = Convert.FromBase64String(text);
      RijndaelManaged csp = new RijndaelManaged();
      csp.KeySize = 128;
      csp.BlockSize = 128;
      Guid id = Guid.Empty;
      csp.Key = id.ToByteArray();
      csp.IV = id.ToByteArray();
      // CBC with PKCS7 padding must match how the resource was encrypted, or the final block
      // throws a CryptographicException.
      csp.Mode = CipherMode.CBC;
      csp.Padding = PaddingMode.PKCS7;
      ICryptoTransform decryptor = csp.CreateDecryptor();
      byte[] bytes = decryptor.TransformFinalBlock(encrypted, 0, encrypted.Length);
      return Encoding.UTF8.GetString(bytes);
    }
  }
}
