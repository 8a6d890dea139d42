/*
 * Searches each object with a tag, along with everything beneath it, and returns the first match
 * by exact name or by component type, or null when none matches.
 */
using UnityEngine;

// Finds among the objects with a tag, and the objects under them
public static class GameObjectEx
{
	public static GameObject FindGameObjectWithTagOfName(string tag, string name)
	{
		foreach (GameObject taggedObject in GameObject.FindGameObjectsWithTag(tag))
		{
			foreach (Transform child in taggedObject.GetComponentsInChildren<Transform>())
			{
				if (child.name == name)
				{
					return child.gameObject;
				}
			}
		}
		return null;
	}
	
	public static T FindObjectWithTagOfName<T>(string tag, string name) where T : Component
	{
		GameObject foundObject = FindGameObjectWithTagOfName(tag, name);
		if (foundObject == null)
		{
			return null;
		}
		// This is also null when the named object has no such component.
		return foundObject.GetComponent<T>();
	}
	
	public static T FindObjectOfTypeWithTag<T>(string tag) where T : Component
	{
		foreach (GameObject taggedObject in GameObject.FindGameObjectsWithTag(tag))
		{
			T found = taggedObject.GetComponentInChildren<T>();
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}
}
