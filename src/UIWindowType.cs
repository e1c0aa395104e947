/// <summary>
/// Enums classifying a window's kind, its visibility beside others, and its collider backing.
/// </summary>
public enum UIWindowType
{
    Normal,
    Fixed,
    Dialog
}

public enum UIWindowShowMode
{
    HideOtherWindow,
    VisibleWithOthers
}

public enum UIWindowColliderMode
{
    None,
    Normal,
    WithBg
}
