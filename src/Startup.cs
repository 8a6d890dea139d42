/*
 * Plays a timed splash sequence and then starts the first scene. Update is a state machine stepped
 * by mode. Three logos in turn fade from black up to 0.7 grey, hold for 3 seconds, then fade back
 * to black. Each one is deactivated as the next is activated. After the third logo, the loading
 * screen is shown and faded in over about a second, and only then is the "Initial Firehouse" level
 * loaded.
 */
using UnityEngine;

public class Startup : MonoBehaviour 
{
	public GameObject	alvetia_logo;
	public GameObject	sf_logo;
	public GameObject	pelbelix_logo;
	
	public LoadingScreenUI	uiLoading;

	/// <summary>
	/// mode is the current step of the sequence. color is the shared grey level of whichever logo
	/// is fading, and delay counts down the hold time.
	/// </summary>
	int	mode;	
	float	color;
	float	delay;
	
	// Use this for initialization
	void Start () 
	{
		mode = 0;
		color = 0.0f;
		
		// Only the first logo stays as it is, because the sequence starts by fading it in.
		sf_logo.SetActive(false);
		alvetia_logo.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if ( mode == 0 )
		{
			color += Time.deltaTime;
			// At one unit per second, the fade from 0 to 0.7 takes about 0.7 seconds.
			if ( color >= 0.7f )
			{
				color = 0.7f;
				mode = 1;
				delay = 3.0f;
			}
			
			pelbelix_logo.renderer.materials[0].color = new Color( color, color, color, 1.0f );
		} 
		else if ( mode == 1 )
		{
			delay -= Time.deltaTime;
			if ( delay < 0.0f )
			{
				mode = 2;
			}
		}
		else if ( mode == 2 )
		{
			color -= Time.deltaTime;
			if ( color < 0.0f )
			{
				// The next logo is activated already black, matching color 0 where its fade-in
				// begins.
				color = 0.0f;
				pelbelix_logo.SetActive( false );
				alvetia_logo.SetActive( true );
				alvetia_logo.renderer.materials[0].color = new Color( color, color, color, 1.0f );
				mode = 3;
			}
			
			pelbelix_logo.renderer.materials[0].color = new Color( color, color, color, 1.0f );
		} 
		else if ( mode == 3 )
		{
			color += Time.deltaTime;
			if ( color >= 0.7f )
			{
				color = 0.7f;
				mode = 4;
				delay = 3.0f;
			}
			
			alvetia_logo.renderer.materials[0].color = new Color( color, color, color, 1.0f );
		} 
		else if ( mode == 4 )
		{
			delay -= Time.deltaTime;
			if ( delay < 0.0f )
			{
				mode = 5;
			}
		}
		else if ( mode == 5 )
		{
			color -= Time.deltaTime;
			if ( color < 0.0f )
			{
				color = 0.0f;
				alvetia_logo.SetActive( false );
				sf_logo.SetActive( true );
				sf_logo.renderer.materials[0].color = new Color( color, color, color, 1.0f );
				mode = 6; 
			}
			
			alvetia_logo.renderer.materials[0].color = new Color( color, color, color, 1.0f );
		} 
		else if ( mode == 6 )
		{
			color += Time.deltaTime;
			if ( color >= 0.7f )
			{
				color = 0.7f;
				mode = 7;
				delay = 3.0f;
			}
			
			sf_logo.renderer.materials[0].color = new Color( color, color, color, 1.0f );
		} 
		else if ( mode == 7 )
		{
			delay -= Time.deltaTime;
			if ( delay < 0.0f )
			{
				mode = 8;
			}
		}
		else if ( mode == 8 )
		{
			color -= Time.deltaTime;
			if ( color < 0.0f )
			{
				color = 0.0f;
				sf_logo.SetActive( false );
				mode = 9; 
			}
			
			sf_logo.renderer.materials[0].color = new Color( color, color, color, 1.0f );
		}
		else if(mode == 9)
		{
			// no home menu while loading; bring up the loading screen
			WiiUCore.homeMenuEnabled = false;
			uiLoading.showLoadingScreen = true;
			uiLoading.loadingScreenFadeValue = 0;
			
			mode = 10;
		}	
		else if(mode == 10)
		{
			// fade the loading screen in, then load the initial firehouse
			uiLoading.loadingScreenFadeValue += Time.deltaTime;
			if(uiLoading.loadingScreenFadeValue >= 1.0f)
			{
				uiLoading.loadingScreenFadeValue = 1.0f;
				mode = 11;
				delay = 0.1f;
				// Mode 11 has no branch, so Update does nothing further once the load is
				// requested.
				Application.LoadLevel("Initial Firehouse");
			}
		}
	}
}
