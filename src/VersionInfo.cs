/// <summary>
/// 版本号 "main.sub.mini"
/// </summary>
public class VersionInfo
{
    /// <summary>
    /// 比较结果: 两个版本第一处不同的位置, None表示相同
    /// </summary>
    public enum VersionState
    {
        None,

        MainVersion,

        SubVersion,

        MiniVersion
    }

    public VersionInfo()
    {
    }

    public VersionInfo(string version)
    {
        this.SetVersion(version);
    }

    public int MainVersion { get; private set; }

    public int SubVersion { get; private set; }

    public int MiniVersion { get; private set; }

    /// <summary>
    /// 缺少或无法解析的部分记为0
    /// </summary>
    public void SetVersion(string version)
    {
        string[] parts = (version ?? string.Empty).Trim().Split('.');
        this.MainVersion = Parse(parts, 0);
        this.SubVersion = Parse(parts, 1);
        this.MiniVersion = Parse(parts, 2);
    }

    static int Parse(string[] parts, int index)
    {
        int value = 0;
        if (index < parts.Length)
        {
            // TryParse sets value to 0 when it fails, so its result can be ignored.
            int.TryParse(parts[index], out value);
        }
        return value;
    }

    /// <summary>
    /// Reports only the first part that differs, not which side is newer: 2.0.0 against 1.9.9 and
    /// 1.9.9 against 2.0.0 both give MainVersion. A null other throws.
    /// </summary>
    public VersionState CompareWith(VersionInfo other)
    {
        if (this.MainVersion != other.MainVersion)
        {
            return VersionState.MainVersion;
        }
        if (this.SubVersion != other.SubVersion)
        {
            return VersionState.SubVersion;
        }
        if (this.MiniVersion != other.MiniVersion)
        {
            return VersionState.MiniVersion;
        }
        return VersionState.None;
    }

    public static VersionState Compare(string left, string right)
    {
        return new VersionInfo(left).CompareWith(new VersionInfo(right));
    }

    public override string ToString()
    {
        // Always prints three parts, so "1.2" comes back as "1.2.0".
        return string.Format("{0}.{1}.{2}", this.MainVersion, this.SubVersion, this.MiniVersion);
    }
}
