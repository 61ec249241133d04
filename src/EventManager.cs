/*
 * Routes network messages by string name to listeners that take a command code and a byte payload.
 * One persistent instance, chosen in Awake, owns a name-to-event table that all the static calls
 * go through. StartListening and TriggerEvent use instance without a null check, so they must run
 * after that Awake. A second table remembers listeners for each MonoBehaviour, so that one
 * StopListening(behaviour) call can detach them together.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using CYDARIA.Packet;

using System;
using System.Runtime.CompilerServices;
using TaldaLor.Protocol;


public class EventManager : MonoBehaviour
{

    #region NetworkEvent

    /// <summary>
    /// A concrete subclass is needed because Unity's two-argument UnityEvent is abstract; listeners
    /// receive the command value and the raw byte stream passed to TriggerEvent.
    /// </summary>
    public class NetworkEvent : UnityEvent<uint, byte[]>
    {
    }

    // 이벤트 추가시 여기 추가
    #endregion

    private Dictionary<string, NetworkEvent> eventDictionary;
    private static EventManager eventManager;
    /// <summary>
    /// Listeners recorded for each behaviour by event name, read only by StopListening(behaviour);
    /// it holds at most one listener per name for each behaviour.
    /// </summary>
    private Dictionary<MonoBehaviour, Dictionary<string, UnityAction<uint, byte[]>>> eventDictionary2 = new Dictionary<MonoBehaviour, Dictionary<string, UnityAction<uint, byte[]>>>();
    public static EventManager instance
    {
        get
        {
            return eventManager;
        }
    }

    private void Awake()
    {
        // Any later EventManager destroys its own GameObject, so the first one stays the only
        // instance.
        if ((UnityEngine.Object)EventManager.eventManager != (UnityEngine.Object)null)
        {
            UnityEngine.Object.DestroyImmediate((UnityEngine.Object)this.gameObject);
        }
        else
        {
            // The surviving instance outlives scene loads, and its table is created before the
            // static field is set, so instance never exposes a null table.
            UnityEngine.Object.DontDestroyOnLoad((UnityEngine.Object)this);
            this.Init();
            EventManager.eventManager = this;
        }


    }



    void Start()
    {
    }

    void Init()
    {
        if ((object)this.eventDictionary == null)
        {
            this.eventDictionary = new Dictionary<string, NetworkEvent>();
        }
    }

    public static void StartListening(string eventName, UnityAction<uint, byte[]> listener)
    {
        EventManager.NetworkEvent networkEvent = (EventManager.NetworkEvent)null;
        if (EventManager.instance.eventDictionary.TryGetValue(eventName, out networkEvent))
        {
            networkEvent.AddListener(listener);
        }
        else
        {
            networkEvent = new EventManager.NetworkEvent();
            networkEvent.AddListener(listener);
            EventManager.instance.eventDictionary.Add(eventName, networkEvent);
        }
    }

    /// <summary>
    /// Registers the listener the same way as the two-argument overload, then records it under the
    /// behaviour. If the behaviour already recorded this name, the new listener still joins the
    /// event but is not recorded, so StopListening(behaviour) will not detach it.
    /// </summary>
    public static void StartListening(MonoBehaviour behaviour, string eventName, UnityAction<uint, byte[]> listener)
    {
        EventManager.NetworkEvent networkEvent = (EventManager.NetworkEvent)null;
        if (EventManager.instance.eventDictionary.TryGetValue(eventName, out networkEvent))
        {
            networkEvent.AddListener(listener);
        }
        else
        {
            networkEvent = new EventManager.NetworkEvent();
            networkEvent.AddListener(listener);
            EventManager.instance.eventDictionary.Add(eventName, networkEvent);
        }
        if (EventManager.instance.eventDictionary2.ContainsKey(behaviour))
        {
            if (!EventManager.instance.eventDictionary2[behaviour].ContainsKey(eventName))
            {
                EventManager.instance.eventDictionary2[behaviour].Add(eventName, listener);
            }
        }
        else
        {
            Dictionary<string, UnityAction<uint, byte[]>> tempDictionary = new Dictionary<string, UnityAction<uint, byte[]>>();
            tempDictionary.Add(eventName, listener);
            EventManager.instance.eventDictionary2.Add(behaviour, tempDictionary);
        }
    }

    /// <summary>
    /// Returns quietly when no manager exists. An unknown name or an unregistered listener changes
    /// nothing, and the event stays in the table even after its last listener is removed.
    /// </summary>
    public static void StopListening(string eventName, UnityAction<uint, byte[]> listener)
    {
        if ((UnityEngine.Object)EventManager.eventManager == (UnityEngine.Object)null)
        {
            return;
        }
        EventManager.NetworkEvent networkEvent = (EventManager.NetworkEvent)null;

        if (EventManager.instance.eventDictionary.TryGetValue(eventName, out networkEvent))
        {
            networkEvent.RemoveListener(listener);
        }
    }

    public static void StopListening(MonoBehaviour behaviour)
    {
        if ((UnityEngine.Object)EventManager.eventManager == (UnityEngine.Object)null)
        {
            return;
        }
        
        Dictionary<string, UnityAction<uint, byte[]>> tempDictionary = new Dictionary<string, UnityAction<uint, byte[]>>();
        // For each name recorded under the behaviour, the matching listener is removed, and then
        // the behaviour's whole record is dropped. A behaviour that never registered through the
        // three-argument overload is ignored.
        if (EventManager.instance.eventDictionary2.TryGetValue(behaviour, out tempDictionary))
        {
            Dictionary<string, UnityAction<uint, byte[]>>.Enumerator e = tempDictionary.GetEnumerator();
            while (e.MoveNext()) {
                StopListening(e.Current.Key, e.Current.Value);
            }
            EventManager.instance.eventDictionary2.Remove(behaviour);
        }
    }

    /// <summary>
    /// Invokes every listener on the named event synchronously with cmd and stream. A name with no
    /// registration is ignored, and with the default arguments listeners get 0 and a null stream.
    /// </summary>
    public static void TriggerEvent(string eventName, uint cmd = 0, byte[] stream = null)
    {


        EventManager.NetworkEvent networkEvent = (EventManager.NetworkEvent)null;


        if (EventManager.instance.eventDictionary.TryGetValue(eventName, out networkEvent))
        {
            networkEvent.Invoke(cmd, stream);
        }
    }
}
