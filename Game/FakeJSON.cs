/*
 * Parses one flat, brace-wrapped list of key: value pairs by plain string scanning into two
 * parallel lists, where Key[i] pairs with Value[i]. Parse hands the text to ParseFakeJSON, which
 * loops over ParseKey and ParseValue. Both return a trimmed token and move the shared current
 * string forward to the next delimiter. Keys and values keep their raw text, quotes included, and
 * GetValue finds them by list position.
 */
using System;
using System.Collections.Generic;

public class FakeJSON
{
    public List<string> Key;
    public List<string> Value;

    private FakeJSON()
    {
        Key = new List<string>();
        Value = new List<string>();
    }
    private static string ParseKey(ref string current)
    {
        int next = current.IndexOf(":");
        if (next == -1)
        {
            throw new FormatException("Token : not found");
        }

        string key = current.Substring(0, next);
        // The ':' stays at the start of current so that the caller's check can find it and skip
        // it.
        current = current.Substring(next);

        return key.Trim();
    }
    private static string ParseValue(ref string current)
    {
        // A value ends at the first comma, or else at '}'. For example, from  3, "n": x} the value
        // is 3 and current keeps , "n": x}.
        int next = current.IndexOf(",");

        if (next == -1)
        {
            next = current.IndexOf("}");
            if (next == -1)
            {
                throw new FormatException("Token , not found");
            }
        }

        string value = current.Substring(0, next);
        current = current.Substring(next);

        return value.Trim();
    }
    private static FakeJSON ParseFakeJSON(string current)
    {
        FakeJSON json = new FakeJSON();
        int pos = current.IndexOf("{");
        if (pos == -1)
        {
            throw new FormatException("Token { not found");
        }
        current = current.Substring(pos + 1);

        while (true)
        {
            // First parse key
            json.Key.Add(ParseKey(ref current));

            // Check :
            pos = current.IndexOf(":");
            if (pos == -1)
            {
                throw new FormatException("Token : not found");
            }
            current = current.Substring(pos + 1);

            // Then parse value
            json.Value.Add(ParseValue(ref current));

            // Shall we continue?
            pos = current.IndexOf(",");
            if (pos != -1)
            {
                current = current.Substring(pos + 1);
            }
            else
            {
                break;
            }
        }

        // Check }
        if (current.IndexOf("}") == -1)
        {
            throw new FormatException("Token } not found");
        }

        return json;
    }
    public static FakeJSON Parse(string json)
    {
        return ParseFakeJSON(json);
    }

    /// <summary>
    /// With duplicate keys the first one wins; a key matches bare or quoted. A missing key gives
    /// string.Empty, not null.
    /// </summary>
    public string GetValue(string key)
    {
        int index = Key.IndexOf(key);
        // Keys are stored with their quotes, callers ask by the bare name ("item").
        if (index == -1) index = Key.IndexOf("\"" + key + "\"");

        if (index != -1)
        {
            return Value[index];
        }

        return string.Empty;
    }
}
