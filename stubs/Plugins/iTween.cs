// Stand-in for the iTween plug-in: Hash builds the argument table; the tweens set their end value at
// once ("islocal" honoured); ValueTo calls its "onupdate" method by name with the "to" value;
// shakes and punches do nothing.
using System.Collections;
using UnityEngine;

public class iTween
{
    public enum EaseType { linear, easeOutCirc }

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(args.Length / 2);
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    static bool IsLocal(Hashtable args) { return args.Contains("islocal") && (bool)args["islocal"]; }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        object value = args["position"];
        Vector3 position = value is Transform ? ((Transform)value).position : (Vector3)value;
        if (IsLocal(args)) target.transform.localPosition = position;
        else target.transform.position = position;
    }

    // iTween moves by the amount in the object's own space by default.
    public static void MoveBy(GameObject target, Hashtable args)
    {
        target.transform.Translate((Vector3)args["amount"]);
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        target.transform.localScale = (Vector3)args["scale"];
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        if (args.Contains("onupdate"))
            target.SendMessage((string)args["onupdate"], args["to"], SendMessageOptions.DontRequireReceiver);
    }

    public static void ShakePosition(GameObject target, Hashtable args) { }
    public static void ShakeRotation(GameObject target, Hashtable args) { }
    public static void PunchRotation(GameObject target, Hashtable args) { }
}
