using Rhino;

public class CompilerPlugin : Rhino.PlugIns.PlugIn
{
    /// <summary>
    /// The flag only makes repeat calls return early; the method loads nothing itself.
    /// </summary>
    private static bool librariesLoaded = false;
    internal static void LoadLibraries()
    {
        if (librariesLoaded)
            return;
        librariesLoaded = true;
    }

    protected override Rhino.PlugIns.LoadReturnCode OnLoad(ref string errorMessage)
    {
        Rhino.PlugIns.LoadReturnCode rc = base.OnLoad(ref errorMessage);
        string result = string.Empty;
        // Result is always empty here, so nothing is printed and OnLoad returns the base result
        // unchanged.
        if (!string.IsNullOrWhiteSpace(result))
            Rhino.RhinoApp.WriteLine(result);
        return rc;
    }
}
