/*
 * Finds the first loaded assembly whose simple name matches, ignoring case, and takes its name and
 * version. When none matches, including for a null or empty name, it falls back to the entry
 * assembly and then to the executing one.
 */
using System;
using System.Reflection;

namespace TALRORO.APILibrary
{
    /// <summary>Name and version of a loaded assembly (the program's, for the User-Agent).</summary>
    public class AssemblyInfomation
    {
        public string Name { get; private set; }
        public Version Version { get; private set; }

        public AssemblyInfomation(string assemblyName)
        {
            Assembly found = null;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (string.Equals(a.GetName().Name, assemblyName, StringComparison.OrdinalIgnoreCase))
                {
                    found = a;
                    break;
                }
            }
            found = found ?? Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            Name = found.GetName().Name;
            Version = found.GetName().Version;
        }
    }
}
