// Small working replacement for the NGUI widget kit (global namespace, as in NGUI): only the
// members that the project calls.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
}

public class UIAtlas : MonoBehaviour
{
}

public class UIPanel : MonoBehaviour
{
    public int depth;
    public float alpha = 1f;
}

public class UIWidget : MonoBehaviour
{
    public int width = 100;
    public int height = 100;
    public int depth;
    public float alpha = 1f;
}

/// <summary>
/// A widget showing the sprite named spriteName of its atlas.
/// </summary>
public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName;
}

public class UIStretch : MonoBehaviour
{
    public enum Style
    {
        None,
        Both
    }

    public Style style = Style.None;
    public Vector2 relativeSize = new Vector2(1f, 1f);

    void Update()
    {
        // Both sizes the widget on this object to relativeSize times the screen.
        UIWidget widget = GetComponent<UIWidget>();
        if (style == Style.Both && widget != null)
        {
            widget.width = Mathf.FloorToInt(Screen.width * relativeSize.x);
            widget.height = Mathf.FloorToInt(Screen.height * relativeSize.y);
        }
    }
}

public static class NGUITools
{
    public static void SetActive(GameObject go, bool state)
    {
        go.SetActive(state);
    }

    /// <summary>
    /// Makes a child object of go, on its layer, holding a new widget of type T.
    /// </summary>
    public static T AddWidget<T>(GameObject go) where T : UIWidget
    {
        GameObject child = new GameObject(typeof(T).Name);
        child.layer = go.layer;
        child.transform.parent = go.transform;
        return child.AddComponent<T>();
    }

    public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName)
    {
        UISprite sprite = AddWidget<UISprite>(go);
        sprite.atlas = atlas;
        sprite.spriteName = spriteName;
        return sprite;
    }

    public static void AddWidgetCollider(GameObject go)
    {
        if (go.GetComponent<BoxCollider>() == null)
        {
            go.AddComponent<BoxCollider>();
        }
    }
}
