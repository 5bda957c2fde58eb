/*
 * Returns the version recorded in an assembly's name, as AssemblyName.Version gives it.
 */
using System;
using System.Reflection;

namespace TELVEVIO.InfoPlatform.Core.Utility
{
    /// <summary>
    /// Facts about assemblies.
    /// </summary>
    public static class AssemblyHelper
    {
        public static Version GetVersion(Assembly assembly)
        {
            return assembly.GetName().Version;
        }
    }
}
