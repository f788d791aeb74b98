using UnityEngine;
using System.Collections;

public class ImpactFXHandler : MonoBehaviour {

	public float lifetime = 0.5f;

	// Removes the impact once its lifetime is over.
	protected IEnumerator DestroyImpact () {
		yield return new WaitForSeconds(lifetime);
		Destroy(gameObject);
	}
}
