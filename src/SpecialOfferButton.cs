/*
 * Shows the offer button while SpecialOfferController reports time left. Does nothing until an
 * instance has woken.
 */
using UnityEngine;
using System;

public class SpecialOfferButton : MonoBehaviour {
	public static SpecialOfferButton instance;
	public GameObject Button;

	void Awake () {
		instance = this;
	}

	public static void UpdateSpecialOffer () {
		if (instance != null)
			instance.Button.SetActive(SpecialOfferController.TimeToEndOffer() > TimeSpan.Zero);
	}
}
