/*
 * MonoBehaviour with an empty Start and a lowercased Application.dataPath property.
 */
using UnityEngine;

public class testLua : MonoBehaviour
{

	private static string AppDataPath
	{
		get { return Application.dataPath.ToLower(); }
	}

	void Start()
	{
	}
}
