/// <summary>
/// Holds the build version and source revision as compile-time string constants.
/// </summary>
internal class TrimBuildVersion
{
	public const string version = "9.4.0.341";
	public const string revision = "152953";
}
