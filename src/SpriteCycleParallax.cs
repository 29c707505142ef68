/*
 * Drives a sibling SpriteCycle from a target's position every frame to create parallax, and uses
 * the main camera when no target is set.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(SpriteCycle))]
public class SpriteCycleParallax : MonoBehaviour {

	public Transform target;
	public Vector2 factor;

	private SpriteCycle spriteCycle;

	void Awake() {
		spriteCycle = GetComponent<SpriteCycle>();
	}

	void Start() {
		if(!target && Camera.main) {
			target = Camera.main.transform;
		}
	}

	void Update() {
		if(target && spriteCycle) {
			// factor.x sets how fast the layer scrolls relative to the target, and factor.y sets
			// how far it follows vertically; a factor of 0 pins the layer.
			spriteCycle.position = target.position.x * factor.x;
			Vector3 pos = transform.localPosition;
			pos.y = target.position.y * factor.y;
			transform.localPosition = pos;
		}
	}

}
