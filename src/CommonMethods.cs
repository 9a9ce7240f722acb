using System;
using UnityEngine;

public static class CommonMethods
{
    private const float MIN_RATIO = 0.5625f; // 9:16
    private const float MAX_RATIO = 0.75f; // 3:4
    private const float RATIO_2_1_MIN = 1.9f; // long side over short side: 18:9 and longer, not 16:9

    private static readonly float baseFixedDeltaTime = Time.fixedDeltaTime;

    /// <summary>
    /// Sets the time scale and scales the physics step with it, so slow motion stays smooth.
    /// </summary>
    public static void SetTimeScaleSmoothed(float timeScale)
    {
        Time.timeScale = timeScale;
        if (timeScale > 0f)
        {
            Time.fixedDeltaTime = baseFixedDeltaTime * timeScale;
        }
    }

    public static CustomYieldInstruction WaitForUnscaledSeconds(float seconds)
    {
        return new WaitForSecondsRealtime(seconds);
    }

    public static bool IsPortrait()
    {
        return Screen.height > Screen.width;
    }

    /// <summary>
    /// Maps the short-to-long screen side ratio onto 0..1 between 0.5625 (9:16, factor 0) and
    /// 0.75 (3:4, factor 1); clamped to 0..1 only when asked.
    /// </summary>
    public static float GetRatioFactor(bool clamped)
    {
        float ratio = IsPortrait() ? (float)Screen.width / Screen.height : (float)Screen.height / Screen.width;
        float factor = (ratio - MIN_RATIO) / (MAX_RATIO - MIN_RATIO);
        return clamped ? Mathf.Clamp01(factor) : factor;
    }

    public static bool Is2_1Ratio()
    {
        float longSide = Mathf.Max(Screen.width, Screen.height);
        float shortSide = Mathf.Min(Screen.width, Screen.height);
        return shortSide > 0 && longSide / shortSide >= RATIO_2_1_MIN;
    }

    public static Vector3 Vector3Multiply(Vector3 a, Vector3 b)
    {
        return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
    }

    public static string CombineUrl(string baseUrl, string part)
    {
        return baseUrl.TrimEnd('/') + "/" + part.TrimStart('/');
    }

    public static T GetRandomEnum<T>() where T : struct, Enum
    {
        T[] values = (T[])Enum.GetValues(typeof(T));
        return values[UnityEngine.Random.Range(0, values.Length)];
    }

    public static string GetUserID()
    {
        return Guid.NewGuid().ToString();
    }

    /// <summary>
    /// Label of a retention day for analytics, ordered like the engagement labels: Day-00, Day-01 ...
    /// </summary>
    public static string GetSelbeDorOrder(int days)
    {
        return "Day-" + days.GetAnalyticsOrder();
    }
}
