/*
 * Checks two screen-fitting components: sizers that set a UIWidget's width and height from the
 * screen aspect as soon as they are added, and a UIViewport that sets its camera's rect and
 * orthographic size from two corner transforms on every frame.
 */
using UnityEngine;
using Xunit;

public class ScreenTests
{
    [Fact]
    public void SizersSetTheWidgetFromTheScreenAspect()
    {
        Screen.SetResolution(1920, 1080, false);
        UIWidget wide = new GameObject("Wide").AddComponent<UIWidget>();
        wide.gameObject.AddComponent<UIWidgetControlLandscape>();
        // At 1920×1080 the height stays at 480 and the width is 480 × 1920/1080 = 853.3, kept as
        // 853.
        Assert.Equal(853, wide.width);
        Assert.Equal(480, wide.height);

        Screen.SetResolution(1080, 1920, false);
        UIWidget tall = new GameObject("Tall").AddComponent<UIWidget>();
        tall.gameObject.AddComponent<UIWidgetControlPortrait>();
        // In portrait the height stays at 800 and the width is 800 × 1080/1920 = 450.
        Assert.Equal(450, tall.width);
        Assert.Equal(800, tall.height);
    }

    [Fact]
    public void ViewportFollowsItsCornersEachFrame()
    {
        EngineStandIn.Reset();
        Screen.SetResolution(1000, 500, false);
        // A camera tagged MainCamera is set up next to the corner transforms that the viewport
        // reads.
        GameObject main = new GameObject("Main Camera");
        main.tag = "MainCamera";
        main.AddComponent<Camera>();
        Transform topLeft = new GameObject("TopLeft").transform;
        topLeft.localPosition = new Vector3(-5f, 2.5f, 0f);
        Transform bottomRight = new GameObject("BottomRight").transform;
        bottomRight.localPosition = new Vector3(5f, -2.5f, 0f);
        Camera view = new GameObject("Viewport").AddComponent<Camera>();
        UIViewport viewport = view.gameObject.AddComponent<UIViewport>();
        viewport.topLeft = topLeft;
        viewport.bottomRight = bottomRight;

        EngineStandIn.PlayFrame(0.02f);
        // With corners at x ±5 and y ±2.5 on a 1000×500 screen, the rect covers 0.25 to 0.75 on
        // both axes. The orthographic size matches the rect height of 0.5.
        Assert.Equal(new Rect(0.25f, 0.25f, 0.5f, 0.5f), view.rect);
        Assert.Equal(0.5f, view.orthographicSize);

        // Lowering the bottom corner moves the rect bottom to 0 and raises its height to 0.75, and
        // the size follows. This shows that both are recomputed on each frame.
        bottomRight.localPosition = new Vector3(5f, -5f, 0f);
        EngineStandIn.PlayFrame(0.02f);
        Assert.Equal(new Rect(0.25f, 0f, 0.5f, 0.75f), view.rect);
        Assert.Equal(0.75f, view.orthographicSize);
    }
}
