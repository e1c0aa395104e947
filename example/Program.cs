/*
 * Registers four window classes as Resources prefabs under ids 1 to 4, builds a UI root carrying
 * UIRoot and UIManager, then drives the manager through show calls and Escape frames. After each
 * step, Print lists every UIWindowBase under the manager, hidden ones included, with its state and
 * panel depth. The prefabs are registered before UIManager is added, because AddComponent wakes
 * the new component at once on the active root.
 */
using System;
using Doodle;
using UnityEngine;

// The host's part, on the engine stand-in: it builds what the UI scene and its prefabs would hold,
// then plays. Each step prints what changed after UIManager's own log.
class MenuWindow : UINormalWindow
{
    public override int Key()
    {
        return 1;
    }
}

class ShopWindow : UINormalWindow
{
    public override int Key()
    {
        return 2;
    }
}

class TopBar : UINormalWindow
{
    public TopBar()
    {
        // Set in the constructor, so every copy made by Instantiate, which runs the constructor,
        // starts with these values too.
        windowData.windowType = UIWindowType.Fixed;
        windowData.showMode = UIWindowShowMode.VisibleWithOthers;
    }

    public override int Key()
    {
        return 3;
    }
}

class TipDialog : Dialog
{
    public TipDialog()
    {
        windowData.colliderMode = UIWindowColliderMode.WithBg;
    }

    public override int Key()
    {
        return 4;
    }
}

static class Program
{
    static void Prefab<T>(string name, int id) where T : UIWindowBase
    {
        GameObject prefab = new GameObject(name);
        prefab.AddComponent<UIPanel>();
        prefab.AddComponent<T>();
        // The path is the folder joined to the name, for example "UIPrefab/Menu". Placing it
        // removes the object from the scene, so only its copies are found.
        EngineStandIn.PlaceInResources(UICustomDefines.UIPrefabPath + name, prefab);
        UICustomDefines.windowPrefabPath[id] = name;
    }

    static void Print(string step)
    {
        Console.WriteLine(">> " + step);
        foreach (UIWindowBase window in UIManagerBase.Instance.GetComponentsInChildren<UIWindowBase>(true))
        {
            Console.WriteLine("   " + window.name + (window.gameObject.activeSelf ? " shown" : " hidden")
                + ", panel depth " + window.GetComponent<UIPanel>().depth);
        }
    }

    static void Main()
    {
        Screen.SetResolution(1920, 1080, false);
        Prefab<MenuWindow>("Menu", 1);
        Prefab<ShopWindow>("Shop", 2);
        Prefab<TopBar>("TopBar", 3);
        Prefab<TipDialog>("Tip", 4);
        GameObject root = new GameObject("UI Root");
        root.AddComponent<UIRoot>();
        UIManagerBase ui = root.AddComponent<UIManager>();

        ui.ShowWindow(1);
        Print("show the menu");
        ui.ShowWindow(3);
        Print("show the top bar alongside");
        ui.ShowWindow(2);
        Print("go to the shop");
        // Plays one 0.02-second frame in which Input.GetKeyUp(KeyCode.Escape) reads true.
        EngineStandIn.PlayFrame(0.02f, KeyCode.Escape);
        Print("Escape: back to the menu");
        ui.ShowWindow(4);
        Print("open the tip dialog");
        EngineStandIn.PlayFrame(0.02f, KeyCode.Escape);
        Print("Escape: the dialog closes");

        DoodlePref.Instance.AddCoins(10);
        Console.WriteLine(">> coins: " + DoodlePref.Instance.GetUserCoins()
            + ", sale seconds left: " + DoodlePref.Instance.GetTimeOnSaleLeft());
    }
}
