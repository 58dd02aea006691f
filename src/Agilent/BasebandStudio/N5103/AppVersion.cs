/*
 * Defines the version string that the assembly-level AssemblyVersion attribute reads as a
 * constant.
 */
using System;

[assembly: System.Reflection.AssemblyVersion(Agilent.BasebandStudio.N5103.AppVersion.Version)]

namespace Agilent.BasebandStudio.N5103
{
	class AppVersion
	{
        public const string Version = "1.3.6.0";
	}
}
