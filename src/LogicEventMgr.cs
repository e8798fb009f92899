/*
 * Keeps one EventBase per ELoigc_Event value, built once by reflection when the singleton is
 * constructed, so register, unregister and execute calls for the same value all reach the same
 * handler list.
 */
using System.Collections.Generic;
using UnityEngine;
//逻辑事件管理类
public class LogicEventMgr : Singleton<LogicEventMgr>
{
    private Dictionary<ELoigc_Event, EventBase> m_LogicEventDic;
    
    public LogicEventMgr()
    {
        m_LogicEventDic = new Dictionary<ELoigc_Event, EventBase>();
        
		LogicEventInit();
    }

    //逻辑事件初始化 遍历ELoigc_Event 初始化EventBase
    private void LogicEventInit()
    {
        // An enum's GetFields also returns its instance value__ field, typed as the underlying
        // integer; the type check below keeps only the named members.
        var fields = typeof(ELoigc_Event).GetFields();  //反射得到所有字段并遍历
        for (var i = 0; i < fields.Length; ++i)
        {
            var field = fields[i];
            if (field.FieldType == typeof(ELoigc_Event))
            {
                // GetValue(null) reads each static member; two members sharing one value would
                // make Add throw.
                m_LogicEventDic.Add((ELoigc_Event)field.GetValue(null), new EventBase());
            }
        }
    }
    
    //注册事件
    public void RegisterLogicEvent(ELoigc_Event eEvent, HandlerEvent handler)
    {
        EventBase logicEvent = GetLogicEvent(eEvent);
        // The lookup fails only for a value outside the enum's declared members, since every
        // declared one was added at construction.
        if (null == logicEvent)
        {
            Debug.LogError(string.Format("RegisterLogicEvent failed! Event: [{0}] ", eEvent));
            return;
        }
        logicEvent.AddEvent(handler);
    }

    //取消注册事件
    public void UnRegisterLogicEvent(ELoigc_Event eEvent, HandlerEvent handler)
    {
        EventBase logicEvent = GetLogicEvent(eEvent);
        if (null == logicEvent)
        {
            Debug.LogWarning(string.Format("UnRegisterLogicEvent failed! Event: [{0}] ", eEvent));
            return;
        }
        logicEvent.DelEvent(handler);
    }

    //执行事件
    public void ExecuteLogicEvent(ELoigc_Event eEvent, System.Object param)
    {
        EventBase logicEvent = GetLogicEvent(eEvent);
        if (null == logicEvent)
        {
            Debug.LogWarning(string.Format("ExecuteLogicEvent failed! Evnet: [{0}] ", eEvent));
            return;
        }
        logicEvent.Execute(param);
    }

	//获取逻辑事件
	private EventBase GetLogicEvent(ELoigc_Event eEvent)
	{
        if (m_LogicEventDic.ContainsKey(eEvent))
        {
			return m_LogicEventDic[eEvent];
        }
        return null;
	}
}
