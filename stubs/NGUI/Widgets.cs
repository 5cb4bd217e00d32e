// Stand-in for NGUI: the widget components (UIWidget, UISprite, UISlicedSprite, UILabel, UIRoot) and NGUITools.AddChild.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = new Color(1f, 1f, 1f, 1f);
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UISlicedSprite : UISprite { }

public class UILabel : UIWidget
{
    public string text = "";
}

public class UIRoot : MonoBehaviour { }

public static class NGUITools
{
    // A copy of the prefab under the parent, on the parent's layer, at the local origin.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        var go = (GameObject)Object.Instantiate(prefab);
        var t = go.transform;
        if (parent != null)
        {
            t.parent = parent.transform;
            go.layer = parent.layer;
        }
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        return go;
    }
}
