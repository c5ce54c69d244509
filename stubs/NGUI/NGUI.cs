// Stand-in for NGUI: widgets (label, sprite, texture), panel, scroll view with its two drag
// notifications, grid layout, the position, alpha and scale tweeners, and NGUITools.AddChild.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
}

public class UILabel : UIWidget
{
    public string text;
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UIPanel : MonoBehaviour
{
    public Vector2 clipOffset;
}

public class UIScrollView : MonoBehaviour
{
    public delegate void OnDragNotification();

    public OnDragNotification onStoppedMoving;
    public OnDragNotification onDragStarted;

    public UIPanel panel
    {
        get { return GetComponent<UIPanel>(); }
    }

    /// <summary>
    /// A finger drag by x, its momentum taken as instant: the content moves by x, the clipping by -x.
    /// </summary>
    public void Drag(float x)
    {
        if (onDragStarted != null) onDragStarted();
        Vector3 position = transform.localPosition;
        position.x += x;
        transform.localPosition = position;
        UIPanel p = panel;
        if (p != null)
        {
            Vector2 offset = p.clipOffset;
            offset.x -= x;
            p.clipOffset = offset;
        }
        // Here both notifications fire in one call; NGUI's UIScrollView raises onStoppedMoving
        // only later, once the momentum after the drag has run out.
        if (onStoppedMoving != null) onStoppedMoving();
    }
}

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public int maxPerLine;

    public void Reposition()
    {
        int x = 0;
        int y = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (!child.gameObject.activeSelf) continue;
            child.localPosition = new Vector3(cellWidth * x, cellHeight * -y, child.localPosition.z);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
    }
}

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;

    private float factor;
    private bool reverse;

    public void Play(bool forward)
    {
        reverse = !forward;
        enabled = true;
        OnUpdate(factor);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    void Update()
    {
        float step = duration > 0f ? Time.deltaTime / duration : 1f;
        factor = Mathf.Clamp01(factor + (reverse ? -step : step));
        OnUpdate(factor);
        if (reverse ? factor <= 0f : factor >= 1f) enabled = false;
    }

    protected abstract void OnUpdate(float factor);
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        transform.localPosition = Vector3.LerpUnclamped(from, to, factor);
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor)
    {
        UIWidget widget = GetComponent<UIWidget>();
        // Only a UIWidget's alpha is faded here, and a GameObject without one is left unchanged;
        // NGUI's TweenAlpha also fades a UIPanel or a renderer's material.
        if (widget == null) return;
        Color c = widget.color;
        c.a = Mathf.Lerp(from, to, factor);
        widget.color = c;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor)
    {
        transform.localScale = Vector3.LerpUnclamped(from, to, factor);
    }
}

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab);
        Transform t = go.transform;
        t.SetParent(parent.transform, false);
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
        return go;
    }
}
