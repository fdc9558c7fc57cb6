using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Passes notifications by name: a post calls the method of that name on each observer registered
/// for it. The default centre lives on its own object, made when first asked for.
/// </summary>
public class NotificationCenter : MonoBehaviour
{
    static NotificationCenter defaultCenter;
    Dictionary<string, List<Component>> observers = new Dictionary<string, List<Component>>();

    public static NotificationCenter DefaultCenter
    {
        get
        {
            if (!defaultCenter)
                defaultCenter = new GameObject("Default Notification Center").AddComponent<NotificationCenter>();
            return defaultCenter;
        }
    }

    public void AddObserver(Component observer, string name)
    {
        if (!observers.ContainsKey(name))
            observers[name] = new List<Component>();
        if (!observers[name].Contains(observer))
            observers[name].Add(observer);
    }

    public void PostNotification(Component sender, string name)
    {
        if (!observers.ContainsKey(name))
            return;

        // A copy, so that an observer may register while the post runs.
        foreach (Component observer in observers[name].ToArray())
        {
            if (observer)
                observer.SendMessage(name);
        }
    }
}
