// Stand-in for the NotificationCenter messaging helper the scripts use: a plain replacement
// written from its callers here. Observers register for a name; a post hands each of them a
// Notification through SendMessage(name, notification).
using System.Collections.Generic;
using UnityEngine;

public class Notification
{
	public Component sender;
	public string name;
	public object data;

	public Notification(Component sender, string name, object data)
	{
		this.sender = sender;
		this.name = name;
		this.data = data;
	}
}

public class NotificationCenter
{
	internal static NotificationCenter defaultCenter;
	readonly Dictionary<string, List<Component>> observers = new Dictionary<string, List<Component>>();

	public static NotificationCenter DefaultCenter()
	{
		if (defaultCenter == null)
			defaultCenter = new NotificationCenter();
		return defaultCenter;
	}

	public void AddObserver(Component observer, string name)
	{
		List<Component> list;
		if (!observers.TryGetValue(name, out list))
			observers[name] = list = new List<Component>();
		if (!list.Contains(observer))
			list.Add(observer);
	}

	public void PostNotification(Component aSender, string aName) { PostNotification(aSender, aName, null); }

	public void PostNotification(Component aSender, string aName, object aData)
	{
		List<Component> list;
		if (!observers.TryGetValue(aName, out list))
			return;
		list.RemoveAll(o => o == null);
		Notification n = new Notification(aSender, aName, aData);
		foreach (Component observer in list.ToArray())
			observer.SendMessage(aName, n);
	}
}
