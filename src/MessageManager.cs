/*
 * Name-based message hub: listeners are added to one list and never removed, and SendToListeners
 * forwards a message by BroadcastMessage to every listener whose ListenFor equals its name,
 * skipping listeners without a target object.
 */
using UnityEngine;
using System.Collections.Generic;

public class MessageManager : MonoBehaviour
{

	static MessageManager manager;
	public static MessageManager GetInstance { get { return manager; } }
	List<Listener> listeners = new List<Listener> ();

	void Awake ()
	{
		manager = this;
	}

	public void RegisterListener (Listener l)
	{
		listeners.Add (l);
	}

	public void SendToListeners (StandardMessage m)
	{
		List<Listener> grist = listeners.FindAll (delegate(Listener l) {
			return l.ListenFor == m.MessageName;
		});
		foreach (Listener l in grist)
		{
			if (l.ForwardToObject != null)
			{
				l.ForwardToObject.BroadcastMessage (l.ForwardToMethod, m, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
