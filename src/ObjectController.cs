/*
 * Builds lookup tables from rawPrefabs at start and answers the menu, search and preview queries
 * from them. Placing a product loads its 3D model from Resources using the catalogue prefab's Info
 * and parents it under this object, which carries the trackable handler. Placement also resets the
 * variation view, info panel and viewfinder. The back key walks currentRank down through the menu
 * levels set by setRank, broadcasting to the GUI object, and at the top level asks an Android
 * helper to show a close-app alert. next, previous and at go to the current instance's
 * VariationHandler, so instantiate must have run first.
 */
using Mad2D;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ObjectController : MonoBehaviour {

    [Serializable]
    public class CategoryPreview {
        public string category;
        public Texture2D preview;
    }

    public List<GameObject> rawPrefabs;
    public VariationsView varview;
    public InfoPanelView infoPanel;
    public Viewfinder viewfinder;

    public AlertText alerts;

    public List<CategoryPreview> customizedCategoryPreviews;

    private bool favorite;
    private GameObject currentPrefab;
    private GameObject currentInstance;
    private VariationHandler variations;
    private GameObject gui;

    private Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
    private Dictionary<string, List<GameObject>> subcategories = new Dictionary<string, List<GameObject>>();
    private Dictionary<string, List<string>> categories = new Dictionary<string, List<string>>();
    private Dictionary<string, Texture> categoriesPreviews = new Dictionary<string, Texture>();
    /// <summary>
    /// -1 is the top level; Update reacts to the back key only while the rank is 3 or below.
    /// </summary>
    private int currentRank = -1;

	private TrackableEventHandler evtHandler;


    void Start () {
          fillDictionaries();
          Debug.Log ("Categorie: " + categories.Keys.Count);
          Debug.Log ("Sottocategorie: " + subcategories.Values.Count);
          gui = GameObject.Find ("GUI");
		evtHandler = this.gameObject.GetComponent<TrackableEventHandler> ();
	}

	// Update is called once per frame
	void Update () {
        if(Input.GetKeyDown(KeyCode.Escape) && currentRank <= 3) {
            if (currentRank == -1) {
                // These calls reach the Android Java side, and the alert is posted with
                // runOnUiThread because Android dialogs must be created on the UI thread.
                AndroidJavaClass classUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject objActivity = classUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

                AndroidJavaClass alertClass = new AndroidJavaClass ("com.dranebex.utilities.AlertHelper");

                objActivity.Call ("runOnUiThread", new AndroidJavaRunnable (() => {
                    alertClass.CallStatic("closeAppAlert", objActivity, alerts.title, alerts.message, alerts.positiveButton, alerts.negativeButton);
                })
            );
                return;
            }
            // Rank 3 jumps straight to 0, skipping 1 and 2; rank 0 becomes -1 and the GUI gets
            // "toTab"; ranks 1 and 2 step down by one, so 2 broadcasts show(1).
            switch (currentRank) {
                case 3:
                    currentRank = 0;
                    gui.BroadcastMessage("show", currentRank);
                    break;
                case 0:
                    currentRank--;
                    gui.BroadcastMessage("toTab");
                    break;
                default:
                    gui.BroadcastMessage("show",--currentRank);
                    break;
            }
        }
	}

    /// <summary>
    /// Products are keyed by Info.name, and a duplicate name makes Dictionary.Add throw. categories
    /// keeps each subcategory name once per category, but subcategories is keyed by subcategory
    /// name alone. Two categories that both list a subcategory named "Chairs" therefore share one
    /// product list.
    /// </summary>
    private void fillDictionaries() {
        for(int i = 0; i< rawPrefabs.Count; i++) {
            GameObject currentRawPrefab = rawPrefabs[i];
            Info currentInfo = currentRawPrefab.GetComponent<Info>();
            prefabs.Add(currentInfo.name, currentRawPrefab);

            string category = currentInfo.category;
            string subcategory = currentInfo.subcategory; 
            if (categories.ContainsKey(category)) {
                if (!categories[category].Contains(subcategory)) {
                    categories[category].Add(subcategory);
                }
            } else {
                categories[category] = new List<string>();
                categories[category].Add(subcategory);
            }

            if (subcategories.ContainsKey(subcategory)) {
                subcategories[subcategory].Add(currentRawPrefab);
            } else {
                subcategories[subcategory] = new List<GameObject>();
                subcategories[subcategory].Add(currentRawPrefab);
            }
        }

        // A duplicate category in the custom list throws; a category missing from a non-empty list
        // gets no preview, and getPreview returns null for it.
        if (customizedCategoryPreviews.Count > 0) {
            foreach (CategoryPreview cp in customizedCategoryPreviews) {
                categoriesPreviews.Add(cp.category, cp.preview);
            }
        } else {
            foreach (string category in categories.Keys) {
                // The default preview is the lowRender of the first product in the first
                // subcategory recorded for the category, both in rawPrefabs order.
                categoriesPreviews.Add(category, subcategories[categories[category][0]][0].GetComponent<Info>().lowRender);
            }
        }
    }

    public void next() {
        variations.applyNext();
    }

    public void previous() {
        variations.applyPrevious();
    }

    public void at(int index) {
        variations.applyAtIndex(index);
    }

    public void instantiate(GameObject prefab) {
        // Destroy takes effect at the end of the frame; the coroutine waits a second before
        // unloading unused assets, so the old model's resources are no longer referenced.
        if (currentInstance) {
            GameObject.Destroy(currentInstance);
            StartCoroutine(unloadAsset(currentInstance));
        }

        Quaternion quat = Quaternion.identity;
        quat.eulerAngles = prefab.GetComponent<Info>().orientation;

        // The prefab passed in is the catalogue entry holding Info; the model that is spawned is a
        // separate asset found under "3D/" plus prefabName in a Resources folder.
        GameObject model = (GameObject)Resources.Load("3D/" + prefab.GetComponent<Info>().prefabName, typeof(GameObject));

        currentInstance = Instantiate(model, 
			prefab.GetComponent<Info>().position, 
			quat);
        
		// Parenting under this object places the model relative to the marker and puts it among
		// the children whose renderers the trackable handler switches.
		currentInstance.transform.parent = this.gameObject.transform; 
		Debug.Log ("Instantiated in AR Mode, parent: " + currentInstance.transform.parent.name + " currentParent: " + this.gameObject.transform.name);
        variations = currentInstance.GetComponent<VariationHandler>();
        currentPrefab = prefab;

        if (hasMoreThanOneVariation()) {
            varview.activate(true);
        } else {
            varview.activate(false);
        }

        // Every new placement starts at the first variation.
        variations.applyAtIndex(0);
        infoPanel.activate(true);
		if (evtHandler != null) {
			// The new model's renderers start enabled, so this refresh hides them when the marker
			// is not currently detected or tracked.
			evtHandler.RefreshTrackableState ();
		}

        if(viewfinder != null) {
            viewfinder.setProductSelected(true);
        }
    }

    /// <summary>
    /// The getters return copies, so callers cannot change the internal tables; unknown keys yield
    /// null.
    /// </summary>
    public List<string> getCategories() {
        return new List<string>(categories.Keys);
    }

    public List<string> getSubCategories() {
        return new List<string>(subcategories.Keys);
    }

    public List<string> getSubCategories(string category) {
        if (!categories.ContainsKey(category)) {
            return null;
        }

        return new List<string>(categories[category]);
    }

    public List<GameObject> getObjects(string subcategory) {
        if(!subcategories.ContainsKey(subcategory)) {
            return null;
        }

        return new List<GameObject>(subcategories[subcategory]);
    }

    public bool hasMoreThanOneVariation() {
        // Reads currentInstance directly, so this and getVariations need a placed product.
        return currentInstance.GetComponent<VariationHandler>().variations.Count > 1;
    }

    public List<Variation> getVariations() {
        return currentInstance.GetComponent<VariationHandler>().getVariations();
    }

    /// <summary>
    /// Linear scan in rawPrefabs order; what counts as a match is decided by Info.match.
    /// </summary>
    public List<GameObject> search(string keyword) {
        List<GameObject> result = new List<GameObject>();

        foreach(GameObject rawPrefab in rawPrefabs) {
            if (rawPrefab.GetComponent<Info>().match(keyword)) {
                result.Add(rawPrefab);
            }
        }

        return result;
    }

    public GameObject getByName(string name) {
        // Throws KeyNotFoundException for an unknown name, unlike getObjects, which returns null.
        return prefabs[name];
    }

    public GameObject getCurrentPrefab() {
        return currentPrefab;
    }

    public Info getCurrentInfo() {
        return currentPrefab.GetComponent<Info>();
    }

	public VariationHandler getCurrentHandler() {
		return variations;
	}

    public void setRank(int rank) {
        this.currentRank = rank;
    }

    public int getCurrentRank() {
        return currentRank;
    }

    public bool isStoredInBookmarks() {
        return favorite;
    }

    public Texture getPreview(string category) {
        // The keys are category names, filled in by fillDictionaries.
        if (!categoriesPreviews.ContainsKey(category)) {
            return null;
        }

        return categoriesPreviews[category];
    }

    public bool instantiated() {
        return currentInstance != null;
    }

    protected IEnumerator unloadAsset(GameObject asset) {
        // WaitForSeconds uses scaled time, so a time scale of zero would hold the unload back.
        yield return new WaitForSeconds(1.0f);
        Resources.UnloadUnusedAssets();
    }
}
