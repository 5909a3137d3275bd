/*
 * String-keyed publish/subscribe hub. Observers are kept per topic in a HashSet, and Notify calls
 * each one synchronously with the given data or with null. Any method creates a topic on first
 * use, so notifying or removing on an unknown topic does nothing harmful.
 */
using System.Collections.Generic;

public class EventManager : Singleton<EventManager>
{

    public delegate void CallBackObserver(object data);

    private Dictionary<string, HashSet<CallBackObserver>> dictObserver = new Dictionary<string, HashSet<CallBackObserver>>();

    public void AddEvent(string topicName, CallBackObserver callbackObserver)
    {
        // A HashSet stores an equal delegate (same method and target) only once, so adding it
        // twice still means one call per Notify.
        CreateListObserverForTopic(topicName).Add(callbackObserver);
    }

    public void RemoveEvent(string topicName, CallBackObserver callbackObserver)
    {
        HashSet<CallBackObserver> listObserver = CreateListObserverForTopic(topicName);
        if (listObserver.Contains(callbackObserver))
        {
            listObserver.Remove(callbackObserver);
        }
    }

    public void Notify(string topicName, object Data)
    {
        HashSet<CallBackObserver> listObserver = CreateListObserverForTopic(topicName);
        // The call order is not defined, and an observer that adds or removes observers of this
        // topic during the loop makes the enumeration throw.
        foreach (var callbackObserver in listObserver)
        {
            callbackObserver.Invoke(Data);
        }
    }
    
    public void Notify(string topicName)
    {
        HashSet<CallBackObserver> listObserver = CreateListObserverForTopic(topicName);
        foreach (var callbackObserver in listObserver)
        {
            callbackObserver.Invoke(null);
        }
    }

    protected HashSet<CallBackObserver> CreateListObserverForTopic(string topicName)
    {
        if (!dictObserver.ContainsKey(topicName))
        {
            dictObserver.Add(topicName, new HashSet<CallBackObserver>());
        }
        return dictObserver[topicName];
    }

}
