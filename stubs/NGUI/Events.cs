// Stand-in for NGUI's event system: UICamera sends OnPress/OnClick/OnDoubleClick/OnDrag to the object that was
// touched, as NGUI does, through SendMessage; UIEventListener turns them into delegates. The host (the Player)
// names the touched object instead of ray-casting for it.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    /// <summary>The camera that draws the UI.</summary>
    public static Camera currentCamera;

    /// <summary>Gate for every UI event (shut during plots).</summary>
    public static bool enableUIEvent = true;

    private const float DoubleClickTime = 0.35f;
    private static GameObject lastClicked;
    private static float lastClickTime = -1f;

    void Awake()
    {
        if (currentCamera == null) currentCamera = GetComponent<Camera>();
    }

    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (!enableUIEvent || go == null || !go.activeInHierarchy) return;
        go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>Host: a finger goes down on the object.</summary>
    public static void Press(GameObject go)
    {
        Notify(go, "OnPress", true);
    }

    /// <summary>Host: the finger moves by delta pixels while down.</summary>
    public static void Drag(GameObject go, Vector2 delta)
    {
        Notify(go, "OnDrag", delta);
    }

    /// <summary>Host: the finger lifts; without a drag it is a click, and a second quick click a double click.</summary>
    public static void Release(GameObject go, bool dragged)
    {
        Notify(go, "OnPress", false);
        if (dragged || !enableUIEvent) return;
        Notify(go, "OnClick", null);
        if (lastClicked == go && Time.time - lastClickTime < DoubleClickTime)
        {
            Notify(go, "OnDoubleClick", null);
            lastClicked = null;
            return;
        }
        lastClicked = go;
        lastClickTime = Time.time;
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public VoidDelegate onClick;
    public VoidDelegate onDoubleClick;
    public BoolDelegate onPress;
    public VectorDelegate onDrag;

    void OnClick() { if (onClick != null) onClick(gameObject); }
    void OnDoubleClick() { if (onDoubleClick != null) onDoubleClick(gameObject); }
    void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
    void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }
}

/// <summary>The HUD Text add-on: each Add shows a floating label under this object for its stay time.</summary>
public class HUDText : MonoBehaviour
{
    private const float FadeTime = 1f;

    public void Add(object obj, Color c, float stayDuration)
    {
        GameObject go = new GameObject("HUDText Entry");
        go.layer = gameObject.layer;
        go.transform.parent = transform;
        go.transform.localPosition = Vector3.zero;
        UILabel label = go.AddComponent<UILabel>();
        label.text = obj.ToString();
        label.color = c;
        Destroy(go, stayDuration + FadeTime);
    }
}
