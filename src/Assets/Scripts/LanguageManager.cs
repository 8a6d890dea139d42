/*
 * Stores the chosen language in a static field, writes the matching name into
 * Localization.instance.currentLanguage (falling back to "English" for any other value), and
 * raises OnLanguageChange afterwards, so listeners already see the new setting.
 */
using UnityEngine;

public class LanguageManager : MonoBehaviour 
{
	public enum Language
	{
		English,
		German,
		French
	}

	public event LanguageEventHandler OnLanguageChange;

	/// <summary>
	/// Static, so it can be read without the singleton; SetLanguage is the only place shown that
	/// writes it.
	/// </summary>
	public static Language	language;
	
	private PauseScreenHandler _pauseScreen;
	
	// -------------- Language Manager Singleton --------------
	private static LanguageManager singleton = null;
	public static LanguageManager Singleton
	{
		get { return LanguageManager.singleton; }
	}
	
	
	void Awake()
	{
		singleton = this;
	}
	
	public void SetLanguage(Language language)
	{
		LanguageManager.language = language;
		switch(LanguageManager.language)
		{
		case Language.German:
			Localization.instance.currentLanguage = "German";
			break;
		case Language.French:
			Localization.instance.currentLanguage = "French";
			break;
		default:
			Localization.instance.currentLanguage = "English";
			break;
		}
		
		if(OnLanguageChange != null)
		{
			OnLanguageChange(this, System.EventArgs.Empty);
		}
	}
}
