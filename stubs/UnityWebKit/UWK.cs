// Stand-in for the UnityWebKit plug-in (UWKCore, UWKView): no web page is rendered. Each call the kiosk makes
// is printed, a view reports its page loaded half a second after it is made, and drawing it puts a label on the screen.
using UnityEngine;

public class UWKCore
{
	public static UWKView CreateView(string name, string url, int width, int height)
	{
		Host.Print("web view created: " + name + " " + url + " " + width + "x" + height);
		UWKView view = new GameObject(name).AddComponent<UWKView>();
		view.URL = url;
		return view;
	}

	public static void RemoveView(UWKView view)
	{
		Host.Print("web view removed: " + view.name);
		Object.Destroy(view.gameObject);
	}
}

public class UWKView : MonoBehaviour
{
	public delegate void LoadFinishedDelegate(UWKView view);

	public LoadFinishedDelegate LoadFinished;
	public string URL;
	bool active, loaded;
	float madeAt = Time.time;

	public bool Active
	{
		get { return active; }
		set { if (value != active) Host.Print("web view " + name + (value ? " shown" : " hidden")); active = value; }
	}

	void Update()
	{
		if (!loaded && Time.time >= madeAt + 0.5f)
		{
			loaded = true;
			Host.Print("web view " + name + " loaded " + URL);
			if (LoadFinished != null) LoadFinished(this);
		}
	}

	public void OnWebGUI(int x, int y, int width, int height, float alpha) { GUI.Label(new Rect(x, y, width, height), "web view " + URL); }
	public void EECustomDraw(Rect rect) { GUI.Label(rect, "web view " + URL); }
	public void OnMouseButtonDown(int x, int y, int button) { Host.Print("web view " + name + " mouse down " + button + " at " + x + "," + y); }
	public void OnMouseButtonUp(int x, int y, int button) { Host.Print("web view " + name + " mouse up " + button + " at " + x + "," + y); }
	public void SetMousePos(int x, int y) { }
	public void OnScrollWheel(float delta) { Host.Print("web view " + name + " scroll " + delta); }
	public void EvaluateJavaScript(string script) { Host.Print("web view " + name + " javascript: " + script); }
}
