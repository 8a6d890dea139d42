/*
 * Registers itself as the static singleton in Awake; its lifecycle hooks and suspend callback have
 * empty bodies.
 */
using UnityEngine;

public class SocialManager : MonoBehaviour
{
	// Singleton instance
	private static SocialManager singleton = null;
	public static SocialManager Singleton
	{
		get { return singleton; }
	}
	
	private void Awake()
	{
		singleton = this;
	}
	
	void OnEnable()
	{
	}

	void OnDisable()
	{
	}
	
	void Start()
	{
	}
	
	public void ReturnedFromSuspend()
	{
	}
	
	
}
