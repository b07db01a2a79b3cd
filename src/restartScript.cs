/*
 * Clicking this object's collider reloads the first scene in the build.
 */
using UnityEngine;

public class restartScript : MonoBehaviour {

	void OnMouseDown(){
		Application.LoadLevel (0);
	}

}
