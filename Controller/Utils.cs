using System.Reflection;

namespace Controller
{
    /// <summary>The program's name and version, used as the caption of some messages.</summary>
    public static class Utils
    {
        public static string CurrentVersion()
        {
            Assembly programa = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            return programa.GetName().Name + " " + programa.GetName().Version;
        }
    }
}
