using System;

namespace Eltavo.Miscellaneous;

public static class VersionHelper
{
    /// <summary>
    /// The version of the assembly that holds the given type.
    /// </summary>
    public static string GetVersion(Type type) => type.Assembly.GetName().Version?.ToString() ?? "";
}
