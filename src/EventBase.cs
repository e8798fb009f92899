/// <summary>
/// An event handler; MessageEventMgr hands it a message, GameEventMgr any parameter.
/// </summary>
public delegate void HandlerEvent(object param);

/// <summary>
/// The handlers of one event. A handler removed while the event runs still gets this run.
/// </summary>
public class EventBase
{
    private HandlerEvent m_Handlers;

    public void AddEvent(HandlerEvent handler)
    {
        m_Handlers += handler;
    }

    public void DelEvent(HandlerEvent handler)
    {
        m_Handlers -= handler;
    }

    public void Execute(object param)
    {
        if (m_Handlers != null)
        {
            m_Handlers(param);
        }
    }
}
