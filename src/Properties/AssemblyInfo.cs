using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using Elroto.Tools.SystemCheck;

[assembly: AssemblyTitle("System Check")]
[assembly: AssemblyDescription("Checks whether a PC meets the requirements of a fitting workstation")]
[assembly: AssemblyConfiguration(VersionInfo.cConfiguration)]
[assembly: AssemblyCompany("Elroto")]
[assembly: AssemblyProduct("System Check")]
[assembly: ComVisible(false)]

[assembly: AssemblyVersion(VersionInfo.cAssemblyVersion)]
[assembly: AssemblyInformationalVersion(VersionInfo.cProductVersionInfo)]

[assembly: InternalsVisibleTo("SystemCheck.Tests")]
