/*
 * Small extension helpers that pick a random list item, copy vectors and colours with one
 * component replaced, switch many objects on or off, and format numbers and lists as strings.
 */
using System.Collections.Generic;
using UnityEngine;

public static class CommonExtensions
{
    /// <summary>
    /// Unity's integer Random.Range excludes its maximum, which gives indices 0..Count-1; an empty
    /// list gives 0, and the indexer then throws.
    /// </summary>
    public static T RandomElement<T>(this IList<T> list)
    {
        return list[Random.Range(0, list.Count)];
    }

    /// <summary>
    /// Vectors are value types, so this and the other Change methods return a changed copy that the
    /// caller must assign.
    /// </summary>
    public static Vector3 ChangeX(this Vector3 vector, float x)
    {
        return new Vector3(x, vector.y, vector.z);
    }

    public static Vector3 ChangeY(this Vector3 vector, float y)
    {
        return new Vector3(vector.x, y, vector.z);
    }

    public static Vector3 ChangeZ(this Vector3 vector, float z)
    {
        return new Vector3(vector.x, vector.y, z);
    }

    public static Vector2 ChangeX(this Vector2 vector, float x)
    {
        return new Vector2(x, vector.y);
    }

    public static Vector2 ChangeY(this Vector2 vector, float y)
    {
        return new Vector2(vector.x, y);
    }

    public static Color ChangeA(this Color color, float a)
    {
        return new Color(color.r, color.g, color.b, a);
    }

    public static void SetActive(this IEnumerable<GameObject> gameObjects, bool active)
    {
        foreach (GameObject gameObject in gameObjects)
        {
            gameObject.SetActive(active);
        }
    }

    /// <summary>
    /// Zero-padded to two digits, so analytics labels sort in numeric order (Day-01, Day-02 ... Day-10).
    /// </summary>
    public static string GetAnalyticsOrder(this int value)
    {
        return value.ToString("00", System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Joins each item's text, e.g. 1, 2, 3 with ',' gives "1,2,3".
    /// </summary>
    public static string ToString<T>(this IEnumerable<T> items, char separator)
    {
        return string.Join(separator.ToString(), items);
    }
}
