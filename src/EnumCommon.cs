/*
 * Generic wrappers over Enum.Parse that ignore case unless told otherwise. Parse lets its
 * exceptions through, while TryParse catches any exception, such as from a null or unmatched
 * value, and returns false with result set to default(T).
 */
using System;

public static class EnumCommon
{
    // public static method.
    public static T Parse<T>(string value)
    {
        return Parse<T>(value, true);
    }

    // public static method.
    public static T Parse<T>(string value, bool ignoreCase)
    {
        return (T)Enum.Parse(typeof(T), value, ignoreCase);
    }

    // try to parse enum.
    public static bool TryParse<T>(string value, out T result)
    {
        return TryParse(value, true, out result);
    }

    // try to parse enum.
    public static bool TryParse<T>(string value, bool ignoreCase, out T result)
    {
        bool success = true;

        try
        {
            result = (T)Enum.Parse(typeof(T), value, ignoreCase);
        }
        catch
        {
            result = default(T);
            success = false;
        }

        return success;
    }
}
