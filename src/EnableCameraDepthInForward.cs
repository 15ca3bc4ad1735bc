/*
 * Makes the attached camera render a depth texture at start, without replacing a depth mode that
 * is already set.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class EnableCameraDepthInForward : MonoBehaviour {

	private void Start () {
		Set();
	}

	private void Set () {
		if (GetComponent<Camera>().depthTextureMode == DepthTextureMode.None) {
			GetComponent<Camera>().depthTextureMode = DepthTextureMode.Depth;
		}
	}
}
