using System.Reflection;

namespace TestDox.Core
{
    /// <summary>
    /// The product details carried by the attributes of this assembly
    /// </summary>
    public static class AssemblyProperties
    {
        private static readonly Assembly assembly = typeof(AssemblyProperties).Assembly;

        public static string AssemblyProduct
        {
            get { return assembly.GetCustomAttribute<AssemblyProductAttribute>().Product; }
        }

        public static string AssemblyFileVersion
        {
            get { return assembly.GetCustomAttribute<AssemblyFileVersionAttribute>().Version; }
        }

        public static string AssemblyDescription
        {
            get { return assembly.GetCustomAttribute<AssemblyDescriptionAttribute>().Description; }
        }

        public static string AssemblyCopyright
        {
            get { return assembly.GetCustomAttribute<AssemblyCopyrightAttribute>().Copyright; }
        }

        public static string BannerName
        {
            get { return AssemblyProduct + " " + AssemblyFileVersion; }
        }

        public static string BannerText
        {
            // A bare line feed splits the banner text into two lines, description first.
            get { return AssemblyDescription + "\n" + AssemblyCopyright; }
        }
    }
}
