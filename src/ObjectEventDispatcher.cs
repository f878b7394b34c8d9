using System.Collections.Generic;

/// <summary>
/// One dispatcher for the whole game, keeping one UEventListener per event name.
/// </summary>
public class ObjectEventDispatcher
{
    public static ObjectEventDispatcher dispatcher = new ObjectEventDispatcher();

    Dictionary<string, UEventListener> m_vListener = new Dictionary<string, UEventListener>();

    public UEventListener.EventListenerDelegate addEventListener(string eventType, UEventListener.EventListenerDelegate callback)
    {
        if (!m_vListener.ContainsKey(eventType))
        {
            m_vListener.Add(eventType, new UEventListener());
        }
        m_vListener[eventType].OnEvent += callback;
        return callback;
    }

    public void removeEventListener(string eventType, UEventListener.EventListenerDelegate callback)
    {
        // Delegates compare by target and method, so a fresh method group removes the one added.
        if (m_vListener.ContainsKey(eventType))
        {
            m_vListener[eventType].OnEvent -= callback;
        }
    }

    public void dispatchEvent(UEvent evt, object sender)
    {
        if (m_vListener.ContainsKey(evt.eventType))
        {
            m_vListener[evt.eventType].Excute(evt);
        }
    }
}
