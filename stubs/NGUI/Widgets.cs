// Stand-in for the NGUI toolkit's widgets and panels (global namespace, as the scripts name them). Nothing is
// drawn: a widget keeps its text, sprite, texture, colour and size for the game and the Player's `show`.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int depth;
    public int width;
    public int height;

    public Vector2 localSize { get { return new Vector2(width, height); } }

    /// <summary>Sizes the widget to its art; art without a size leaves it as it is.</summary>
    public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
    [SerializeField] private string mText = "";

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }
}

public class UIAtlas : MonoBehaviour
{
    public Texture texture;
}

public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName = "";
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
    public Shader shader;

    public override void MakePixelPerfect()
    {
        if (mainTexture == null) return;
        width = mainTexture.width;
        height = mainTexture.height;
    }
}

public class UIDrawCall { }

public class BetterList<T>
{
    public int size;
}

public class UIPanel : MonoBehaviour
{
    public int startingRenderQueue;
    public BetterList<UIDrawCall> drawCalls = new BetterList<UIDrawCall>();

    /// <summary>Rebuilds the draw calls; with nothing drawn there is nothing to rebuild.</summary>
    public void Refresh() { }
}

public class UISlider : MonoBehaviour
{
    public float value;
}

public class UIScrollView : MonoBehaviour
{
    public float momentumAmount;

    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
    }
}

public class SpringPanel : MonoBehaviour { }

/// <summary>Keeps a UI object over a 3D target, as the game camera sees it.</summary>
public class UIFollowTarget : MonoBehaviour
{
    private Transform target;

    public void SetTarget(Transform t)
    {
        target = t;
        Follow();
    }

    void LateUpdate()
    {
        Follow();
    }

    private void Follow()
    {
        Camera game = Camera.main, ui = UICamera.currentCamera;
        if (target == null || game == null || ui == null) return;
        Vector3 v = game.WorldToViewportPoint(target.position);
        Vector3 p = ui.ViewportToWorldPoint(new Vector3(v.x, v.y, 0f));
        transform.position = new Vector3(p.x, p.y, transform.position.z);
    }
}

public static class NGUITools
{
    /// <summary>Instantiates the prefab under the parent with a reset local transform and the parent's layer.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        if (parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }
}
