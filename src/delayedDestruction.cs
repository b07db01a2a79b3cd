/*
 * Removes its own game object a set delay after it wakes.
 */
using UnityEngine;

public class delayedDestruction : MonoBehaviour {

	public float delay=2.0f;

	void Awake(){
		Destroy(gameObject,delay);
	}
}
