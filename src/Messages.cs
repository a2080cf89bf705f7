/*
 * Message and listener types for MessageManager. StandardMessage carries a source, a name matched
 * against Listener.ListenFor and a string value, and its subclasses add an index and length, an
 * int or a float. MessageBehaviour takes the messenger from GameData and disables itself when
 * there is none.
 */
using System;
using UnityEngine;

public class StandardMessage
{
	public GameObject MessageSource;
	public string MessageName;
	public string MessageValue;
	public StandardMessage(GameObject s, string n, string v)
	{
		MessageSource = s;
		MessageName = n;
		MessageValue = v;
	}
}

public class ListMessage : StandardMessage
{
	public ListMessage(GameObject s, string n, string v, int i, int l) : base(s, n, v)
	{
		Index = i;
		Length = l;
	}

	public int Index { set; get; }
	public int Length { set; get; }

}

public class IntChangeMessage : StandardMessage
{

	public IntChangeMessage(GameObject s, string n, string v, int i) : base(s, n, v)
	{
		ChangedInt = i;
	}
	public int ChangedInt { set; get; }

}

public class FloatChangeMessage : StandardMessage
{

	public FloatChangeMessage(GameObject s, string n, string v, float f) : base(s, n, v)
	{
		ChangedFloat = f;
	}
	public float ChangedFloat { set; get; }
}

public class Listener
{
	public string ListenFor;
	public GameObject ForwardToObject;
	/// <summary>
	/// BroadcastMessage looks up this method name on the target object and its children.
	/// </summary>
	public string ForwardToMethod;


	public Listener(string lf, GameObject fo, string fm)
	{
		ListenFor = lf;
		ForwardToObject = fo;
		ForwardToMethod = fm;
	}
}



public class MessageBehaviour : MonoBehaviour
{
	protected MessageManager Messenger;

	public void Awake()
	{
        Messenger = GameData.GetInstance.messenger;

        // Without a messenger the component disables itself before OnAwake, and Unity then doesn't
        // call Start while it stays disabled.
        if (Messenger == null)
		{
			enabled = false;
			return;
        }
        OnAwake();

    }
    public void Start()
    {
        OnStart();
    }

    protected virtual void OnAwake()
    {

    }
    protected virtual void OnStart()
    {

    }

}
