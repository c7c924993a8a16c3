using UnityEngine;

/// <summary>
/// コンポーネント取得の補助。
/// </summary>
public static class UnityDevelopUtility<T> where T : Component
{
    /// <summary>
    /// True when the object has no T.
    /// </summary>
    public static bool GetComponentNullCheck(GameObject obj)
    {
        return obj.GetComponent<T>() == null;
    }
}
