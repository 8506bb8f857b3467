/*
 * General extension methods: array slicing and null-or-empty checks, an in-place shuffle, typed
 * reads from string-keyed dictionaries, finding the n-th occurrence of a pattern, and destroying a
 * runtime mesh instance.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using UnityEngine;

public static class Extensions
{
    public static T[] SubArray<T>( this T[] data, int index, int length)
    {
        T[] result = new T[length];
        // Array.Copy throws when index + length goes past the end of data.
        Array.Copy(data, index, result, 0 , length);
        return result;
    }

    public static bool IsNullOrEmpty(this Array array)
    {
        return array == null || array.Length == 0;
    }

    public static bool IsNullOrEmpty<T>(this List<T> list)
    {
        return list == null || list.Count == 0;
    }

    /// <summary>
    /// Fisher–Yates shuffle that works from the end. Next(n--) draws k from 0 to n-1 before the
    /// decrement, so the slot just fixed can swap with itself. For example, for length 3 it swaps
    /// slot 2 with any of 0–2, then slot 1 with 0–1.
    /// </summary>
    public static void Shuffle<T>(this System.Random rng, T[] array)
    {
        int n = array.Length;
        while (n > 1)
        {
            int k = rng.Next(n--);
            T temp = array[n];
            array[n] = array[k];
            array[k] = temp;
        }
    }

    public static string GetString(this Dictionary<string, object> dict, string key)
    {
        object value = null;
        if( dict.TryGetValue( key, out value ) )
            return value as string;
        return null;
    }

    public static bool TryGetString(this Dictionary<string, object> dict, string key, out string stringRef)
    {
        object value = null;
        // Returns true whenever the key exists, even if the value is not a string; stringRef is
        // then null.
        if (dict.TryGetValue(key, out value))
        {
            stringRef = value as string;
            return true;
        }
        stringRef = null;
        return false;
    }

    /// <summary>
    /// value is used as a regex pattern, and n must be at least 1. Each of the n lazy repeats
    /// records one capture in group 2, so capture n-1 is the n-th occurrence; for example,
    /// "a,b,c".NthIndexOf(",", 2) returns 3. The result is -1 when there are fewer than n.
    /// </summary>
    public static int NthIndexOf(this string target, string value, int n)
    {
        Match m = Regex.Match(target, "((" + value + ").*?){" + n + "}");

        if (m.Success)
            return m.Groups[2].Captures[n - 1].Index;
        else
            return -1;
    }

    public static void DestroyMesh(this MeshFilter meshFilter)
    {
        // Matches GetMeshForEdit: only the runtime per-filter instance is destroyed, and in edit
        // mode the mesh is left as it is.
        if (!Application.isEditor || Application.isPlaying)
        {
            GameObject.DestroyImmediate(meshFilter.mesh);
        }
    }
}
