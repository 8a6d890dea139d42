// The scene table: what each scene of the game holds, built in code as Unity would load it.
using UnityEngine;

public static partial class Scenes
{
	public static void Register()
	{
		PlayerLoop.scenes["Startup"] = BuildStartup;
		PlayerLoop.scenes["iTween Samples"] = BuildITweenSamples;
		PlayerLoop.scenes["Initial Firehouse"] = BuildInitialFirehouse;
		PlayerLoop.scenes["LoadingScene"] = BuildLoadingScene;
		foreach (string zone in zoneScenes) PlayerLoop.scenes[zone] = () => BuildZone(false);
		PlayerLoop.scenes["Tutorial Zone"] = () => BuildZone(true);
		PlayerLoop.scenes["Trailer"] = BuildTrailer;
	}

	// a new GameObject under parent
	public static GameObject Make(string name, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	// the splash: three logos, then the loading screen, then "Initial Firehouse"
	static void BuildStartup()
	{
		Startup startup = Make("Startup").AddComponent<Startup>();
		startup.pelbelix_logo = Logo("pelbelix_logo");
		startup.alvetia_logo = Logo("alvetia_logo");
		startup.sf_logo = Logo("sf_logo");
		startup.uiLoading = BuildUIRoot().GetComponent<LoadingScreenUI>();
	}

	static GameObject Logo(string name)
	{
		GameObject logo = Make(name);
		Material material = new Material();
		material.name = name;
		material.color = Color.black;
		logo.AddComponent<Renderer>().sharedMaterials = new[] { material };
		return logo;
	}

	// "UIRoot" with the loading screen that every scene shows while the next one loads
	public static GameObject BuildUIRoot()
	{
		GameObject root = Make("UIRoot");
		root.tag = "Screen-Space UI";
		LoadingScreenUI loading = root.AddComponent<LoadingScreenUI>();
		loading.loadingScreen = Make("Loading Screen", root);
		loading.uiTextureLoadingScreen = loading.loadingScreen.AddComponent<UITexture>();
		loading.loadingImage = new Texture();
		loading.loadingImage.name = "Loading";
		loading.loadingScreen.SetActive(false);
		return root;
	}
}
