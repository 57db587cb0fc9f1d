/*
 * Converts text to T after unwrapping Nullable: strings go through StringUtil.aek, enums and Guids
 * get their own parsing, and other types use invariant-culture Convert.ChangeType.
 */
using System;
using System.Globalization;

internal static class ValueParser
{
    private static T ParseOrDefault<T>(string text, T defaultValue)
    {
        Type targetType = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);

        if (targetType == typeof(string))
            return (T)(object)StringUtil.aek(text);

        if (targetType.IsEnum)
        {
            if (Enum.IsDefined(targetType, text))
                return (T)Enum.Parse(targetType, text, ignoreCase: true);
            // defaultValue covers only undefined enum names; other failures throw.
            return defaultValue;
        }

        if (targetType == typeof(Guid))
            return (T)(object)new Guid(text);

        return (T)Convert.ChangeType((object)text, targetType, CultureInfo.InvariantCulture);
    }
}
