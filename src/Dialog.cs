using UnityEngine;

/// <summary>
/// A pop-up window: the manager shows it in the pop-up root and queues it; Escape closes it.
/// </summary>
public abstract class Dialog : Doodle.UIWindowBase
{
    protected Dialog()
    {
        windowData.windowType = UIWindowType.Dialog;
    }

    public override void HandleKeyUp(KeyCode keyCode)
    {
        if (keyCode == KeyCode.Escape)
        {
            Doodle.UIManagerBase.Instance.DismissDialog(Key());
        }
    }
}
