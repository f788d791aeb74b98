/*
 * Shows an enemy's health as a slider that is hidden at full health. Otherwise each
 * UpdateHealthBar call eases it toward health/maxHealth over 0.2 s in a coroutine. When an ease
 * ends with health at or below zero, the bar object is deactivated.
 */
using UnityEngine;
using System.Collections;

public class EnemyHealthBar : MonoBehaviour {

	public EnemyInstance enemy;
	public UISlider healthBar;
	private float adjustment;
	private Transform camTransform;
	private Transform thisTransform;

	// Use this for initialization
	void Start () {
		thisTransform.localScale = new Vector3(1, 1, 1);
		camTransform = Camera.main.transform;	
		adjustment = GameObject.FindGameObjectWithTag("UIRoot").GetComponent<UIRoot>().manualHeight/Camera.main.pixelHeight;
	}
	
	/// <summary>
	/// Awake caches the transform, which Start uses.
	/// </summary>
	void Awake () {
		thisTransform = transform;
	}
	
	public void UpdateHealthBar() {		
		if(healthBar != null) {
			if(enemy.health == enemy.maxHealth) {
				healthBar.transform.gameObject.SetActive(false);
			} else {
				healthBar.transform.gameObject.SetActive(true);
				// E.g. 30 of 120 health eases the slider from its current value to 0.25.
				StartCoroutine(TweenHealthBar(healthBar.sliderValue, ((float)enemy.health)/((float)enemy.maxHealth), 0.2f));
			}
		}
	}
	
	public IEnumerator TweenHealthBar(float currentValue, float destinationValue, float duration) {

		float t = 0;
		while(t < 1) {
			// t grows by frame time over duration; Mathf.Lerp clamps t, so the last step lands
			// exactly on the destination.
			t += Time.deltaTime/duration;
            healthBar.sliderValue = Mathf.Lerp(currentValue, destinationValue, t);
			yield return 0;
		}
		
		if(enemy.health <= 0) {
			transform.gameObject.SetActive(false);
		}
	}
}
