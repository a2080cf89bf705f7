/*
 * Extension helpers for copying transforms and lists, building comma-prefixed strings, randomly
 * swapping list items in place and summing item percentages.
 */
using System.Collections.Generic;
using UnityEngine;

public static class CustomMethod
{
    public static void CopyTo(this Transform trn, Transform target)
    {
        trn.position = target.position;
        trn.rotation = target.rotation;
        // Scale is copied as local scale while position and rotation are world values, so under
        // differently scaled parents the world sizes can differ.
        trn.localScale = target.localScale;
    }

    /// <summary>
    /// Replaces to's contents with from's elements in order; from must not be null.
    /// </summary>
    public static void CopyT<T>(this List<T> to, List<T> from)
    {
        if (to != null)
            to.Clear();
        else
            to = new List<T>();

        for (int i = 0; i < from.Count; i++)
        {
            to.Add(from[i]);
        }
    }

    /// <summary>
    /// Every element, including the first, is preceded by a comma: {1, 2} gives ",1,2" and an empty
    /// array gives an empty string.
    /// </summary>
    public static string String<T>(this T[] target)
    {
        string str = string.Empty;
        for (int i = 0; i < target.Length; i++)
            str += "," + target[i];

        return str;
    }

    public static string String(this List<ItemPersent> target)
    {
        string str = string.Empty;
        for (int i = 0; i < target.Count; i++)
            str += "," + target[i].type;

        return str;
    }

    /// <summary>
    /// Performs 100 + _count swaps of two random indices, which may coincide, so Shuffle(500) does
    /// 600 swaps; an empty list makes the first index throw.
    /// </summary>
    public static void Shuffle<T>(this List<T> target, int _count)
    {
        int count = 100 + _count;

        for (int i = 0; i < count; i++)
        {
            int first = UnityEngine.Random.Range(0, target.Count);
            int second = UnityEngine.Random.Range(0, target.Count);

            T temp = target[first];
            target[first] = target[second];
            target[second] = temp;
        }
    }

    public static int GetSum(this List<ItemPersent> target)
    {
        int result = 0;

        for (int i = 0; i < target.Count; i++)
            result += target[i].persent;

        return result;
    }
}
