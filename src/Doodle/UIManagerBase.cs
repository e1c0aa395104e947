/*
 * Owns every NGUI window of the scene: windows are cached by integer id, parented under a fixed,
 * pop-up or normal root chosen by window type, and tracked as shown, current, or queued dialogs.
 * ShowWindow asks MakeWindowReady for a cached, loaded or cloned instance with its collider
 * backdrop, then shows it beside the others, stacks it as a dialog, or swaps it in as the current
 * window through GoNextWindow. Swapping stores navigation data that GoPreWindow reads to return.
 * Depths put each newly shown window above its root's panels, and every swap reaches OnStateChange
 * and the registered listeners.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

namespace Doodle
{
    /// <summary>
    /// Subclasses supply OnStateChange, called on each swap of the current window, and
    /// DispatchEvent; Unity adds a UIEventManager to this GameObject when this component is added.
    /// </summary>
    [RequireComponent(typeof(UIEventManager))]
    public abstract class UIManagerBase : Singleton<UIManagerBase>
    {
        /// <summary>
        /// Depth floors per root used by AdjustBaseWindowDepth: a window gets one more than the
        /// highest active panel depth under its root, but never less than its root's floor, so
        /// pop-ups start at 150, fixed windows at 100 and normal windows at 2.
        /// </summary>
        const int fixedWindowDepth = 100;
        const int popUpWindowDepth = 150;
        const int normalWindowDepth = 2;

        //ui commonly used components
        public Transform UIRoot;
        /// <summary>
        /// The roots are not serialized, so they are not kept in the scene; InitUIManagerBase
        /// creates each one that is still null as a child of UIRoot.
        /// </summary>
        [System.NonSerialized]
        public Transform UINormalWindowRoot;
        [System.NonSerialized]
        public Transform UIPopUpWindowRoot;
        [System.NonSerialized]
        public Transform UIFixedWidowRoot;
        [System.NonSerialized]
        public Transform UITempWindowRoot;

        /// <summary>
        /// When assigned, it is hidden and made fully transparent during initialization.
        /// </summary>
        public UIPanel MaskPanel;

        /// <summary>
        /// Atlas for the backdrop sprite that MakeWindowReady adds to windows with the WithBg
        /// collider mode; Normal mode uses a bare widget instead.
        /// </summary>
        public UIAtlas maskAtlas;
        // 定义所有UI窗口，以窗口ID为索引，避免重复加载UI;
        protected Dictionary<int, UIWindowBase> dicAllWindows = new Dictionary<int, UIWindowBase>();
        /// <summary>
        /// Windows shown outside the dialog list, keyed by the id given to ShowWindow or, for a
        /// non-positive id, by the window's Key().
        /// </summary>
        protected Dictionary<int, UIWindowBase> dicShownWindows = new Dictionary<int, UIWindowBase>();
        /// <summary>
        /// The window that last replaced the others through GoNextWindow or GoPreWindow; null until
        /// the first such swap, and it receives Escape when no dialog is open.
        /// </summary>
        protected UIWindowBase currentState;

        /// <summary>
        /// Dialogs in the order shown; the last entry gets Escape. Destroyed entries compare equal
        /// to null under Unity's overloaded equality and are pruned by Update and DismissDialog.
        /// </summary>
        private List<UIWindowBase> dialogQueue = new List<UIWindowBase>();
        /// <summary>
        /// Orders windows by MinDepth, lowest first, for the navigation snapshot.
        /// </summary>
        protected CompareBaseWindow compareWindowFun = new CompareBaseWindow();
        public abstract void OnStateChange(UIWindowBase preWindow, UIWindowBase currentState);
        public abstract void DispatchEvent(string eventName, int id);

        /// <summary>
        /// Called with the new current window after OnStateChange on every swap.
        /// </summary>
        private event StateChangeListener stateChangeListeners;
        #region unity files
        /// <summary>
        /// The first instance becomes the singleton and builds its roots and cache; any later
        /// instance destroys its own GameObject, so a second manager never touches the shared
        /// state. A repeated Awake on the singleton does nothing.
        /// </summary>
        protected override void Awake()
        {
            if (_instance == null)
            {
                _instance = this;
                Debug.Log("==========");
                Debug.Log("==========");
                InitUIManagerBase();
                InitOnAwake();
            }
            else if (_instance != this)
            {
                Debug.LogWarning(_instance.name + "already created, destroy this new one!");
                Destroy(gameObject);
                return;
            }
        }

        /// <summary>
        /// Clears the caches first, then makes sure UIRoot and all three type roots exist, since
        /// the window adoption below parents each window under one of them.
        /// </summary>
        void InitUIManagerBase()
        {
            ClearUIManager();

            if (UIRoot == null)
            {
                UIRoot = this.transform;
            }
            #region WindowRoot
            if (UIFixedWidowRoot == null)
            {
                UIFixedWidowRoot = new GameObject("UIFixedWidowRoot").transform;
                GameHelper.AddChildToTarget(UIRoot, UIFixedWidowRoot);
                GameHelper.ChangeChildLayer(UIFixedWidowRoot, UIRoot.gameObject.layer);
            }

            if (UIPopUpWindowRoot == null)
            {
                UIPopUpWindowRoot = new GameObject("UIPopUpWindowRoot").transform;
                GameHelper.AddChildToTarget(UIRoot, UIPopUpWindowRoot);
                GameHelper.ChangeChildLayer(UIPopUpWindowRoot, UIRoot.gameObject.layer);
            }


            if (UINormalWindowRoot == null)
            {
                UINormalWindowRoot = new GameObject("UINormalWindowRoot").transform;
                GameHelper.AddChildToTarget(UIRoot, UINormalWindowRoot);
                GameHelper.ChangeChildLayer(UINormalWindowRoot, UIRoot.gameObject.layer);
            }
            #endregion

            // Windows already placed under this object are cached by Key(), moved to their type's
            // root and deactivated, so none shows until asked; a later window with the same Key()
            // replaces the earlier one in the cache. GetComponentsInChildren without arguments
            // skips inactive objects, so windows placed inactive are not adopted.
            UIWindowBase[] windowArray = transform.GetComponentsInChildren<UIWindowBase>();
            foreach (UIWindowBase window in windowArray)
            {
                dicAllWindows[window.Key()] = window;
                var winRoot = GetTargetRoot(window.windowData.windowType);
                GameHelper.AddChildToTarget(winRoot, window.gameObject.transform);
                NGUITools.SetActive(window.gameObject, false);
            }

            if (MaskPanel != null)
            {
                NGUITools.SetActive(MaskPanel.gameObject, false);
                MaskPanel.alpha = 0;
            }
        }


        /// <summary>
        /// 清除UIManager的一些状态，不销毁窗口
        /// </summary>
        protected virtual void ClearUIManager()
        {
            // Only empties the cache and shown set; an override runs from InitUIManagerBase before
            // the roots are built.
            if (dicAllWindows != null)
            {
                dicAllWindows.Clear();
            }
            if (dicShownWindows != null)
            {
                dicShownWindows.Clear();
            }

        }

        #endregion

        #region 关闭/销毁窗口

        /// <summary>
        /// Runs OnDestroyWindow on every cached window, then empties the cache and shown set, so
        /// the next ShowWindow for any id loads a new instance.
        /// </summary>
        public virtual void DestroyAllWindow()
        {
            foreach (KeyValuePair<int, UIWindowBase> node in dicAllWindows)
            {
                node.Value.OnDestroyWindow();
            }

            dicAllWindows.Clear();
            dicShownWindows.Clear();
        }

        /// <summary>
        /// Runs OnDestroyWindow on each shown window and empties the shown set; dialogs live in
        /// dialogQueue and are not reached here.
        /// </summary>
        public virtual void DestroyAllShowingWindow()
        {
            foreach (KeyValuePair<int, UIWindowBase> node in dicShownWindows)
            {
                node.Value.OnDestroyWindow();
            }

            dicShownWindows.Clear();
        }

        /// <summary>
        /// 移除状态从全体UI状态的列表中
        /// </summary>
        /// <param name="state"></param>
        public void RemoveWindow(int id, UIWindowBase state)
        {
            // Only the cache entry goes; the GameObject is left as it is, and the next
            // MakeWindowReady for this id loads a new instance.
            if (dicAllWindows.ContainsKey(id))
            {
                dicAllWindows.Remove(id);
            }
        }

        /// <summary>
        /// Deactivates the GameObject and removes the id from the shown set without touching Enable
        /// or calling OnHideWindow as HideAllShowingWindow does; a null window returns early and
        /// leaves the set unchanged.
        /// </summary>
        public void HideWindow(int id, UIWindowBase state)
        {
            if (state == null) return;
            NGUITools.SetActive(state.gameObject, false);
            if (dicShownWindows.ContainsKey(id))
            {
                dicShownWindows.Remove(id);
            }
        }

        /// <summary>
        /// Fixed windows are kept unless includeFixed is true; every other shown window is
        /// disabled, deactivated and told OnHideWindow. Keys are collected and removed after the
        /// loop because a Dictionary cannot change while it is enumerated. Example: shown {1:
        /// Normal, 2: Fixed} with includeFixed false hides only 1 and leaves {2: Fixed}.
        /// </summary>
        public void HideAllShowingWindow(bool includeFixed = false)
        {
            List<int> toRemove = new List<int>();
            foreach (var node in dicShownWindows)
            {
                if (node.Value.windowData.windowType == UIWindowType.Fixed && !includeFixed)
                {
                    continue;
                }
                toRemove.Add(node.Key);
                node.Value.Enable = false;
                NGUITools.SetActive(node.Value.gameObject, false);
                node.Value.OnHideWindow();
            }
            if (toRemove.Count > 0)
            {
                for (int i = 0; i < toRemove.Count; i++)
                {
                    dicShownWindows.Remove(toRemove[i]);
                }
            }
        }
        #endregion

        /// <summary>
        /// 得到对应Id的UI状态
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public virtual UIWindowBase GetGameWindow(int id)
        {
            if (dicAllWindows.ContainsKey(id))
            {
                return dicAllWindows[id];
            }
            return null;
        }
        #region Actions
        /// <summary>
        /// Returns an instance for the id, or null when none can be had. A cached window is
        /// returned as it is unless it is active and copyIfExist is set, in which case an inactive
        /// clone marked IsClonedCopy is made and not cached. A missing one is loaded through the id
        /// table, then through prefabPath, parented under its type's root, cached and deactivated.
        /// Every returned instance gets its collider backdrop; AddColliderBgToTarget reuses an
        /// existing one, so repeated calls do not stack backdrops.
        /// </summary>
        protected UIWindowBase MakeWindowReady(int id, bool copyIfExist, string prefabPath = null)
        {
            UIWindowBase winInstance = GetGameWindow(id);
            // Unity's bool conversion is also false for a destroyed object, so a cached window
            // that was destroyed is loaded again.
            if (!winInstance)
            {
                // An id missing from the table, such as -1, logs a warning and yields null, which
                // sends the call on to prefabPath.
                var loadfObj = LoadFromResourcesFolder(id);
                if (loadfObj == null && !DoodleUtils.isNull(prefabPath))
                {
                    loadfObj = LoadFromResourcesPath(prefabPath);
                }
                if (loadfObj == null)
                {
                    Debug.Log("make window ready failed, both id and prefabpath not correct.");
                    // can't load prefab
                    return null;
                }
                // A prefab without a UIWindowBase leaves winInstance null, and the check below
                // logs and returns null.
                winInstance = loadfObj.GetComponent<UIWindowBase>();
                // A non-positive id, such as the -1 that StaticShow passes, caches the window
                // under its own Key(); a window already cached there is kept and the copy dropped.
                if (winInstance != null && id <= 0)
                {
                    id = winInstance.Key();
                    if (dicAllWindows.ContainsKey(id))
                    {
                        Destroy(loadfObj);
                        return dicAllWindows[id];
                    }
                }
                if (winInstance != null)
                {
                    Transform root = GetTargetRoot(winInstance.windowData.windowType);
                    GameHelper.AddChildToTarget(root, winInstance.transform);
                    // The entry is written under the given id or the Key() chosen above, before
                    // the object is deactivated.
                    dicAllWindows[id] = winInstance;
                    NGUITools.SetActive(loadfObj, false);
                }
            }
            else
            {
                // GameObject.active is the object's own active flag. ShowWindow and GoPreWindow
                // pass false, so they always reuse the cached instance.
                if (winInstance.gameObject.active && copyIfExist)
                {
                    GameObject copyObj = Instantiate(winInstance.gameObject) as GameObject;
                    winInstance = copyObj.GetComponent<UIWindowBase>();
                    winInstance.IsClonedCopy = true;
                    var baseRoot = GetTargetRoot(winInstance.windowData.windowType);
                    GameHelper.AddChildToTarget(baseRoot, winInstance.transform);
                    NGUITools.SetActive(copyObj, false);
                }
            }

            if (winInstance == null)
            {
                Debug.LogError("[window instance is null.]" + id);
                return null;
            }

            AddColliderBgForWindow(winInstance, maskAtlas, "Mask02");
            return winInstance;
        }

        /// <summary>
        /// A window already in the shown set only gets OnShowWindow again with the new data and is
        /// returned. Otherwise MakeWindowReady supplies it, the caller's settings are merged into
        /// its windowData, and its type and show mode decide between the dialog list, showing
        /// beside others, or a swap through GoNextWindow. Returns null when the window cannot be
        /// loaded.
        /// </summary>
        public UIWindowBase ShowWindow(int id, WindowCoreData showData = null, string prefabPath = null)
        {
            if (dicShownWindows.ContainsKey(id))
            {
                Debug.Log("window is already showing. call function show again:");
                dicShownWindows[id].OnShowWindow(showData);

                return dicShownWindows[id];
            }
            var baseWindow = MakeWindowReady(id, false, prefabPath);
            if (baseWindow == null)
            {
                return null;
            }
            // Using Key() for a non-positive id keeps the shown-set key equal to the cache key
            // MakeWindowReady used.
            if (id <= 0)
            {
                id = baseWindow.Key();
            }
            if (showData != null)
            {
                // Only these four fields are copied; the others, such as colliderMode or
                // destroyAfterHide, keep the window's own values.
                baseWindow.windowData.adjustDepthWhenShow = showData.adjustDepthWhenShow;
                baseWindow.windowData.showMode = showData.showMode;
                baseWindow.windowData.data = showData.data;
                baseWindow.windowData.windowType = showData.windowType;
            }
            // From here showData and baseData are the window's own windowData, so later calls see
            // the merged settings.
            var baseData = showData = baseWindow.windowData;
            if (baseData.windowType == UIWindowType.Dialog)
            {
                // Dialogs always get a fresh depth and go on dialogQueue rather than the shown
                // set, leaving currentState as it is.
                AdjustBaseWindowDepth(baseWindow);
                NGUITools.SetActive(baseWindow.gameObject, true);
                baseWindow.Enable = true;
                baseWindow.OnShowWindow(showData);
                dialogQueue.Add(baseWindow);
            }
            else
            {
                if (baseData.adjustDepthWhenShow)
                {
                    AdjustBaseWindowDepth(baseWindow);
                }
                // VisibleWithOthers shows the window over the current one without changing
                // currentState; any other mode swaps it in through GoNextWindow.
                if (baseData.showMode == UIWindowShowMode.VisibleWithOthers)
                {
                    // add to dic.
                    baseWindow.InternalShow(this, false, baseData);
                    dicShownWindows[id] = baseWindow;
                }
                else
                {
                    GoNextWindow(id, baseWindow, baseData);
                }
            }
            return baseWindow;
        }

        public virtual void ShowWindowDelay(float delayTime, int id, WindowCoreData showData = null)
        {
            // StopAllCoroutines cancels every coroutine on this component, including an earlier
            // delayed show, so only the last request runs. No prefab path is passed on, so the id
            // must be cached or in the id table.
            StopAllCoroutines();
            StartCoroutine(_ShowWindowDelay(delayTime, id, showData));
        }

        IEnumerator _ShowWindowDelay(float delayTime, int id, WindowCoreData showData = null)
        {
            yield return new WaitForSeconds(delayTime);
            ShowWindow(id, showData);


        }

        /// <summary>
        /// Snapshots the non-fixed shown windows as keys sorted by MinDepth, lowest first, together
        /// with the current window's key; its only caller reaches it while currentState is set.
        /// Example: shown A at MinDepth 5, B at 3 and a fixed F give oldShowTargets [B, A].
        /// </summary>
        private WindowNavigationData GetCurrentNavigationData()
        {
            var sortedWindows = new List<UIWindowBase>();
            foreach (var node in dicShownWindows)
            {
                if (node.Value.windowData.windowType == UIWindowType.Fixed)
                {
                    continue;
                }
                sortedWindows.Add(node.Value);
            }
            sortedWindows.Sort(compareWindowFun);
            var showWindows = new List<int>();
            for (int i = 0; i < sortedWindows.Count; i++)
            {
                showWindows.Add(sortedWindows[i].Key());
            }
            var navigationData = new WindowNavigationData() { oldShowTargets = showWindows, id = currentState.Key() };
            return navigationData;
        }
        /// <summary>
        /// Ignores null and the window already current. With no current window the new one shows at
        /// once and gets no navigation data; otherwise the snapshot is taken first and the show
        /// runs in the current window's InternalHide callback, so its timing follows that hide.
        /// </summary>
        public void GoNextWindow(int id, UIWindowBase uiNextState, WindowCoreData showData = null)
        {
            if (uiNextState == null || uiNextState == currentState)
            {
                return;
            }
            Debug.Log("change to next state: current=[" + currentState + "] next=" + uiNextState);
            if (currentState == null)
            {
                _ShowWindow(id, uiNextState, showData);
            }
            else
            {
                // The snapshot must come before InternalHide, since a UINormalWindow's hide
                // empties the shown set it reads.
                WindowNavigationData navigationData = GetCurrentNavigationData();
                currentState.InternalHide(() =>
                {
                    _ShowWindow(id, uiNextState, showData, navigationData);
                }
                );
            }
        }

        /// <summary>
        /// Reads the target from the current window's NavigationData.id, gets that window through
        /// MakeWindowReady, and in the hide callback shows it with true where forward swaps pass
        /// false, resets its transform, records it as shown and current, then notifies. No
        /// navigation data is written, so the window keeps what it had. Does nothing while no
        /// window is current.
        /// </summary>
        public virtual void GoPreWindow(WindowCoreData showData = null)
        {
            if (currentState == null)
            {
                return;
            }
            WindowNavigationData navigationData = currentState.NavigationData;
            var uiNextState = MakeWindowReady(navigationData.id, false);
            currentState.InternalHide(() =>
            {
                // Captured inside the callback, before currentState changes, so the notification
                // gets the window being left.
                var preWindow = currentState;
                uiNextState.InternalShow(this, true, showData);

                ResetLocalPositions(uiNextState);

                dicShownWindows[navigationData.id] = uiNextState;
                currentState = uiNextState;
                UIManagerBase.Instance.NotifyStateChange(preWindow);
            });
        }

        /// <summary>
        /// A null showData falls back to the window's own windowData. Navigation data is stored
        /// only on forward swaps where neither the show data nor the window asks to clear it;
        /// otherwise the window keeps the NavigationData it had.
        /// </summary>
        private void _ShowWindow(int id, UIWindowBase baseWindow, WindowCoreData showData = null, WindowNavigationData navigationData = null)
        {
            // The change is told once currentState is reassigned, so OnStateChange gets the window
            // left and the window shown, and listeners receive the window shown.
            var preWindow = currentState;
            showData = showData == null ? baseWindow.windowData : showData; //baseData will override windowshowdata
            //if is turning back, no set navigationdata
            if (navigationData != null && !showData.forceClearNavigation && !baseWindow.windowData.forceClearNavigation)
            {
                baseWindow.NavigationData = navigationData;
            }
            baseWindow.InternalShow(this, false, showData);

            ResetLocalPositions(baseWindow);
            Debug.Log("=======" + baseWindow.transform.localPosition + "  " + baseWindow);
            dicShownWindows[id] = baseWindow;
            currentState = baseWindow;
            UIManagerBase.Instance.NotifyStateChange(preWindow);
        }

        /// <summary>
        /// Sets zero local position and rotation and unit scale, so the window sits at its root's
        /// origin whatever transform it was loaded or cloned with; a null window is ignored.
        /// </summary>
        public static void ResetLocalPositions(UIWindowBase baseWindow)
        {
            if (baseWindow == null) return;
            baseWindow.transform.localPosition = Vector3.zero;
            baseWindow.transform.localScale = Vector3.one;
            baseWindow.transform.localEulerAngles = Vector3.zero;
        }
        #endregion

        /// <summary>
        /// On release of Escape or Backspace, both passed on to windows as Escape, destroyed
        /// dialogs are popped off the end first; then the newest dialog gets the key or, with no
        /// dialog open, the current window if enabled. Destroyed entries lower in the list stay
        /// until DismissDialog meets them.
        /// </summary>
        public virtual void Update()
        {
            if (UnityEngine.Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Backspace))
            {
                while (dialogQueue.Count > 0 && dialogQueue[dialogQueue.Count - 1] == null)
                {
                    dialogQueue.RemoveAt(dialogQueue.Count - 1);
                }
                if (dialogQueue.Count == 0)
                {
                    if (currentState != null && currentState.Enable)
                    {
                        currentState.HandleKeyUp(KeyCode.Escape);
                    }
                }
                else
                {
                    Dialog baseWin = dialogQueue[dialogQueue.Count - 1] as Dialog;
                    baseWin.HandleKeyUp(KeyCode.Escape);
                }
            }
        }

        /// <summary>
        /// Walks from newest to oldest, dropping destroyed entries, and hides and removes only the
        /// newest dialog whose Key() matches. Count is checked again before removal in case the
        /// hide already changed the list. Example: [A, destroyed, B] dismissing A's key checks B,
        /// drops the destroyed entry, then hides A, leaving [B].
        /// </summary>
        public void DismissDialog(int dialogKey)
        {
            for (int i = dialogQueue.Count - 1; i >= 0; i--)
            {
                if (dialogQueue[i] == null)
                {
                    dialogQueue.RemoveAt(i);
                }
                else if (dialogKey == dialogQueue[i].Key())
                {
                    dialogQueue[i].InternalHide();

                    if (dialogQueue.Count > i)
                    {
                        dialogQueue.RemoveAt(i);
                    }
                    break;
                }
            }
        }


        /// <summary>
        /// Joins UICustomDefines.UIPrefabPath with the id's entry in windowPrefabPath; an id
        /// without an entry logs a warning and returns null without loading.
        /// </summary>
        public static GameObject LoadFromResourcesFolder(int id)
        {
            if (!UICustomDefines.windowPrefabPath.ContainsKey(id))
            {
                Debug.LogWarning("you should add prefab path with id in UICustomDefines.cs, id=" + id);
                return null;
            }
            string path = UICustomDefines.UIPrefabPath + UICustomDefines.windowPrefabPath[id];
            return LoadFromResourcesPath(path);
        }

        /// <summary>
        /// Resources.Load gives the prefab asset, which is never shown itself; the returned object
        /// is a new instance with no parent, so callers must parent it under a root. Returns null
        /// with an error when the path does not resolve to a GameObject.
        /// </summary>
        public static GameObject LoadFromResourcesPath(string path)
        {
            GameObject loadfObj = Resources.Load(path) as GameObject;
            if (loadfObj == null)
            {
                Debug.LogError("load ui prefab from resource failed  path=" + path);
                return null;
            }
            Debug.Log("new prefab loaded! prefabPath=" + path);
            return Instantiate(loadfObj) as GameObject;
        }

        /// <summary>
        /// Dialogs go under the pop-up root; any type other than Fixed, Normal or Dialog goes
        /// straight under UIRoot.
        /// </summary>
        private Transform GetTargetRoot(UIWindowType type)
        {
            if (type == UIWindowType.Fixed)
            {
                return UIFixedWidowRoot;
            }
            if (type == UIWindowType.Normal)
            {
                return UINormalWindowRoot;
            }
            if (type == UIWindowType.Dialog)
            {
                return UIPopUpWindowRoot;
            }
            return UIRoot;
        }

        /// <summary>
        /// The new MinDepth is one more than the highest active panel depth under the window's
        /// root, floored at that root's constant; a window of any other type gets 1. Inactive
        /// panels are skipped, including the window's own while it is still deactivated. Example: a
        /// dialog with the highest active pop-up depth 152 gets 153; an empty pop-up root gives -1
        /// + 1 = 0, raised to 150.
        /// </summary>
        private void AdjustBaseWindowDepth(UIWindowBase baseWindow)
        {
            var windowType = baseWindow.windowData.windowType;
            var maxDepth = 1;
            if (windowType == UIWindowType.Normal)
            {
                maxDepth = Mathf.Clamp(GetMaxTargetDepth(UINormalWindowRoot.gameObject) + 1, normalWindowDepth, int.MaxValue);
                Debug.Log(string.Format("<color=cyan>[UIWindowType.Normal] maxDepth is {0} , {1}.</color>", maxDepth.ToString(), baseWindow.Key().ToString()));
            }
            else if (windowType == UIWindowType.Dialog)
            {
                maxDepth = Mathf.Clamp(GetMaxTargetDepth(UIPopUpWindowRoot.gameObject) + 1, popUpWindowDepth, int.MaxValue);
                Debug.Log(string.Format("<color=cyan>[UIWindowType.PopUp] maxDepth is {0} , {1}.</color>", maxDepth.ToString(), baseWindow.Key().ToString()));
            }
            else if (windowType == UIWindowType.Fixed)
            {
                maxDepth = Mathf.Clamp(GetMaxTargetDepth(UIFixedWidowRoot.gameObject) + 1, fixedWindowDepth, int.MaxValue);
                Debug.Log(string.Format("<color=cyan>[UIWindowType.Fixed] maxDepth is {0} , {1}.</color>", maxDepth.ToString(), baseWindow.Key().ToString()));

            }
            // Panels are renumbered only when the depth changes: SetTargetMinPanelDepth gives them
            // consecutive depths from the new minimum in their current order, so depths 4 and 9
            // become 153 and 154.
            if (baseWindow.MinDepth != maxDepth)
            {
                SetTargetMinPanelDepth(baseWindow.gameObject, maxDepth);

            }
            baseWindow.MinDepth = maxDepth;
        }

        /// <summary>
        /// None adds nothing and skips OnAddColliderBg. Normal adds a transparent widget, WithBg a
        /// sprite named maskName from maskAtlas; any other mode passes null to OnAddColliderBg.
        /// </summary>
        private void AddColliderBgForWindow(UIWindowBase baseWindow, UIAtlas maskAtlas, string maskName)
        {
            var colliderMode = baseWindow.windowData.colliderMode;
            if (colliderMode == UIWindowColliderMode.None)
            {
                return;
            }
            GameObject newObj = null;
            if (colliderMode == UIWindowColliderMode.Normal)
            {
                newObj = AddColliderBgToTarget(baseWindow.gameObject, maskName, maskAtlas, true, baseWindow.windowData.colliderAlpha);
            }
            if (colliderMode == UIWindowColliderMode.WithBg)
            {
                newObj = AddColliderBgToTarget(baseWindow.gameObject, maskName, maskAtlas, false, baseWindow.windowData.colliderAlpha);
            }
            baseWindow.OnAddColliderBg(newObj);
        }

        class CompareSubPanels : IComparer<UIPanel>
        {
            public int Compare(UIPanel left, UIPanel right)
            {
                return left.depth - right.depth;
            }
        }
        protected class CompareBaseWindow : IComparer<UIWindowBase>
        {
            public CompareBaseWindow() { }
            public int Compare(UIWindowBase left, UIWindowBase right)
            {
                return left.MinDepth - right.MinDepth;
            }
        }
        /// <summary>
        /// Collects UIPanels on the target and all its children, sorted by depth ascending, and
        /// returns null rather than an empty list when none exist. List.Sort is not stable, so
        /// panels of equal depth can come in any order.
        /// </summary>
        private static List<UIPanel> GetPanelSorted(GameObject target, bool includeInactive = false)
        {
            UIPanel[] allPanels = target.transform.GetComponentsInChildren<UIPanel>(includeInactive);
            if (allPanels.Length > 0)
            {
                List<UIPanel> panelList = new List<UIPanel>(allPanels);
                panelList.Sort(new CompareSubPanels());
                return panelList;
            }
            return null;
        }

        public static void SetTargetMinPanelDepth(GameObject obj, int depth)
        {
            List<UIPanel> panelList = GetPanelSorted(obj, true);
            if (panelList != null)
            {
                for (int i = 0; i < panelList.Count; i++)
                {
                    panelList[i].depth = depth + i;
                }
            }
        }

        /// <summary>
        /// Returns the highest panel depth under the object, or -1 when it has no panels, so adding
        /// 1 gives 0.
        /// </summary>
        public static int GetMaxTargetDepth(GameObject obj, bool includeInactive = false)
        {
            var maxDepth = -1;
            List<UIPanel> panelList = GetPanelSorted(obj, includeInactive);
            if (panelList != null)
            {
                return panelList[panelList.Count - 1].depth;
            }
            return maxDepth;
        }

        /// <summary>
        /// Reuses a child named WindowBg anywhere below the target, or creates one under the
        /// GameObject of the lowest-depth panel, or under the target when there are none. It then
        /// reuses or creates WindowColliderBg inside it, so a second call returns the same object
        /// instead of adding another backdrop. Returns the collider object.
        /// </summary>
        public static GameObject AddColliderBgToTarget(GameObject target, string maskName, UIAtlas altas, bool isTransparent, float colliderAlpha)
        {
            var windowBg = FindDeepChild(target, "WindowBg");
            if (windowBg == null)
            {
                // Passing false selects the panel with the lowest depth.
                var maxTarget = GetPanelDepthMaxMin(target, false, true);
                if (maxTarget == null)
                {
                    maxTarget = target;
                }
                windowBg = new GameObject("WindowBg").transform;
                GameHelper.AddChildToTarget(maxTarget.transform, windowBg);
            }

            Transform colliderBg = FindDeepChild(target, "WindowColliderBg");
            if (colliderBg == null)
            {
                UIWidget widget = null;
                if (!isTransparent)
                {
                    widget = NGUITools.AddSprite(windowBg.gameObject, altas, maskName);
                }
                else
                {
                    widget = NGUITools.AddWidget<UIWidget>(windowBg.gameObject);
                }

                widget.name = "WindowColliderBg";
                colliderBg = widget.transform;

                // The stretch sizes the widget to 1.5 times its container in both directions and
                // the collider gives NGUI a hit area over that whole region; depth -5 puts it
                // under the panel's widgets at higher depths.
                UIStretch stretch = colliderBg.gameObject.AddComponent<UIStretch>();
                stretch.style = UIStretch.Style.Both;
                stretch.relativeSize = new Vector2(1.5f, 1.5f);
                widget.depth = -5;
                widget.alpha = colliderAlpha;
                NGUITools.AddWidgetCollider(colliderBg.gameObject);
            }
            return colliderBg.gameObject;
        }

        /// <summary>
        /// true returns the GameObject of the highest-depth panel, false that of the lowest; null
        /// when the target has no panels.
        /// </summary>
        public static GameObject GetPanelDepthMaxMin(GameObject target, bool maxDepth, bool includeInactive)
        {
            List<UIPanel> panelList = GetPanelSorted(target, includeInactive);
            if (panelList != null)
            {
                if (maxDepth)
                {
                    return panelList[panelList.Count - 1].gameObject;
                }
                else
                {
                    return panelList[0].gameObject;
                }

            }
            return null;
        }


        /// <summary>
        /// Checks direct children by name first, then searches each child's subtree depth first in
        /// child order and returns the first match; the target itself is never matched, and
        /// inactive children are searched too. Transform.Find also treats a slash in the name as a
        /// path.
        /// </summary>
        public static Transform FindDeepChild(GameObject _target, string _childName)
        {
            Transform resultTrs = null;
            resultTrs = _target.transform.Find(_childName);
            if (resultTrs == null)
            {
                foreach (Transform trs in _target.transform)
                {
                    resultTrs = FindDeepChild(trs.gameObject, _childName);
                    if (resultTrs != null)
                    {
                        return resultTrs;
                    }
                }
            }
            return resultTrs;
        }

        /// <summary>
        /// Returns the T on the found child, or null when either the child or the component is
        /// missing.
        /// </summary>
        public static T FindDeepChild<T>(GameObject _target, string _childName) where T : Component
        {
            Transform resultTrs = FindDeepChild(_target, _childName);
            if (resultTrs != null)
            {
                return resultTrs.gameObject.GetComponent<T>();
            }
            return null;
        }




        #region static window show
        /// <summary>
        /// With a manager instance this is ShowWindow(windowId, null, prefabPath), and the other
        /// arguments apply only to the fallback below. Without one, a window registered under
        /// prefabPath is reused when singleInstance is set; otherwise a new instance is loaded, by
        /// windowId and then prefabPath, parented under the first NGUI UIRoot found, given a panel
        /// depth above that root's highest active panel, optionally backed by a collider, shown
        /// directly and registered under prefabPath.
        /// </summary>
        public static UIWindowBase StaticShow(string prefabPath, int windowId = -1, bool singleInstance = false, bool addBgCollider = true)
        {
            if (UIManagerBase.Instance != null)
            {
                return UIManagerBase.Instance.ShowWindow(windowId, null, prefabPath);
            }
            GameObject loadfObj = null;
            var window = UIWindowBase.GetTempWindow(prefabPath);
            Debug.Log("---- " + singleInstance + "  " + window);
            // Example: two calls with the same path and singleInstance false create two instances;
            // with true the second returns the first, showing it only if it is inactive.
            if (window == null || singleInstance == false)
            {
                loadfObj = LoadFromResourcesFolder(windowId);
                if (loadfObj == null && !DoodleUtils.isNull(prefabPath))
                {
                    loadfObj = LoadFromResourcesPath(prefabPath);
                }
                if (loadfObj == null)
                {
                    Debug.LogError("prefab load from resource failed: prefabpath=" + prefabPath);
                    return null;
                }

                UIRoot uiRoot = (UIRoot)FindObjectOfType(typeof(UIRoot));
                if (uiRoot == null)
                {
                    Debug.LogError("no ui root found!!!!");
                    return null;
                }
                GameHelper.AddChildToTarget(uiRoot.transform, loadfObj.transform);
                UIPanel panel = loadfObj.GetComponent<UIPanel>();
                if (panel != null)
                {
                    panel.depth = GetMaxTargetDepth(uiRoot.gameObject) + 1;
                }
                var baseWindow = loadfObj.GetComponent<UIWindowBase>();
                if (addBgCollider)
                {
                    GameObject added = AddColliderBgToTarget(loadfObj, null, null, false, baseWindow.windowData.colliderAlpha);
                    baseWindow.OnAddColliderBg(added);
                }
                baseWindow.ShowDirectly(baseWindow.windowData);
                UIWindowBase.AddTempWindow(prefabPath, baseWindow);
                return baseWindow;
            }
            else
            {
                loadfObj = window.gameObject;
                if (!loadfObj.active)
                {
                    window.ShowDirectly(window.windowData);
                }
                return window;
            }

        }
        #endregion

        /// <summary>
        /// Subscribers are called with the new current window after each swap.
        /// </summary>
        public void RegisterStateChangeListener(StateChangeListener action)
        {
            stateChangeListeners += action;
        }

        /// <summary>
        /// Removing a listener that was never added leaves the list as it is.
        /// </summary>
        public void UnRegisterStateChangeListener(StateChangeListener action)
        {
            stateChangeListeners -= action;
        }

        /// <summary>
        /// OnStateChange gets both the previous and the new current window first; listeners then
        /// get only the new one.
        /// </summary>
        public void NotifyStateChange(UIWindowBase preState)
        {
            OnStateChange(preState, currentState);
            if (stateChangeListeners != null)
            {
                stateChangeListeners(currentState);
            }
        }
    }
}
