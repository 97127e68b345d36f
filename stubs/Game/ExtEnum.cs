// Stands in for the game's ExtEnum<T>: named values that can be registered at run time.
using System.Collections.Generic;

public class ExtEnumType
{
    public List<string> entries = new List<string>();
}

public class ExtEnum<T>
{
    public static ExtEnumType values = new ExtEnumType();

    public readonly string value;
    public int index = -1;

    public ExtEnum(string value, bool register = false)
    {
        this.value = value;
        if (register && !values.entries.Contains(value))
            values.entries.Add(value);
        index = values.entries.IndexOf(value);
    }

    public int Index => index;

    public void Unregister()
    {
        values.entries.Remove(value);
        index = -1;
    }

    public override string ToString() => value;
    public override bool Equals(object obj) => obj is ExtEnum<T> other && other.value == value;
    public override int GetHashCode() => value == null ? 0 : value.GetHashCode();

    public static bool operator ==(ExtEnum<T> a, ExtEnum<T> b) => ReferenceEquals(a, b) || (a is not null && a.Equals(b));
    public static bool operator !=(ExtEnum<T> a, ExtEnum<T> b) => !(a == b);
}
