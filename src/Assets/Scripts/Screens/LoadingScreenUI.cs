/*
 * Each frame copies showLoadingScreen to the screen. When false, loadingScreen is deactivated.
 * When true, it is activated, loadingImage is assigned only if the screen was inactive, and the
 * texture alpha is set to loadingScreenFadeValue.
 */
using UnityEngine;

public class LoadingScreenUI : MonoBehaviour {
	public bool showLoadingScreen = false;
	
	public GameObject loadingScreen;
	public Texture loadingImage;
	public UITexture uiTextureLoadingScreen;
	public float loadingScreenFadeValue = 1f;

	void drawLoadingScreen()
	{
		if (!showLoadingScreen)
		{
			loadingScreen.SetActive(false);
			return;
		}
		
		if (!loadingScreen.activeInHierarchy) {
			uiTextureLoadingScreen.mainTexture = loadingImage;
			loadingScreen.SetActive(true);
		}
		
		uiTextureLoadingScreen.color = new Color(1f, 1f, 1f, loadingScreenFadeValue);
	}

	void Update()
	{
		drawLoadingScreen();
	}}
