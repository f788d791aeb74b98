/*
 * Captures the screen and shares it on Twitter. Setting takeHiResShot makes LateUpdate start
 * CaptureScreenshot once. That coroutine disables cameras outside layersToRender, waits for the
 * end of the frame, saves the screen as a PNG under the user's Personal folder, authorizes Twitter
 * if needed and shares the file with subtitle, then re-enables the cameras it disabled. The
 * cameras list is shared: DisableUnwantedCameras fills it with the cameras it turned off so
 * EnableCameras can restore them, while GetCameras fills it with the cameras on the rendered
 * layers instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class ScreenshotManager : MonoBehaviour {

    public int resWidth = 2550;
    public int resHeight = 3300;
    public LayerMask layersToRender;
    public List<Camera> cameras = new List<Camera>();
    public string subtitle = string.Empty;
    public bool takeHiResShot = false;
    public bool takingScreenshot = false;

    public void GetCameras() {
        cameras.Clear();
        foreach (Camera c in Camera.allCameras) {
            // The camera's layer becomes a single bit; layer 5 gives 1 << 5 = 32, which is tested
            // against the layersToRender bitmask.
            int layerMask = 1 << c.gameObject.layer;
            if ((layerMask & layersToRender) != 0) {
                cameras.Add(c);
            }
        }
    }

    public void DisableUnwantedCameras() {
        // Clearing first leaves only the cameras this call disabled, which is exactly what
        // EnableCameras turns back on.
        cameras.Clear();
        foreach (Camera c in Camera.allCameras) {
            int layerMask = 1 << c.gameObject.layer;
            if ((layerMask & layersToRender) == 0) {
                c.enabled = false;
                cameras.Add(c);
            }
        }
    }

    public void EnableCameras() {
        foreach (Camera c in cameras) {
            c.enabled = true;
        }
    }

    void LateUpdate() {
        if (takeHiResShot == true) {
            StartCoroutine("CaptureScreenshot");
            // The flag is reset right after starting, so each request starts the coroutine only
            // once.
            takeHiResShot = false;
        } 
    }

    public IEnumerator CreateLayeredTexture() {
        Debug.Log(Time.time);
        yield return new WaitForEndOfFrame();
        Debug.Log(Time.time);
        GameObject _TCam = (GameObject)Instantiate(Resources.Load("SocialPlatform/TextureCam"));
        RenderTexture _targetTex = new RenderTexture(Screen.width, Screen.height, 24, RenderTextureFormat.ARGB32);
        RenderTexture _tempTex = new RenderTexture(Screen.width, Screen.height, 24, RenderTextureFormat.ARGB32);
        _targetTex.isPowerOfTwo = false;
        _TCam.camera.targetTexture = _targetTex;
        _targetTex.Create();

        GameObject _GUITexCombiner = (GameObject)Instantiate(Resources.Load("SocialPlatform/TextureCombiner"));
        _GUITexCombiner.transform.localScale = new Vector3(0, 0, 0);
        _GUITexCombiner.transform.position = new Vector3(0, 0, 0);
        _GUITexCombiner.guiTexture.pixelInset = new Rect(0, 0, Screen.width, Screen.height);

        // The loop runs only for i = 1, so it uses just the second camera in the list, which must
        // hold at least two entries.
        for (int i = 1; i < 2; i++) {
            Camera c = this.cameras[i];
            c.targetTexture = _tempTex;
            _tempTex.Create();

            _GUITexCombiner.guiTexture.texture = _tempTex;

            // The camera renders into _tempTex, which the combiner's GUI texture shows, and
            // TextureCam then renders into _targetTex.
            RenderTexture.active = _tempTex;

            c.Render();
            _TCam.camera.Render();

            c.targetTexture = null;
            RenderTexture.active = null;
        }
        Texture2D _newTex = new Texture2D(Screen.width, Screen.height, TextureFormat.ARGB32, false);
        // ReadPixels copies from the active render texture, so _targetTex is made active first.
        RenderTexture.active = _targetTex;
        _newTex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        _newTex.Apply(true);
        RenderTexture.active = null;
        Object.Destroy(_GUITexCombiner);
        Object.Destroy(_TCam);
        _targetTex.Release();
        _tempTex.Release();
        Object.Destroy(_targetTex);
        Object.Destroy(_tempTex);
        // The result texture is destroyed as well, so nothing created here outlives the coroutine.
        Object.Destroy(_newTex);
    }

    /// <summary>
    /// Takes a screenshot at the screen's resolution and attempts a tweet
    /// </summary>
    /// <returns>The screenshot.</returns>
	IEnumerator CaptureScreenshot(){

		Debug.Log ("Taking screenshot");
		// Takes the screenshot
		takingScreenshot = true;
		DisableUnwantedCameras ();

        // Reading the screen must wait until the frame has finished rendering, otherwise
        // ReadPixels can capture an incomplete image.
        yield return new WaitForEndOfFrame();

        Texture2D tex = new Texture2D(Screen.width, Screen.height);
        tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        tex.Apply();

        byte[] bytes = tex.EncodeToPNG();
        // Only the encoded bytes are needed, so the texture is freed right away.
        Object.Destroy(tex);
        File.WriteAllBytes(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "/Shattered Planet/Screenshot.png", bytes);
		
		Debug.Log ("Screenshot complete. Attempting to authorize");

		// Sends the screenshot as a tweet.
		if (!Twitter.instance.IsBinded) {
			Twitter.instance.Authorize ();
			// Polls once per frame until authorizing stops; the binding is checked again
			// afterwards because authorization may have failed.
			while(Twitter.instance.isAuthorizing == true){
				yield return null;
			}
			Debug.Log("Authorization attempt finished");
		}
		
		if (Twitter.instance.IsBinded) {
			Twitter.instance.ShareWithImage(subtitle, System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "/Shattered Planet/Screenshot.png");
		}

		// Cameras are restored whether or not the share happened.
		EnableCameras ();
		Debug.Log ("Finished screenshot");
		takingScreenshot = false;
    }
}
