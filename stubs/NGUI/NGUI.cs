// NGUI stand-in: the widgets, panels, buttons, NGUITools and EventDelegate that the scripts use,
// kept as plain state (no drawing). Global namespace, as NGUI is.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = new Color(1f, 1f, 1f, 1f);
    public int height = 100;

    public float alpha { get { return color.a; } set { color.a = value; } }
    // Only the height is kept: no script reads a widget's width.
    public Vector2 localSize { get { return new Vector2(0f, height); } }

    // Snaps the widget to whole pixels.
    public virtual void MakePixelPerfect()
    {
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3((float)System.Math.Round(p.x), (float)System.Math.Round(p.y), p.z);
    }
}

public class UILabel : UIWidget
{
    public string text = "";
    public int fontSize = 20;
}

public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName;
}

public class UI2DSprite : UIWidget
{
    public Sprite sprite2D;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

// An atlas asset (Resources "Atlas/<name>.asset"); its material carries the atlas name.
public class UIAtlas : ScriptableObject
{
    Material mMaterial;

    public Material spriteMaterial
    {
        get
        {
            if (mMaterial == null) mMaterial = new Material((Shader)null);
            mMaterial.name = name;
            return mMaterial;
        }
    }
}

public class UIPanel : MonoBehaviour
{
    public int depth;
}

public class UIRoot : MonoBehaviour { }

public class UICamera : MonoBehaviour
{
    public LayerMask eventReceiverMask = -1;
}

public class UISlider : MonoBehaviour
{
    public float value = 1f;
}

public class UIPopupList : MonoBehaviour { }

public class NGUIDebug : MonoBehaviour { }

// Tints the widget on its object by state: the default colour, or grey when disabled.
public class UIButtonColor : MonoBehaviour
{
    public enum State { Normal, Disabled }

    public Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);
    bool mHasDefault;
    Color mDefaultColor;

    public Color defaultColor
    {
        get
        {
            if (!mHasDefault)
            {
                UIWidget w = GetComponent<UIWidget>();
                mDefaultColor = w != null ? w.color : new Color(1f, 1f, 1f, 1f);
                mHasDefault = true;
            }
            return mDefaultColor;
        }
    }

    public virtual void SetState(State state, bool instant)
    {
        Color c = defaultColor;
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) w.color = state == State.Disabled ? disabledColor : c;
    }
}

public class UIButton : UIButtonColor
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    public string normalSprite
    {
        set
        {
            UISprite sp = GetComponent<UISprite>();
            if (sp != null) sp.spriteName = value;
        }
    }

    // A click on the button (the NGUI message): runs onClick when enabled.
    public void OnClick()
    {
        if (enabled) EventDelegate.Execute(onClick);
    }
}

// A call of a no-argument method, by name, on a behaviour (what NGUI lists such as onFinished hold).
[System.Serializable]
public class EventDelegate
{
    public MonoBehaviour target;
    public string methodName;

    public bool isValid { get { return target != null && !string.IsNullOrEmpty(methodName); } }

    public bool Execute()
    {
        if (!isValid) return false;
        for (System.Type t = target.GetType(); t != null; t = t.BaseType)
        {
            MethodInfo m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
            if (m == null) continue;
            try { m.Invoke(target, null); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            return true;
        }
        Debug.LogWarning("EventDelegate: no method " + methodName + " on " + target.GetType().Name);
        return false;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count; ++i)
            if (list[i] != null) list[i].Execute();
    }
}

public static class NGUITools
{
    // Instantiates the prefab under the parent, keeping the prefab's name, local position and scale,
    // on the parent's layer.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = parent != null ? Object.Instantiate(prefab, parent.transform, false) : Object.Instantiate(prefab);
        if (go == null) return null;
        go.name = prefab.name;
        if (parent != null) go.layer = parent.layer;
        return go;
    }

    // Destroys at the end of the frame, taking a GameObject out of its parent at once.
    public static void Destroy(Object obj)
    {
        if (obj == null) return;
        if (obj is Transform) obj = ((Transform)obj).gameObject;
        GameObject go = obj as GameObject;
        if (go != null) go.transform.SetParent(null, true);
        Object.Destroy(obj);
    }
}
