using UnityEngine;

public class DeleteAll : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		// Erases every saved key each time this object starts.
		PlayerPrefs.DeleteAll ();
	}
}
