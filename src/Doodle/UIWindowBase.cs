using System;
using System.Collections.Generic;
using UnityEngine;

namespace Doodle
{
    public delegate void StateChangeListener(UIWindowBase currentWindow);

    public abstract class UIWindowBase : MonoBehaviour
    {
        // Windows that StaticShow shows without a manager, by prefab path.
        private static Dictionary<string, UIWindowBase> tempWindows = new Dictionary<string, UIWindowBase>();

        public WindowCoreData windowData = new WindowCoreData();
        public WindowNavigationData NavigationData;
        public bool Enable;
        public int MinDepth;
        public bool IsClonedCopy;

        /// <summary>
        /// The window's id, under which the manager caches it.
        /// </summary>
        public abstract int Key();

        public static UIWindowBase GetTempWindow(string prefabPath)
        {
            UIWindowBase window;
            tempWindows.TryGetValue(prefabPath, out window);
            return window;
        }

        public static void AddTempWindow(string prefabPath, UIWindowBase window)
        {
            tempWindows[prefabPath] = window;
        }

        public void InternalShow(UIManagerBase manager, bool isBack, WindowCoreData showData)
        {
            ShowDirectly(showData);
        }

        /// <summary>
        /// No data means the window's own.
        /// </summary>
        public void ShowDirectly(WindowCoreData showData)
        {
            NGUITools.SetActive(gameObject, true);
            Enable = true;
            OnShowWindow(showData == null ? windowData : showData);
        }

        /// <summary>
        /// Hides only this window, then calls onFinsih.
        /// </summary>
        public virtual void InternalHide(Action onFinsih = null)
        {
            OnPreHideWindow();
            NGUITools.SetActive(gameObject, false);
            Enable = false;
            OnHideWindow();
            if (onFinsih != null)
            {
                onFinsih();
            }
        }

        public virtual void OnPreHideWindow()
        {
        }

        public virtual void OnShowWindow(WindowCoreData showData)
        {
        }

        public virtual void OnHideWindow()
        {
        }

        public virtual void OnAddColliderBg(GameObject bg)
        {
        }

        /// <summary>
        /// Destroys the window's object only: DestroyAllWindow enumerates the manager's tables
        /// while it calls this.
        /// </summary>
        public virtual void OnDestroyWindow()
        {
            Destroy(gameObject);
        }

        /// <summary>
        /// The device's back key arrives as Escape, which goes back one step on a window that has
        /// a way back.
        /// </summary>
        public virtual void HandleKeyUp(KeyCode keyCode)
        {
            if (keyCode == KeyCode.Escape && NavigationData != null)
            {
                UIManagerBase.Instance.GoPreWindow();
            }
        }
    }
}
