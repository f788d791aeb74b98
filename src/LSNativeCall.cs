using UnityEngine;
using System.Runtime.InteropServices;

public class LSNativeCall {

	[DllImport("__Internal")]
	private static extern void UIActivityVC(string text);
	[DllImport("__Internal")]
	private static extern void UIActivityVCImage(string text);

	public static void ShowUIActivityVC(string text) {
		#if UNITY_IPHONE
		UIActivityVC ( text );
		#endif
	}

	public static void ShowUIActivityVCImage(string text) {
		#if UNITY_IPHONE
		UIActivityVCImage ( text );
		#endif
	}
}
