/*
 * Wraps a C# event so that callers can subscribe handlers and fire them with a UEvent. Excute does
 * nothing when no handler is subscribed.
 */
using UnityEngine;
using DG.Tweening;


public class UEventListener
{
    //回调
    public delegate void EventListenerDelegate(UEvent evt);
    public delegate void OneItemTouchDelegate(GameObject obj, OneItemData tData);
    public delegate void SkillTouchDelegate(GameObject obj, SkillData tData);

    //监听事件,添加自行修改
    public event EventListenerDelegate OnEvent;

    public void Excute(UEvent evt)
    {
        if (OnEvent!=null)
        {
            OnEvent(evt);
        }
    }
}
