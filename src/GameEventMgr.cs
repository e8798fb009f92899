using System.Collections.Generic;

/// <summary>
/// Game events keyed by int id (gold change, hero refresh, loading progress). Any id works; its
/// handler list is made on first use.
/// </summary>
public class GameEventMgr : Singleton<GameEventMgr>
{
    private Dictionary<int, EventBase> m_EventDic = new Dictionary<int, EventBase>();

    public void RegisterEvent(int id, HandlerEvent handler)
    {
        EventBase gameEvent;
        if (!m_EventDic.TryGetValue(id, out gameEvent))
        {
            gameEvent = new EventBase();
            m_EventDic.Add(id, gameEvent);
        }
        gameEvent.AddEvent(handler);
    }

    public void UnRegisterEvent(int id, HandlerEvent handler)
    {
        EventBase gameEvent;
        if (m_EventDic.TryGetValue(id, out gameEvent))
        {
            gameEvent.DelEvent(handler);
        }
    }

    public void ExecuteEvent(int id, object param = null)
    {
        EventBase gameEvent;
        if (m_EventDic.TryGetValue(id, out gameEvent))
        {
            gameEvent.Execute(param);
        }
    }
}
