/*
 * Stores named values of any type for an agent; Read returns the type's default when the key is
 * missing or holds another type.
 */
using System.Collections.Generic;

public class BlackBoard
{
    private Dictionary<string, object> data = new Dictionary<string, object>();

    public void Write(string key, object value)
    {
        data[key] = value;
    }

    public T Read<T>(string key)
    {
        if (!data.TryGetValue(key, out object value) || !(value is T))
        {
            return default;
        }

        return (T)value;
    }
}
