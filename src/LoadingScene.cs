/*
 * Shows a full-screen splash while a caller runs StartLoadingLevel. That coroutine copies the
 * marker dataset files out of StreamingAssets into persistent storage, then starts loading the
 * target scene asynchronously. With unityPro set, the loaded scene is held back until
 * activateSceneChange is called, so a caller can poll getProgress first.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingScene : MonoBehaviour
{
		public String sceneToLoadName;

		public Texture2D splashScreenAndroid;
		public Texture2D splashScreenIPhone4;
		public Texture2D splashScreenIPhone5;
		public Texture2D splashScreenIPad2;
		public Texture2D splashScreenIPad3;

		public EnergyBar bar;

		public bool unityPro = true;

		private AsyncOperation operation = null;

		private Texture2D texToRender;

		void Start ()
		{
				texToRender = splashToRender ();
		}

		void Update ()
		{
		}
	
		void OnGUI ()
		{

				// In OnGUI, lower depth values draw on top, so this high value keeps the splash
				// behind any other immediate-mode GUI content.
				GUI.depth = 10000;

				GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), texToRender, ScaleMode.StretchToFill);
		}

	

		public IEnumerator StartLoadingLevel ()
		{
				Debug.Log ("Loading level " + sceneToLoadName + " started!");
		
				// The copy finishes before the scene load begins, so the next scene finds the
				// dataset files already in persistent storage.
				yield return StartCoroutine (ExtractObbDatasets ());

				operation = SceneManager.LoadSceneAsync (sceneToLoadName);
				if (unityPro) {
						operation.allowSceneActivation = false;
				}
				yield return null;
		}
	
		/// <summary>
		/// Returns -1 until StartLoadingLevel has created the operation, which separates "not
		/// started" from zero progress; while activation is held back, Unity's progress stops at
		/// 0.9 instead of reaching 1.
		/// </summary>
		public float getProgress ()
		{
				if (operation != null) {
						return operation.progress;
				}
				return -1;
		}

		public void activateSceneChange ()
		{
				Debug.Log ("Activating Scene Change!");
				// operation is null until StartLoadingLevel has passed the extraction step; an
				// earlier call changes nothing.
				if (operation != null) {
						operation.allowSceneActivation = true;
				}
		}

		public Texture2D splashToRender ()
		{
				return splashScreenAndroid;
		}

	private IEnumerator ExtractObbDatasets() {
		string[] filesInOBB = new string[] { "Galnevex.dat", "Galnevex.xml" };
		foreach (var filename in filesInOBB) {
			// On Android, streamingAssetsPath lies inside the package and is read through WWW
			// rather than File APIs; the copy goes to persistentDataPath, where ordinary file IO
			// works.
			var uri = Application.streamingAssetsPath + "/Vuforia/" + filename;
			var outputFilePath = Application.persistentDataPath + "/Vuforia/" + filename;
			if (!Directory.Exists(Path.GetDirectoryName(outputFilePath)))
			{
				Directory.CreateDirectory(Path.GetDirectoryName(outputFilePath));
			}
			WWW www = new WWW(uri);
			yield return www;
			Save(www, outputFilePath);
			www.Dispose();
			yield return new WaitForEndOfFrame();
		}
	}

	private void Save(WWW www, string outputPath) {
		File.WriteAllBytes(outputPath, www.bytes);
		if (File.Exists(outputPath)) {
			Debug.Log("File successfully saved at: " + outputPath);
		} else {
			Debug.Log("Failure!! - File does not exist at: " + outputPath);
		}
	}
}
