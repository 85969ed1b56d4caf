// Stand-in for NGUI's NGUITools: adds children, widgets and widget colliders.
using UnityEngine;

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent)
	{
		return Attach(parent, new GameObject("GameObject"));
	}

	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		return Attach(parent, (GameObject)Object.Instantiate(prefab));
	}

	// A widget goes on a new child named after its type without "UI" (UISprite -> "Sprite").
	public static T AddWidget<T>(GameObject go) where T : UIWidget
	{
		string name = typeof(T).Name;
		GameObject child = AddChild(go);
		child.name = name.StartsWith("UI") ? name.Substring(2) : name;
		return child.AddComponent<T>();
	}

	public static BoxCollider AddWidgetCollider(GameObject go)
	{
		BoxCollider box = go.GetComponent<BoxCollider>();
		return box != null ? box : go.AddComponent<BoxCollider>();
	}

	static GameObject Attach(GameObject parent, GameObject go)
	{
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
		return go;
	}
}
