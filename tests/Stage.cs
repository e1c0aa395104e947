/*
 * Builds the scene the window-manager tests share: six window prefabs placed under Resources and
 * mapped by id in UICustomDefines, plus an optional UI root that carries UIManager. TestWindow
 * counts how often it is shown and refreshed. TopBar and TestDialog set their window data in their
 * constructors, so the manager treats them as a fixed window and as popup dialogs. Build resets
 * the scene first, so each test starts from only these prefabs.
 */
using Doodle;
using UnityEngine;
using Xunit;

// The tests share the engine stand-in's scene, clock and PlayerPrefs.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TestWindow : UINormalWindow
{
    /// <summary>
    /// Key returns this value. Stage.Prefab sets it by reflection, so each prefab answers with its
    /// registered id.
    /// </summary>
    public int id;
    public int shown;
    public int refreshed;
    public object lastData;

    public override int Key()
    {
        return id;
    }

    public override void OnShowWindow(WindowCoreData showData)
    {
        shown++;
        lastData = showData.data;
    }

    /// <summary>
    /// This method has no caller here. DispatchEvent reaches it by name, which the refreshed count
    /// records.
    /// </summary>
    void Refresh()
    {
        refreshed++;
    }
}

public class TopBar : TestWindow
{
    public TopBar()
    {
        // These values are set in the constructor, so they are already on the prefab's component
        // when the manager shows it.
        windowData.windowType = UIWindowType.Fixed;
        windowData.showMode = UIWindowShowMode.VisibleWithOthers;
    }
}

public class TestDialog : Dialog
{
    public int id;

    public TestDialog()
    {
        windowData.colliderMode = UIWindowColliderMode.WithBg;
    }

    public override int Key()
    {
        return id;
    }
}

/// <summary>
/// What a scene and its prefabs would hold: window prefabs under Resources, listed in
/// UICustomDefines, and a UI root carrying UIManager.
/// </summary>
public static class Stage
{
    /// <summary>
    /// These ids also index windowPrefabPath, where a repeated id would replace the earlier name.
    /// </summary>
    public const int Menu = 1, Shop = 2, Bag = 3, Bar = 4, Tip = 5, Alert = 6;

    public static UIManagerBase Build(bool withManager = true)
    {
        EngineStandIn.Reset();
        // Clearing the map drops the registrations made by earlier tests.
        UICustomDefines.windowPrefabPath.Clear();
        Prefab<TestWindow>("Menu", Menu);
        Prefab<TestWindow>("Shop", Shop);
        Prefab<TestWindow>("Bag", Bag);
        Prefab<TopBar>("Bar", Bar);
        Prefab<TestDialog>("Tip", Tip);
        Prefab<TestDialog>("Alert", Alert);
        // Passing false lets a test assemble its own root and manager.
        if (!withManager)
        {
            return null;
        }
        GameObject root = new GameObject("UI Root");
        root.AddComponent<UIRoot>();
        return root.AddComponent<UIManager>();
    }

    static void Prefab<T>(string name, int id) where T : UIWindowBase
    {
        GameObject prefab = new GameObject(name);
        prefab.AddComponent<UIPanel>();
        // T must declare a public field named id, as TestWindow and TestDialog do. Otherwise
        // GetField returns null and the SetValue call throws.
        typeof(T).GetField("id").SetValue(prefab.AddComponent<T>(), id);
        // The load path is UIPrefabPath plus the name, while the map stores only the name.
        EngineStandIn.PlaceInResources(UICustomDefines.UIPrefabPath + name, prefab);
        UICustomDefines.windowPrefabPath[id] = name;
    }

    public static int Depth(UIWindowBase window)
    {
        // This reads the UIPanel that Prefab added to every window.
        return window.GetComponent<UIPanel>().depth;
    }
}
