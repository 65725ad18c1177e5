/*
 * Shows or hides a badge, pulsing its scale between 1 and 1.4 in an endless yoyo loop while it is
 * visible.
 */
using UnityEngine;
using DG.Tweening;

public class BadgeCtrl : MonoBehaviour {

	public bool isOn;

	public void showBadge(bool isOn) {
		if(this.isOn != isOn) {
			this.isOn = isOn;
			gameObject.SetActive(isOn);
			// Uses activeInHierarchy so the pulse starts only when the parents are active too;
			// otherwise OnEnable starts it later.
			animBadge(gameObject.activeInHierarchy);
		}
	}

	void animBadge(bool isOn) {
		if(isOn) {
			transform.localScale = Vector3.one;
			transform.DOScale(1.4f, 0.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
		} else {
			transform.DOKill();
			transform.localScale = Vector3.one;
		}
	}

	void OnDisable() {
		animBadge(false);
	}

	void OnEnable() {
		if(isOn) {
			animBadge(true);
		}
	}
}
