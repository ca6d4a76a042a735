/// <summary>
/// Fixed version label and release name, kept as compile-time string constants.
/// </summary>
public static class Version
{
	public const string versionString = "Version 1.0";
	public const string versionName = "Release";
}
