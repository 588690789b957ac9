/*
 * On wake, detaches from its parent and sets a random velocity of -150 to 150 on each axis plus a
 * random spin of 0 to 180 per axis.
 */
using UnityEngine;

public class Effect_Blast : Effect_Base {

	override protected void Awake () {
		rigidbody.velocity = (Vector3.one - new Vector3(Random.value,Random.value,Random.value) * 2.0f) * 150.0f;
		rigidbody.angularVelocity = new Vector3(Random.value,Random.value,Random.value) * 180.0f;

		transform.parent = null;
	}
}
