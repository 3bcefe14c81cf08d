using System;

namespace Model.Concrete
{
    /// <summary>
    /// Facts about the machine the program runs on.
    /// </summary>
    public static class AppConfig
    {
        /// <summary>True on Windows older than Windows 8 (version 6.2), whose own theme is Aero.</summary>
        public static bool IsOld_OS => Environment.OSVersion.Version < new Version(6, 2);
    }
}
