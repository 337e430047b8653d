/*
 * Holds a message string on a destination object, empty by default.
 */
using UnityEngine;

public class DestinationInfo : MonoBehaviour {

	public string msg =string.Empty;

}
