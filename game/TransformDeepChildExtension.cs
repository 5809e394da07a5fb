using UnityEngine;

public static class TransformDeepChildExtension
{
	// The first descendant with that name, searched depth first.
	public static Transform FindDeepChild(this Transform parent, string name)
	{
		foreach (Transform child in parent)
		{
			if (child.name == name)
				return child;
			Transform found = child.FindDeepChild(name);
			if (found != null)
				return found;
		}
		return null;
	}
}
