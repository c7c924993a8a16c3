/*
 * Wraps Enum.Parse with generic casts and defaults to case-insensitive matching. The TryParse pair
 * turns any exception from parsing into a false result with default(T).
 */
using System;

public static class EnumCommon
{
    public static T Parse<T>(string value)
    {
        return Parse<T>(value, true);
    }

    public static T Parse<T>(string value, bool ignoreCase)
    {
        var result = (T)Enum.Parse(typeof(T), value, ignoreCase);

        return result;
    }

    public static bool TryParse<T>(string value, out T result)
    {
        return TryParse<T>(value, true, out result);
    }

    public static bool TryParse<T>(string value, bool ignoreCase, out T result)
    {
        bool success;

        try
        {
            result = (T)Enum.Parse(typeof(T), value, ignoreCase);
            success = true;
        }
        catch
        {
            result = default(T);
            success = false;
        }

        return success;
    }
}
