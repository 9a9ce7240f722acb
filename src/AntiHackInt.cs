using System;

/// <summary>
/// An int kept in memory only XOR-ed with a per-instance key, so memory scanners do not find the
/// plain value.
/// </summary>
[Serializable]
public class AntiHackInt
{
    private int key;
    private int maskedValue;

    public AntiHackInt()
    {
        key = Guid.NewGuid().GetHashCode();
        maskedValue = key;
    }

    public int p_value
    {
        get { return maskedValue ^ key; }
        set { maskedValue = value ^ key; }
    }
}
