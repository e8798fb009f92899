/*
 * Maps message IDs, read by reflection from the fields of MessageTypeConstants whose names start
 * with SC_, to one EventBase each; handlers register by ID, and ExecuteMsgEvent passes them the
 * Thrift message object.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Thrift.Protocol;
using NetFramework.Auto;

//消息事件管理类
public class MessageEventMgr : Singleton<MessageEventMgr>
{
	private Dictionary<int, EventBase> m_MsgEventDic;
    
    public MessageEventMgr()
    {
		m_MsgEventDic = new Dictionary<int, EventBase>();
        
        MessageEventInit();
    }
    
    //消息事件初始化 遍历MessageTypeConstants中SC_开头的字段 初始化EventBase
    private void MessageEventInit()
    {
        var fields = typeof(MessageTypeConstants).GetFields(); //反射得到所有字段并遍历
        for (var i = 0; i < fields.Length; ++i)
        {
            var field = fields[i];
			// Only SC_ fields get an entry, so any other ID fails the lookup in every public
			// method and is logged.
			if (field.Name.StartsWith ("SC_"))
            {
                // The field value must be a boxed int or the cast throws; two fields sharing one
                // ID make Add throw.
                m_MsgEventDic.Add((int)field.GetValue(null), new EventBase());
            }
        }
    }
    
    //注册事件
    public void RegisterMsgEvent(int iMsgID, HandlerEvent handler)
    {
		EventBase logicEvent = GetMsgEvent(iMsgID);
        // A missing ID logs an error here, but only a warning when unregistering or executing.
        if (null == logicEvent)
        {
            Debug.LogError(string.Format("RegisterMsgEvent failed! ID: [{0}] ", iMsgID));
            return;
        }
        logicEvent.AddEvent(handler);
    }
    
    //取消注册事件
    public void UnRegisterMsgEvent(int iMsgID, HandlerEvent handler)
    {
		EventBase logicEvent = GetMsgEvent(iMsgID);
        if (null == logicEvent)
        {
            Debug.LogWarning(string.Format("UnRegisterMsgEvent failed! ID: [{0}] ", iMsgID));
            return;
        }
        logicEvent.DelEvent(handler);
    }

	//执行事件
	public void ExecuteMsgEvent(int iMsgID, TBase Msg)
    {
        EventBase logicEvent = GetMsgEvent(iMsgID);
        if (null == logicEvent)
        {
            Debug.LogWarning(string.Format("ExecuteMsgEvent failed! ID: [{0}] ", iMsgID));
            return;
        }
        logicEvent.Execute(Msg);
    }

    //获取消息事件
    private EventBase GetMsgEvent(int iMsgID)
    {
		if (m_MsgEventDic.ContainsKey(iMsgID))
        {
			return m_MsgEventDic[iMsgID];
        }
        return null;
    }
}
