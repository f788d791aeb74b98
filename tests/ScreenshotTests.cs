/*
 * Tests the screenshot manager on a scene built by Play. One test takes a hi-res shot under a
 * temporary home folder and checks the PNG file, the camera toggling and the share call. The other
 * checks which cameras are collected and what the layered-texture coroutine leaves behind.
 */
using System;
using System.IO;
using System.Reflection.Metadata;
using System.Reflection.Metadata.Ecma335;
using System.Reflection.PortableExecutable;
using UnityEngine;
using Xunit;

public class ScreenshotTests {
	[Fact]
	public void HiResShotWrittenAndShared() => Home(p => {
		var sm = Play.Scene().sceneLoader.ScreenshotManager;
		// The mask has only bit 8 set, so only layer-8 cameras count for the shot.
		sm.layersToRender = 1 << 8;
		var pr = Play.Add<Probe>("Probe");
		pr.a = Cam(8); pr.b = Cam(0);
		Twitter.instance.IsBinded = false;
		sm.subtitle = "hi";
		sm.takeHiResShot = true;
		// The probe records both cameras each frame: the layer-0 camera is off during the shot
		// frame and back on in the next.
		Play.Frames(2);
		Assert.Single(Debug.messages.FindAll(m => m == "Taking screenshot"));
		Assert.Equal("TrueFalse;TrueTrue;", pr.s);
		// These are the first four bytes of the PNG signature.
		Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(p)[..4]);
		var w = Twitter.instance;
		Assert.Equal((true, "hi", p, false), (w.IsBinded, w.sharedText, w.sharedImagePath, sm.takingScreenshot));
	});

	[Fact]
	public void GetCamerasAndLayeredTexture() {
		var sm = Play.Scene().sceneLoader.ScreenshotManager;
		Resources.Register("SocialPlatform/TextureCam", Play.Add<Camera>("TextureCam").gameObject);
		Resources.Register("SocialPlatform/TextureCombiner", Play.Add<GUITexture>("TextureCombiner").gameObject);
		sm.layersToRender = 1 << 8;
		Camera a = Cam(8), b = Cam(0), c = Cam(8);
		sm.GetCameras();
		Assert.Equal(new[] { a, c }, sm.cameras);
		int n = Debug.messages.Count;
		sm.StartCoroutine(sm.CreateLayeredTexture());
		Play.Frames(1);
		Assert.Equal(n + 2, Debug.messages.Count);
		Assert.Null(c.targetTexture);
	}

	class Probe : MonoBehaviour {
		public Camera a, b;
		public string s = "";
		void LateUpdate() { s += a.enabled + "" + b.enabled + ";"; }
	}

	static Camera Cam(int layer) {
		var c = Play.Add<Camera>("Cam" + layer);
		c.gameObject.layer = layer;
		return c;
	}

	// A fresh home with the shot's folder.
	internal static void Home(Action<string> t) {
		string h = Environment.GetEnvironmentVariable("HOME");
		Environment.SetEnvironmentVariable("HOME", Directory.CreateTempSubdirectory().FullName);
		// DoNotVerify returns the Personal path even before it exists. On Unix, .NET derives that
		// path from HOME, so the shot lands in the temp folder.
		string p = Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.DoNotVerify) + Shot();
		Directory.CreateDirectory(Path.GetDirectoryName(p));
		try { t(p); } finally { Environment.SetEnvironmentVariable("HOME", h); }
	}

	static string Shot() {
		var r = new PEReader(File.OpenRead(typeof(ScreenshotManager).Assembly.Location)).GetMetadataReader();
		var u = MetadataTokens.UserStringHandle(1);
		while (!u.IsNil && !r.GetUserString(u).EndsWith("/Screenshot.png")) u = r.GetNextHandle(u);
		return r.GetUserString(u);
	}
}
