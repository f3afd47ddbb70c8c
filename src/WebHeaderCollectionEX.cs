/*
 * Adds a lookup of a single header value by exact name to WebHeaderCollection.
 */
using System.Net;
using UnityEngine;

public static class WebHeaderCollectionEX
{
    /// <summary>
    /// key에 매칭되는 value를 return
    /// </summary>
    public static string GetValueByKey(this WebHeaderCollection header, string key)
    {
        // Returns the first ordinal, case-sensitive match; with no match it returns an empty
        // string, and a null key throws.
        for(int i = 0; i<header.Count; i++)
        {
            if(key.Equals(header.GetKey(i)))
                return header.Get(i);
        }
        return string.Empty;
    }
}
