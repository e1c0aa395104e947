/*
 * Full-screen window base whose hide first hides every shown window, fixed ones only when
 * hideTopBar is set, then runs the callback at once, and with destroyAfterHide drops itself from
 * the cache and calls OnDestroyWindow.
 */
using System;
using UnityEngine;

public abstract class UINormalWindow : Doodle.UIWindowBase
{
    protected UINormalWindow()
    { 
    }
    public override void InternalHide(Action onFinsih = null)
    {
        OnPreHideWindow();
        Doodle.UIManagerBase.Instance.HideAllShowingWindow(windowData.hideTopBar);
        if(onFinsih != null)
        {
            onFinsih();
        }
        if(windowData.destroyAfterHide)
        {
            Doodle.UIManagerBase.Instance.RemoveWindow(Key(), this);
            OnDestroyWindow();
        }
    }
}
