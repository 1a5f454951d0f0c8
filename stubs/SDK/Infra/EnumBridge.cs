// Stand-in for the records-management SDK and its server: plain and in memory, written from its callers.
using System;

namespace IXVEVO.GARROLOR.SDK
{
    /// <summary>
    /// Takes a value of an enum of the same name from another assembly (the service model's copy
    /// of an SDK enum) as the SDK enum: by member name, else by number.
    /// </summary>
    internal static class EnumBridge
    {
        internal static T To<T>(System.Enum value) where T : struct
        {
            if (value == null)
                return default(T);
            if (value is T)
                return (T)(object)value;
            T parsed;
            if (System.Enum.TryParse(value.ToString(), out parsed) && System.Enum.IsDefined(typeof(T), parsed))
                return parsed;
            return (T)System.Enum.ToObject(typeof(T), Convert.ToInt64(value));
        }
    }
}
