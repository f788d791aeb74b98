/*
 * A static flag, shared by all instances, marking a research level-up.
 */
using UnityEngine;

public class NewDataEntryBannerAnimation : MonoBehaviour {
	public static bool justLeveledUpResearch;
}
