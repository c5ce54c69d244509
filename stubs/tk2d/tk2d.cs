// Stand-in for 2D Toolkit (tk2d): sprites by name, the clipped sprite's clip rect, the text mesh,
// and the button whose tap (OnClick, as the host sends it) raises ButtonDownEvent.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
}

public class tk2dSprite : tk2dBaseSprite
{
    public string spriteName;

    public void SetSprite(string name)
    {
        spriteName = name;
    }
}

public class tk2dClippedSprite : tk2dBaseSprite
{
    public Rect ClipRect = new Rect(0f, 0f, 1f, 1f);
}

public class tk2dTextMesh : MonoBehaviour
{
    public string text;
}

public class tk2dButton : MonoBehaviour
{
    public delegate void ButtonHandlerDelegate(tk2dButton source);

    public event ButtonHandlerDelegate ButtonDownEvent;

    void OnClick()
    {
        if (ButtonDownEvent != null) ButtonDownEvent(this);
    }
}
