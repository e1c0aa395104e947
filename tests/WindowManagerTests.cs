/*
 * Checks UIManager's window handling on the Stage scene: creating the window roots and taking in
 * placed windows, loading prefabs by id, depth floors per window type, hiding other windows and
 * going back, dialogs, delayed showing, StaticShow with and without a manager, state-change
 * listeners and event dispatch. Keys are fed in through EngineStandIn.PlayFrame, which runs one
 * frame. Asserts use == null because Unity's equality operator reports destroyed objects as null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Doodle;
using UnityEngine;
using Xunit;

public class WindowManagerTests
{
    /// <summary>
    /// The cast holds only for ids whose prefab carries TestWindow or TopBar.
    /// </summary>
    static TestWindow Show(UIManagerBase ui, int id, WindowCoreData showData = null)
    {
        return (TestWindow)ui.ShowWindow(id, showData);
    }

    /// <summary>
    /// VisibleWithOthers keeps the windows already shown; without it, showing a normal window hides
    /// the others.
    /// </summary>
    static WindowCoreData Alongside(object data = null)
    {
        return new WindowCoreData { showMode = UIWindowShowMode.VisibleWithOthers, data = data };
    }

    [Fact]
    public void FirstManagerMakesTheRootsAndTakesThePlacedWindows()
    {
        Stage.Build(false);
        GameObject root = new GameObject("UI Root");
        // Layer 5 lets the test check that the created roots copy the root's layer.
        root.layer = 5;
        // The root is inactive, so Awake on the added manager waits until the root is activated
        // and the placed window and the mask are already in place.
        root.SetActive(false);
        TestWindow placed = new GameObject("Placed").AddComponent<TestWindow>();
        placed.id = 9;
        placed.transform.parent = root.transform;
        UIPanel mask = new GameObject("Mask").AddComponent<UIPanel>();
        mask.transform.parent = root.transform;
        UIManager ui = root.AddComponent<UIManager>();
        ui.MaskPanel = mask;
        root.SetActive(true);

        Assert.Same(ui, UIManagerBase.Instance);
        foreach (Transform windowRoot in new[] { ui.UIFixedWidowRoot, ui.UIPopUpWindowRoot, ui.UINormalWindowRoot })
        {
            Assert.Same(root.transform, windowRoot.parent);
            Assert.Equal(5, windowRoot.gameObject.layer);
        }
        Assert.Same(placed, ui.GetGameWindow(9));
        Assert.Same(ui.UINormalWindowRoot, placed.transform.parent);
        Assert.False(placed.gameObject.activeSelf || mask.gameObject.activeSelf);
        Assert.Equal(0f, mask.alpha);

        // The manager destroys a second UIManager, so Instance stays with the first one.
        UIManager second = new GameObject("Second").AddComponent<UIManager>();
        Assert.True(second == null);
        Assert.Same(ui, UIManagerBase.Instance);
    }

    [Fact]
    public void ShowWindowLoadsTheRegisteredPrefabAboveTheShownWindows()
    {
        UIManagerBase ui = Stage.Build();
        TestWindow menu = Show(ui, Stage.Menu);
        TestWindow shop = Show(ui, Stage.Shop, Alongside("sale"));

        Assert.Same(ui.UINormalWindowRoot, shop.transform.parent);
        Assert.True(menu.gameObject.activeSelf && shop.gameObject.activeSelf);
        // Normal windows start at depth 2, and each newly shown one goes one step higher.
        Assert.Equal(2, Stage.Depth(menu));
        Assert.Equal(3, Stage.Depth(shop));
        Assert.Equal("sale", shop.lastData);

        // Showing a loaded window again reuses the same object. OnShowWindow runs again with the
        // new data, and the depth does not change.
        Assert.Same(shop, Show(ui, Stage.Shop, new WindowCoreData { data = "again" }));
        Assert.Equal(2, shop.shown);
        Assert.Equal("again", shop.lastData);
        Assert.Equal(3, Stage.Depth(shop));
    }

    [Fact]
    public void HideOtherWindowRecordsTheWayBackAndKeepsTheFixedWindow()
    {
        UIManagerBase ui = Stage.Build();
        TestWindow menu = Show(ui, Stage.Menu);
        TestWindow bar = Show(ui, Stage.Bar);
        TestWindow shop = Show(ui, Stage.Shop);

        Assert.False(menu.gameObject.activeSelf);
        Assert.True(bar.gameObject.activeSelf && shop.gameObject.activeSelf);
        // Shop records Menu as the window it hid. Bar is a fixed window, so it is not among the
        // recorded targets.
        Assert.Equal(Stage.Menu, shop.NavigationData.id);
        Assert.Equal(new List<int> { Stage.Menu }, shop.NavigationData.oldShowTargets);

        // With destroyAfterHide set, going back destroys Shop and the manager forgets it.
        shop.windowData.destroyAfterHide = true;
        ui.GoPreWindow();
        Assert.True(menu.gameObject.activeSelf && bar.gameObject.activeSelf);
        Assert.True(shop == null);
        Assert.True(ui.GetGameWindow(Stage.Shop) == null);
    }

    [Fact]
    public void EscapeAndBackspaceGoBackOneStepEach()
    {
        UIManagerBase ui = Stage.Build();
        TestWindow menu = Show(ui, Stage.Menu);
        TestWindow shop = Show(ui, Stage.Shop);
        TestWindow bag = Show(ui, Stage.Bag);

        // Each key press goes back exactly one step: Bag to Shop, then Shop to Menu.
        EngineStandIn.PlayFrame(0.02f, KeyCode.Escape);
        Assert.True(shop.gameObject.activeSelf);
        Assert.False(bag.gameObject.activeSelf || menu.gameObject.activeSelf);

        EngineStandIn.PlayFrame(0.02f, KeyCode.Backspace);
        Assert.True(menu.gameObject.activeSelf);
        Assert.False(shop.gameObject.activeSelf);

        // The first window has no way back.
        EngineStandIn.PlayFrame(0.02f, KeyCode.Escape);
        Assert.True(menu.gameObject.activeSelf);
    }

    [Fact]
    public void HideTopBarOnTheWindowLeftHidesTheFixedWindow()
    {
        UIManagerBase ui = Stage.Build();
        Show(ui, Stage.Menu);
        TestWindow bar = Show(ui, Stage.Bar);
        TestWindow shop = Show(ui, Stage.Shop);
        Assert.True(bar.gameObject.activeSelf);

        shop.windowData.hideTopBar = true;
        // Shop carries hideTopBar, and when Bag hides Shop the fixed Bar is hidden with it.
        Show(ui, Stage.Bag);
        Assert.False(bar.gameObject.activeSelf);
    }

    [Fact]
    public void EachWindowTypeStartsAtItsDepthFloor()
    {
        UIManagerBase ui = Stage.Build();
        // The floors are 2 for normal, 100 for fixed and 150 for popup windows.
        Assert.Equal(2, Stage.Depth(ui.ShowWindow(Stage.Menu)));
        Assert.Equal(100, Stage.Depth(ui.ShowWindow(Stage.Bar)));
        Assert.Equal(150, Stage.Depth(ui.ShowWindow(Stage.Tip)));
    }

    [Fact]
    public void DialogsOpenInThePopUpRootAndCloseNewestFirst()
    {
        UIManagerBase ui = Stage.Build();
        Show(ui, Stage.Menu);
        UIWindowBase tip = ui.ShowWindow(Stage.Tip);
        UIWindowBase alert = ui.ShowWindow(Stage.Alert);

        Assert.Same(ui.UIPopUpWindowRoot, tip.transform.parent);
        // The second dialog sits one above the first, at 151.
        Assert.Equal(151, Stage.Depth(alert));
        // WithBg collider mode gives the dialog a child named WindowColliderBg that uses this
        // sprite.
        Assert.Equal("Mask02", UIManagerBase.FindDeepChild<UISprite>(tip.gameObject, "WindowColliderBg").spriteName);

        // Escape closes only the newest dialog.
        EngineStandIn.PlayFrame(0.02f, KeyCode.Escape);
        Assert.False(alert.gameObject.activeSelf);
        Assert.True(tip.gameObject.activeSelf);

        ui.DismissDialog(Stage.Tip);
        Assert.False(tip.gameObject.activeSelf);
    }

    [Fact]
    public void EscapeSkipsADestroyedDialog()
    {
        UIManagerBase ui = Stage.Build();
        UIWindowBase tip = ui.ShowWindow(Stage.Tip);
        // Alert is destroyed while still listed, and Escape passes over it to close Tip.
        UnityEngine.Object.Destroy(ui.ShowWindow(Stage.Alert).gameObject);

        EngineStandIn.PlayFrame(0.02f, KeyCode.Escape);
        Assert.False(tip.gameObject.activeSelf);
    }

    [Fact]
    public void HideRemoveAndDestroyWindows()
    {
        UIManagerBase ui = Stage.Build();
        TestWindow menu = Show(ui, Stage.Menu);
        TestWindow bar = Show(ui, Stage.Bar);
        TestWindow shop = Show(ui, Stage.Shop, Alongside());

        // Shop was shown alongside the others, so it is hidden alone first. Then all showing
        // windows are hidden except the fixed Bar, and menu.Enable turns false.
        ui.HideWindow(Stage.Shop, shop);
        ui.HideAllShowingWindow();
        Assert.False(shop.gameObject.activeSelf || menu.gameObject.activeSelf || menu.Enable);
        Assert.True(bar.gameObject.activeSelf);

        // Only Bar was still showing, so it is destroyed, while the hidden Menu survives.
        ui.DestroyAllShowingWindow();
        Assert.True(bar == null);
        Assert.False(menu == null);

        // RemoveWindow makes the manager forget Shop without destroying it.
        ui.RemoveWindow(Stage.Shop, shop);
        Assert.True(ui.GetGameWindow(Stage.Shop) == null);
        Assert.False(shop == null);

        // DestroyAllWindow also destroys hidden windows.
        ui.DestroyAllWindow();
        Assert.True(menu == null && ui.GetGameWindow(Stage.Menu) == null);
    }

    [Fact]
    public void ShowWindowDelayShowsOnlyTheLatestRequestOnceItsTimeHasPassed()
    {
        UIManagerBase ui = Stage.Build();
        // Timeline: Menu is requested at 0 for 1s. At 0.5 the Shop request replaces it. At 1.4
        // Shop has waited 0.9 and nothing is shown. At 1.6 it has waited 1.1 and appears. Menu
        // never loads, though its second passed at 1.0.
        ui.ShowWindowDelay(1f, Stage.Menu);
        EngineStandIn.PlayFrame(0.5f);
        ui.ShowWindowDelay(1f, Stage.Shop);
        EngineStandIn.PlayFrame(0.9f);
        Assert.True(ui.GetGameWindow(Stage.Shop) == null);

        EngineStandIn.PlayFrame(0.2f);
        Assert.True(ui.GetGameWindow(Stage.Shop).gameObject.activeSelf);
        Assert.True(ui.GetGameWindow(Stage.Menu) == null);
    }

    [Fact]
    public void StaticShowWorksWithoutAManagerAndGoesThroughOneWhenThereIs()
    {
        Stage.Build(false);
        GameObject root = new GameObject("UI Root");
        root.AddComponent<UIRoot>();
        // With no manager, the window goes straight under this root at depth 5, one above the root
        // panel's depth of 4.
        root.AddComponent<UIPanel>().depth = 4;
        string path = UICustomDefines.UIPrefabPath + "Menu";

        UIWindowBase menu = UIManagerBase.StaticShow(path, -1, true);
        Assert.Same(root.transform, menu.transform.parent);
        Assert.True(menu.gameObject.activeSelf);
        Assert.Equal(5, Stage.Depth(menu));
        Assert.NotNull(UIManagerBase.FindDeepChild(menu.gameObject, "WindowColliderBg"));
        // A second StaticShow without a manager returns the window already shown.
        Assert.Same(menu, UIManagerBase.StaticShow(path, -1, true));

        // Once a manager exists, StaticShow goes through it: the window lands under the normal
        // root and is stored under its Key.
        UIManager ui = root.AddComponent<UIManager>();
        UIWindowBase shown = UIManagerBase.StaticShow(path);
        Assert.Same(ui.UINormalWindowRoot, shown.transform.parent);
        UIWindowBase shop = UIManagerBase.StaticShow(UICustomDefines.UIPrefabPath + "Shop");
        Assert.Equal(Stage.Shop, shop.Key());
        Assert.Same(shop, ui.GetGameWindow(Stage.Shop));
        Assert.Same(shown, UIManagerBase.StaticShow(path));
    }

    [Fact]
    public void StateChangesAreToldAndEventsReachTheCachedWindow()
    {
        UIManagerBase ui = Stage.Build();
        List<UIWindowBase> heard = new List<UIWindowBase>();
        StateChangeListener listener = heard.Add;
        ui.RegisterStateChangeListener(listener);
        StringWriter log = new StringWriter();
        TextWriter console = Console.Out;
        // Console output is captured to read the state-change log lines. The finally block
        // restores it even if a show throws, so later tests still write to the real console.
        Console.SetOut(log);
        TestWindow menu, shop;
        try
        {
            menu = Show(ui, Stage.Menu);
            shop = Show(ui, Stage.Shop);
            ui.GoPreWindow();
        }
        finally
        {
            Console.SetOut(console);
        }
        // Going back to Menu counts as a state change as well.
        Assert.Equal(new UIWindowBase[] { menu, shop, menu }, heard);
        Assert.Contains("UI state change: Menu -> Shop", log.ToString());
        Assert.Contains("UI state change: Shop -> Menu", log.ToString());

        ui.UnRegisterStateChangeListener(listener);
        Show(ui, Stage.Shop);
        // After unregistering, showing Shop adds nothing to the list.
        Assert.Equal(3, heard.Count);

        // The event name matches the private Refresh on the cached Shop, the same instance held
        // since its first show.
        ui.DispatchEvent("Refresh", Stage.Shop);
        Assert.Equal(1, shop.refreshed);
    }

    [Fact]
    public void AnIdWithNoPathShowsNothingButAGivenPathLoads()
    {
        UIManagerBase ui = Stage.Build();
        // Id 99 has no registered path, so nothing is shown. Given an explicit path, the Menu
        // prefab loads under id 99.
        Assert.True(ui.ShowWindow(99) == null);
        Assert.Same(ui.UINormalWindowRoot, ui.ShowWindow(99, null, UICustomDefines.UIPrefabPath + "Menu").transform.parent);
    }
}
