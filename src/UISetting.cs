/*
 * Per-window settings the UI manager reads when loading, showing and hiding windows, the record
 * GoPreWindow follows back, and components that size a widget to the screen's aspect.
 */
using System.Collections.Generic;
using UnityEngine;

public class WindowCoreData
{
    /// <summary>
    /// 如果是新手引导，界面切换不需要记录历史
    /// </summary>
    public bool forceClearNavigation = false; 
    /// <summary>
    /// 是否隐藏上下菜单条
    /// </summary>
    public bool hideTopBar = false;
    /// <summary>
    /// 是否在窗口隐藏后自动从缓存表里清除
    /// </summary>
    public bool destroyAfterHide = false;

    
	/// <summary>
	/// 还原该窗口原有的相对UIRoot的深度值，主要用于同个UIPanel会显示在不同的窗口之上时
	/// </summary>
	public bool adjustDepthWhenShow = true;

	public object data = null; //向UIWindow中传入一个参数
	public UIWindowType windowType = UIWindowType.Normal;
	public UIWindowShowMode showMode = UIWindowShowMode.HideOtherWindow;
	/// <summary>
	/// None means MakeWindowReady adds no collider backdrop to the window.
	/// </summary>
	public UIWindowColliderMode colliderMode = UIWindowColliderMode.None;
	
	public float colliderAlpha = 0.6f; //对话框的背景透明度
}
/// <summary>
/// id is the Key() of the window to return to; oldShowTargets lists the non-fixed windows shown at
/// the swap, lowest MinDepth first.
/// </summary>
public class WindowNavigationData
{
    public int id;
    public List<int> oldShowTargets = null;
} 
#region MarginByScene
/// <summary>
/// Also runs in the editor, not only in play mode.
/// </summary>
[ExecuteInEditMode]
public class UIWidgetControlLandscape : MonoBehaviour
{
	UIWidget uiWidget;
    public int width = 800;
    public int height = 480;
	private float originWidth = 800f;
	/// <summary>
	/// Sets the widget to the width a 480-high view has at this screen's aspect, scaled by width
	/// over 800, and to the height field, only when the width differs. Example: 1920x1080 with
	/// width 800 gives floor(853.33) = 853.
	/// </summary>
	void Awake(){
		uiWidget = GetComponent<UIWidget>();
		if(uiWidget != null){
			float actualWidth = Screen.width * 1.0f / Screen.height * 480;
			int dyWidth = Mathf.FloorToInt(actualWidth * (width * 1.0f / originWidth));
			if(dyWidth != uiWidget.width){
				uiWidget.width = dyWidth;
				uiWidget.height = height;				
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

[ExecuteInEditMode]
public class UIWidgetControlPortrait : MonoBehaviour
{
	UIWidget uiWidget;
    public int width = 480;
    public int height = 800;
	private float originWidth = 480f;
	/// <summary>
	/// Same with 800 and 480 swapped: 1080x1920 with width 480 gives 0.5625 × 800 = 450.
	/// </summary>
	void Awake(){
		uiWidget = GetComponent<UIWidget>();
		if(uiWidget != null){
			float actualWidth = Screen.width * 1.0f / Screen.height * 800;
			int dyWidth = Mathf.FloorToInt(actualWidth * (width * 1.0f / originWidth));
			if(dyWidth != uiWidget.width){
				uiWidget.width = dyWidth;
				uiWidget.height = height;				
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
#endregion
