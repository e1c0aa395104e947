/*
 * Concrete manager for the UI root. It logs each state change and forwards a named event by
 * SendMessage to the window that GetGameWindow returns for an id, doing nothing when that is null.
 */
using UnityEngine;

namespace Doodle
{
    /// <summary>
    /// The component that the game's UI root carries.
    /// </summary>
    public class UIManager : UIManagerBase
    {
        public override void OnStateChange(UIWindowBase preWindow, UIWindowBase currentState)
        {
            Debug.Log("UI state change: " + preWindow + " -> " + currentState);
        }

        public override void DispatchEvent(string eventName, int id)
        {
            UIWindowBase window = GetGameWindow(id);
            if (window != null)
            {
                window.gameObject.SendMessage(eventName);
            }
        }
    }
}
