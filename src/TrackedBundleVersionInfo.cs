/*
 * One released version of the app: its version text and its place in the release history.
 */
public class TrackedBundleVersionInfo
{
    public readonly string version;
    public readonly int index;

    public TrackedBundleVersionInfo(string version, int index)
    {
        this.version = version;
        this.index = index;
    }

    public override string ToString()
    {
        return version;
    }
}
