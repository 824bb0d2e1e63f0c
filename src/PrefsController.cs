/*
 * Keeps the user's bookmarked catalogue objects in a dictionary keyed by their Info name and
 * mirrors them in PlayerPrefs as numbered keys "Bookmark#1", "Bookmark#2" and so on, with a
 * "HasBookmarks" flag. Start reads the keys back and looks each name up through the
 * ObjectController. Adding writes the next number, and deleting removes the matching key and moves
 * the later keys down one, so the numbers stay consecutive from 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class PrefsController : MonoBehaviour {

	public ObjectController controller;

	private Dictionary<string, GameObject> bookmarks = new Dictionary<string, GameObject>();

	// Use this for initialization
	void Start () {
		loadPrefs ();
	}

	private void loadPrefs () {
		bool loaded = false;
		if (PlayerPrefs.HasKey ("HasBookmarks")) {
			int i = 1;
			// Reading stops at the first missing number, so any keys after a gap are not loaded.
			while (!loaded) {
				if (PlayerPrefs.HasKey ("Bookmark#" + i)) {
					string bookmark = PlayerPrefs.GetString ("Bookmark#" + i);
					GameObject prefab = null;
					try { prefab = controller.getByName (bookmark); } catch (KeyNotFoundException) { }
					if (prefab != null) {
						bookmarks.Add (bookmark, prefab);
					} 
					else {
						Debug.Log("Bookmark#" + i + " doesn't actually exist in assets. It will be automatically deleted.");
						// The later keys move down, so the same number is read again.
						PlayerPrefs.DeleteKey ("Bookmark#" + i);
						DecreaseNextIndices (i + 1);
						PlayerPrefs.Save ();
						i--;
					}
				} 
				else {
					loaded = true;
				}
				i++;
			}
		}
		Debug.Log ("Bookmarks of the user: " + bookmarks.Count);
	}

	public bool addBookmark (GameObject prefab) { 
		Info info = prefab.GetComponent<Info>();

		if (bookmarks.ContainsKey (info.name)) {
			Debug.Log("Object " + info.name + "  already stored.");
			return false;
		}

		// The new key's number equals the count after adding, so with two bookmarks the third goes
		// to Bookmark#3; this relies on the numbers running from 1 without gaps.
		bookmarks.Add(info.name, prefab);
		Debug.Log ("Object: " + info.name + " stored into bookmarks.");

		// Updating the PlayerPref bookmark indices accordingly:
		PlayerPrefs.SetString ("Bookmark#" + bookmarks.Count, info.name);
		if (bookmarks.Count == 1) {
			PlayerPrefs.SetString ("HasBookmarks", "true");
		}
		PlayerPrefs.Save ();

		return true;
	}

	public bool deleteBookmark (GameObject prefab) { 
		Info info = prefab.GetComponent<Info>();
		
		if (!bookmarks.ContainsKey (info.name)) {
			Debug.Log("Object " + info.name + "  isn't even stored as a bookmark.");
			return false;
		}
		
		bookmarks.Remove(info.name);

		int deletionIndex = 0;
		bool found = false; 
		bool finished = false;

		int i = 1;
		// Scans from Bookmark#1 until the name matches or the first missing number is reached.
		while (!found && !finished) {
			// Updating the PlayerPref bookmark indices accordingly:
			if (PlayerPrefs.HasKey ("Bookmark#" + i)) { 
				if (PlayerPrefs.GetString("Bookmark#" + i) == info.name) {
					PlayerPrefs.DeleteKey ("Bookmark#" + i);
					deletionIndex = i; 
					found = true;
				}
			}
			else {
				finished = true;
			}
			i++;
		}

		if (finished) {
			Debug.Log("Object " + info.name + "  isn't even stored as a bookmark.");
			return false;
		}

		Debug.Log ("Object: " + info.name + " removed from bookmarks.");

		if (bookmarks.Count == 0) {
			PlayerPrefs.DeleteKey ("HasBookmarks");
		} 
		else {
			// The keys after the deleted one are moved down; deleting #2 of four moves #3 to #2
			// and #4 to #3, which leaves #1 to #3.
			DecreaseNextIndices(deletionIndex + 1);
		}
		PlayerPrefs.Save ();
		
		return true;
	}

	/// <summary>
	/// Rebuilds the store from the dictionary, numbering from 1 in the dictionary's enumeration
	/// order; DeleteAll clears every PlayerPrefs key, not just the bookmark keys.
	/// </summary>
	private void writeAll() {
		if (bookmarks.Count > 0) {
			// Deleting all keys on PlayerPrefs:
			PlayerPrefs.DeleteAll();

			// Updating the PlayerPref flag:
			PlayerPrefs.SetString("HasBookmarks", "true");
			
			// Updating the PlayerPref bookmark indices accordingly:
			int i = 0;
			foreach (KeyValuePair<string, GameObject> bookmark in bookmarks) {
				PlayerPrefs.SetString ("Bookmark#" + (++i), bookmark.Key);
			}
			PlayerPrefs.Save ();
		}
		else {
			// Deleting all keys on PlayerPrefs:
			PlayerPrefs.DeleteAll();

			// Not saving anything if the bookmark dictionary is empty:
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Returns a new list, so changing it does not change the dictionary.
	/// </summary>
	public List<GameObject> getBookmarks () {
		return new List<GameObject> (bookmarks.Values);
	}

	/// <summary>
	/// Moves each key from index upward to the number below it and stops at the first missing
	/// number; the caller has already deleted index-1, so that slot is free.
	/// </summary>
	private void DecreaseNextIndices (int index) {
		bool finished = false;
		int i = index;
		while (!finished) {
			if (PlayerPrefs.HasKey ("Bookmark#" + i)) {
				string value = PlayerPrefs.GetString("Bookmark#" + i);
				PlayerPrefs.DeleteKey ("Bookmark#" + i);
				PlayerPrefs.SetString("Bookmark#" + (i-1), value);
			} else {
				finished = true;
			}
			i++;
		}
	}

	public bool hasBookmarks () {
		return bookmarks.Count > 0;
	}

	public bool isStoredInBookmarks (GameObject prefab) {
		// Matches by the GameObject reference, whereas adding and deleting compare by Info name.
		return bookmarks.ContainsValue (prefab);
	}

}
