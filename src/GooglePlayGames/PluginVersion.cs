/*
 * Groups fixed plugin identifiers and numeric codes as compile-time constants for other code to
 * read.
 */
namespace GooglePlayGames
{
    public class PluginVersion
    {
        public const string VersionKeyCPP = "00911";
        public const string VersionKeyU5 = "00915";

        public const int VersionInt = 2336;

        public const string VersionString = "0.9.20";

        public const string VersionKey = "00920";

        public const int MinGmsCoreVersionCode = 0;
    }
}
