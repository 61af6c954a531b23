// Stand-in for NGUI's widgets (UIRect, UIWidget, UISprite, UITexture, UILabel, UIPanel, UIAtlas,
// UIProgressBar, AnimatedAlpha): the values the game sets and reads back; nothing is drawn.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public Transform cachedTransform { get { return transform; } }
    public abstract float alpha { get; set; }

    /// <summary>There is no layout to update.</summary>
    public void SetAnchor(GameObject go, int left, int bottom, int right, int top) { }
}

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    public Color color = Color.white;
    public Pivot pivot = Pivot.Center;
    public int width = 100;
    public int height = 100;
    public int depth;

    public override float alpha { get { return color.a; } set { color.a = value; } }
    public virtual Vector4 border { get; set; }
    public virtual Texture mainTexture { get; set; }
    public virtual Material material { get; set; }
    /// <summary>
    /// Does nothing, where NGUI resizes the widget to the pixel size of its sprite or texture.
    /// </summary>
    public virtual void MakePixelPerfect() { }
}

public abstract class UIBasicSprite : UIWidget
{
    public enum Flip { Nothing = 0, Horizontally = 1, Vertically = 2, Both = 3 }

    public Flip flip = Flip.Nothing;
    public float fillAmount = 1f;
}

public class UISprite : UIBasicSprite
{
    public UIAtlas atlas;
    public string spriteName = "";
}

public class UITexture : UIBasicSprite
{
    public Texture texture;
    public float mPixelSize = 1f;
    public override Texture mainTexture { get { return texture; } set { texture = value; } }
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UIPanel : UIRect
{
    public int depth;
    float _alpha = 1f;
    public override float alpha { get { return _alpha; } set { _alpha = Mathf.Clamp01(value); } }
}

public class UIAtlas : MonoBehaviour
{
    public float pixelSize = 1f;
    public UIAtlas replacement;
}

public class UIWidgetContainer : MonoBehaviour { }

public class UIProgressBar : UIWidgetContainer
{
    public UIWidget foregroundWidget;
    float _value = 1f;
    float _alpha = 1f;

    public float value { get { return _value; } set { _value = Mathf.Clamp01(value); } }
    public float alpha { get { return _alpha; } set { _alpha = value; if (foregroundWidget != null) foregroundWidget.alpha = value; } }
}

public class AnimatedAlpha : MonoBehaviour
{
    [Range(0f, 1f)]
    public float alpha = 1f;
}
