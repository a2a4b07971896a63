using System.Reflection;

namespace BrilaLio.GlobalClasses
{
    /// <summary>
    /// Reads the attributes of the assembly that holds this class (not the host that loads it).
    /// </summary>
    public static class AssemblyInformationAccessor
    {
        public static string AssemblyTitle
        {
            get { return Assembly.GetExecutingAssembly().GetCustomAttribute<AssemblyTitleAttribute>().Title; }
        }
    }
}
