/*
 * Declares a component with no behaviour, because its Start and Update bodies are empty.
 */
using UnityEngine;

public class TextGold : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
