namespace Elroto.Tools.SystemCheck
{
    /// <summary>
    /// Administrates the product and file version of the SystemCheck Tool
    /// </summary>
    public static class VersionInfo
    {
        // No 'readonly' modifier so that the compiler can inline the values in all assemblies

        /// <summary>
        /// The product version string according to Semantic Versioning 2.0.0
        /// http://semver.org/.
        ///
        /// MAJOR version when you make incompatible API changes,
        /// MINOR version when you add functionality in a backwards-compatible manner, and
        /// PATCH version when you make backwards-compatible bug fixes.
        /// Additional labels for pre-release and build metadata are available as extensions to the MAJOR.MINOR.PATCH format.
        /// </summary>
        /// <remarks>
        /// https://msdn.microsoft.com/en-us/library/7d3d4kd7.aspx
        /// https://msdn.microsoft.com/en-us/library/xcx4b0sd.aspx
        /// </remarks>
        public const string cProductVersion = "2.0.0";

        /// <summary>
        /// The file version append one more digit to the product version, i.e. major.minor.patch.build.
        /// This is used for continues integration builds for all build types.
        /// Use the wild card '*' as build number (i.e. "x.y.z.*"). This instructs visual studio
        /// to use the current time to calculate the build and revision number.
        ///
        /// WIN32 binaries should have a integer numbers only:
        /// http://msdn.microsoft.com/en-us/library/11st8f46%28v=vs.100%29.aspx
        /// </summary>
        /// <remarks>
        /// https://msdn.microsoft.com/en-us/library/7d3d4kd7.aspx
        /// https://msdn.microsoft.com/en-us/library/xcx4b0sd.aspx
        /// </remarks>
        public const string cAssemblyVersion = cProductVersion + ".*";

        /// <summary>
        /// Get the product version together with optional pre-release identifiers
        /// https://msdn.microsoft.com/en-us/library/system.windows.forms.buildinfoattribute(v=vs.80).aspx
        /// </summary>
        public const string cProductVersionInfo =
            "Version " + cProductVersion;

        /// <summary>
        /// Hardcoded values so that we can use the constants in a BuildInfoAttribute. These values
        /// are compiled into the binary.
        /// </summary>
#if (DEBUG)
        public const string cConfiguration = "DEBUG";
#else
        public const string cConfiguration = "Release";
#endif
    }
}
