/*
 * Drives a car decoration screen for whichever car GameManager.carSelectionIndex picks. Start
 * shows that car, resets its body material's _HueShift, _Sat and _Val, hides the first child of
 * each unlocked vinyl and color grid entry, and schedules a sound. Button handlers switch between
 * the two side grids and apply an unlocked vinyl texture or a per-car color preset to the selected
 * car. For a locked item they instead store the item, its name and its texture on InAppPurchases
 * and push the WatchVideoPopup panel. All per-car arrays are indexed by that one value, read fresh
 * from GameManager on every access.
 */
using UnityEngine;

public class CarVinylPanel : BasePanel {
	/// <summary>
	/// Last item looked up by a vinyl or color selection handler; it is set before the lock check
	/// and passed to InAppPurchases only when that item is locked.
	/// </summary>
	BaseItem itemsToUnlock;

	/// <summary>
	/// Car roots indexed by carSelectionIndex; Start activates only the selected one and leaves the
	/// others' active state as the scene set it.
	/// </summary>
	public GameObject[] cars;
	/// <summary>
	/// Index 0 holds the vinyl grid and index 1 the color grid; the two click handlers below show
	/// one and hide the other.
	/// </summary>
	public GameObject[] sideGrids;
	/// <summary>
	/// Vinyl overlay widget per car, indexed by carSelectionIndex; OnVinylButtonSelection writes
	/// entries 0 to 5 and OnDeleteButtonClicked clears every entry.
	/// </summary>
	public UITexture[] vinylsOnCars;
	/// <summary>
	/// Body widget per car whose material carries the _HueShift, _Sat and _Val floats that Start
	/// resets and OnColorButtonSelection sets.
	/// </summary>
	public UITexture[] carBodies;
    /// <summary>
    /// Vinyl buttons in the same order as vinylsDictionary's keys enumerate; each needs a first
    /// child, which is hidden when its item is unlocked.
    /// </summary>
    public GameObject[] vynilsInGrid;
    /// <summary>
    /// Color buttons, paired with colorsDictionary keys the same way vynilsInGrid is paired with
    /// vinylsDictionary.
    /// </summary>
    public GameObject[] colorsInGrid;


	void Start (){

		GoogleAnalytics.LogScreenView("Car Decoration Screen");

		// Writes the same value OnDeleteButtonClicked writes, so entering the screen leaves
		// vinylSelectionIndex as the delete button would.
		Singleton<GameManager>.Instance.vinylSelectionIndex = "20";
        // The selected car is activated by index, so carSelectionIndex must be within the bounds
        // of cars, carBodies and vinylsOnCars.
        cars [Singleton<GameManager>.Instance.carSelectionIndex].SetActive(true);

		// setting uitextures to deafult value
		carBodies[Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat("_HueShift", 0f);
		carBodies[Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat("_Sat", 1f);
		carBodies[Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat("_Val", 1f);

        // Both passes only hide children and never show them, so a locked entry keeps whatever
        // state its first child had in the scene.
        InitializeVynilsArray();
        InitializeColorsArray();

        // Invoke finds the method by its string name, so renaming OnNosSound without changing this
        // string silently drops the sound; the 0.7 second delay follows scaled game time.
        Invoke("OnNosSound",0.7f);
	}

    /// <summary>
    /// Target of the delayed Invoke from Start.
    /// </summary>
    void OnNosSound()
    {
        Singleton<SoundManager>.Instance.PlayNosSound();
    }


	/// <summary>
	/// Empty per-frame callback; it does no work.
	/// </summary>
	void Update () {
	
	}


    /// <summary>
    /// Walks vinylsDictionary in its enumeration order with a running counter, so the n-th key
    /// pairs with vynilsInGrid[n]; for example, if the third key enumerated is unlocked,
    /// vynilsInGrid[2] has its first child hidden. More keys than grid entries throws
    /// IndexOutOfRangeException at the first extra key, while extra grid entries are left
    /// untouched.
    /// </summary>
    public void InitializeVynilsArray()
    {
        int i = 0;
        foreach(string key in Singleton<GameManager>.Instance.vinylsDictionary.Keys)
        {
            if(!Singleton<GameManager>.Instance.vinylsDictionary[key].isLocked)
            {
                vynilsInGrid[i].transform.GetChild(0).gameObject.SetActive(false);
            }
            // The counter advances for locked keys too, so the pairing is by position in the
            // dictionary, not by count of unlocked items.
            i++;
        }
    }
    /// <summary>
    /// Mirrors InitializeVynilsArray for colorsDictionary and colorsInGrid, with the same
    /// positional pairing and the same out-of-range failure when the dictionary has more keys than
    /// the grid has entries.
    /// </summary>
    public void InitializeColorsArray()
    {
        int i = 0;
        foreach (string key in Singleton<GameManager>.Instance.colorsDictionary.Keys)
        {
            if (!Singleton<GameManager>.Instance.colorsDictionary[key].isLocked)
            {
                colorsInGrid[i].transform.GetChild(0).gameObject.SetActive(false);
            }
            i++;
        }
    }

	/// <summary>
	/// Shows the vinyl grid and hides the color grid; unlike the selection handlers it plays no
	/// sound.
	/// </summary>
	public void OnVinylButtonClicked(){
		sideGrids [1].SetActive (false);
		sideGrids [0].SetActive (true);
	}

	/// <summary>
	/// Reverse of OnVinylButtonClicked: color grid shown, vinyl grid hidden.
	/// </summary>
	public void OnColorButtonClicked(){
		sideGrids [0].SetActive (false);
		sideGrids [1].SetActive (true);
		
	}

	/// <summary>
	/// The tapped button's GameObject name is the key into vinylsDictionary and, for unlocked
	/// vinyls, also the file name under the car's Resources folder. An unlocked vinyl is recorded
	/// as vinylSelectionIndex and loaded onto the selected car's overlay; a locked one is handed to
	/// InAppPurchases and opens the watch-video popup, with nothing applied to the car.
	/// </summary>
	public void OnVinylButtonSelection(GameObject vinyl){
         // Stored before the lock test so the locked branch can pass it on; the tap sound below
         // plays on both branches.
         itemsToUnlock = Singleton<GameManager>.Instance.vinylsDictionary[vinyl.name];
        Singleton<SoundManager>.Instance.PlayTapButtonSound();

		// Looks up the same key again; only isLocked decides between applying the vinyl and the
		// purchase hand-off.
		if(!Singleton<GameManager>.Instance.vinylsDictionary[vinyl.name].isLocked){
			// Kept as the button name string, the same kind of value Start and
			// OnDeleteButtonClicked write.
			Singleton<GameManager>.Instance.vinylSelectionIndex = vinyl.name;
			// Car index picks the Resources folder: indices 0 and 1 map to "Car2/" and "Car1/",
			// and 2 to 5 map to "Car3/" to "Car6/"; for example, car 3 with a button named "v7"
			// loads "Car4/v7". Resources.Load returns null when nothing is at that path, leaving
			// the overlay without a texture, and an index above 5 changes nothing on screen
			// although vinylSelectionIndex is already updated.
			if (Singleton<GameManager> .Instance.carSelectionIndex == 0) {
				vinylsOnCars [0].mainTexture = Resources.Load<Texture> ("Car2/" + vinyl.name);
			}else if (Singleton<GameManager> .Instance.carSelectionIndex == 1) {
				vinylsOnCars [1].mainTexture = Resources.Load<Texture> ("Car1/" + vinyl.name);

			}else if (Singleton<GameManager>.Instance.carSelectionIndex == 2) {
				vinylsOnCars [2].mainTexture = Resources.Load<Texture> ("Car3/" + vinyl.name);
			}else if (Singleton<GameManager>.Instance.carSelectionIndex == 3) {
				vinylsOnCars [3].mainTexture = Resources.Load<Texture> ("Car4/" + vinyl.name);
			}else if (Singleton<GameManager>.Instance.carSelectionIndex == 4) {
				vinylsOnCars [4].mainTexture = Resources.Load<Texture> ("Car5/" + vinyl.name);
			}else if (Singleton<GameManager>.Instance.carSelectionIndex == 5) {
				vinylsOnCars [5].mainTexture = Resources.Load<Texture> ("Car6/" + vinyl.name);
			}
		}
		else{
			// These three InAppPurchases fields are read by CongratzPopup's Start for its label
			// and image, which is why the texture comes from the tapped button rather than from
			// the car folder.
			Singleton<InAppPurchases>.Instance.itemToUnlock = itemsToUnlock;
			Singleton<InAppPurchases>.Instance.itemToUnlockText = Singleton<GameManager>.Instance.vinylsDictionary[vinyl.name].itemName;
			// Reads the button's texture name, so the button needs a UITexture with a texture
			// assigned when a locked vinyl is tapped.
			Debug.Log(vinyl.GetComponent<UITexture>().mainTexture.name);
			Singleton<InAppPurchases>.Instance.itemToUnlockTexture = vinyl.GetComponent<UITexture>().mainTexture;
			GameNavigationController.Instance.PushPanel(GameNavigationController.GameState.WatchVideoPopup);
		}

	}

	/// <summary>
	/// "bin" is tested before any dictionary lookup, so that button needs no colorsDictionary entry
	/// and is never locked. Every other button name must be both a colorsDictionary key and an
	/// integer string, because int.Parse throws FormatException otherwise. Unlocked colors apply
	/// the preset for the pair of car index and color index; locked ones go through the same
	/// InAppPurchases hand-off as locked vinyls.
	/// </summary>
	public void OnColorButtonSelection(GameObject colorName){

        // Plays before any branch, so "bin", locked and unlocked taps all make the sound.
        Singleton<SoundManager>.Instance.PlayTapButtonSound();
        if (colorName.name == "bin") {
			carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_HueShift", 1f);
			carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Sat", 1f);
			carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Val", 1f);
 			// Toggling enabled off and on runs the widget's OnDisable and OnEnable, so it is
 			// rebuilt with the changed material floats; the same pair closes the unlocked branch
 			// below.
 			carBodies [Singleton<GameManager>.Instance.carSelectionIndex].enabled = false;
			carBodies [Singleton<GameManager>.Instance.carSelectionIndex].enabled = true;

		}
		else{

            // As in the vinyl handler, the item is stored before the lock check so the locked
            // branch can forward it.
            itemsToUnlock = Singleton<GameManager>.Instance.colorsDictionary[colorName.name];
			if(!Singleton<GameManager>.Instance.colorsDictionary[colorName.name].isLocked){
				// Parsed only for unlocked colors; for example, a button named "3" on car 0 gets
				// _HueShift 260, _Sat 6, _Val 1, while the same button on car 1 gets 1, 1, 1.
				// Names outside 0 to 7, or a car index above 5, match no preset, so the material
				// keeps its previous values and only the refresh below runs.
				int colorIndex = int.Parse(colorName.name);
	
		
				// Each car index has its own eight-entry table, so a color index does not stand
				// for one fixed set of values across cars.
				if (Singleton<GameManager> .Instance.carSelectionIndex == 0) {
					if (colorIndex == 0) {
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_HueShift", 80f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Sat", 4f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Val", 1.2f);
					} else if (colorIndex == 1) {
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_HueShift", 47f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Sat", 3f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Val", 1.1f);
					} else if (colorIndex == 2) {
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_HueShift", 321f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Sat", 3f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Val", 1.3f);
					} else if (colorIndex == 3) {
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_HueShift", 260f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Sat", 6f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Val", 1f);
					} else if (colorIndex == 4) {
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_HueShift", 214f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Sat", 4f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Val", 0.7f);
					} else if (colorIndex == 5) {
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_HueShift", 215f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Sat", 7f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Val", 1f);
					} else if (colorIndex == 6) {
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_HueShift", 137f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Sat", 10f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Val", 0.5f);
					} else if (colorIndex == 7) {
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_HueShift", 116f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Sat", 5f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Val", 0.8f);
					}
				} else if (Singleton<GameManager> .Instance.carSelectionIndex == 1) {
					if (colorIndex == 0) {
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_HueShift", 150f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Sat", 1f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Val", 2f);
					} else if (colorIndex == 1) {
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_HueShift", 116f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Sat", 2.5f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Val", 1f);
					} else if (colorIndex == 2) {
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_HueShift", 28f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Sat", 3f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Val", 1.1f);
					} else if (colorIndex == 3) {
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_HueShift", 1f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Sat", 1f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Val", 1f);
					} else if (colorIndex == 4) {
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_HueShift", -55f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Sat", 0.7f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Val", 1f);
					} else if (colorIndex == 5) {
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_HueShift", 250f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Sat", 4f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Val", 0.8f);
					} else if (colorIndex == 6) {
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_HueShift", 206f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Sat", 1.86f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Val", 1f);
					} else if (colorIndex == 7) {
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_HueShift", 168f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Sat", 2f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Val", 1f);
					}
				} else if (Singleton<GameManager> .Instance.carSelectionIndex == 2) {
					if (colorIndex == 0) {
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_HueShift", 147f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Sat", 3f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Val", 3f);
					} else if (colorIndex == 1) {
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_HueShift", 46f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Sat", 5f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Val", 1f);
					} else if (colorIndex == 2) {
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_HueShift", 21f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Sat", 7f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Val", 1f);
					} else if (colorIndex == 3) {
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_HueShift", 0f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Sat", 2.5f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Val", 1f);
					} else if (colorIndex == 4) {
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_HueShift", 269f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Sat", 2.55f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Val", 1f);
					} else if (colorIndex == 5) {
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_HueShift", 240f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Sat", 4.5f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Val", 0.9f);
					} else if (colorIndex == 6) {
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_HueShift", 206f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Sat", 2.5f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Val", 1f);
					} else if (colorIndex == 7) {
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_HueShift", 190f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Sat", 2.5f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Val", 1.2f);
					}
				} else if (Singleton<GameManager> .Instance.carSelectionIndex == 3) {
					if (colorIndex == 0) {
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_HueShift", 0f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Sat", 1.4f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Val", 0.9f);
					} else if (colorIndex == 1) {
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_HueShift", 260f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Sat", 2f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Val", 0.78f);
					} else if (colorIndex == 2) {
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_HueShift", 205f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Sat", 1.84f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Val", 1f);
					} else if (colorIndex == 3) {
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_HueShift", 174f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Sat", 4f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Val", 0.8f);
					} else if (colorIndex == 4) {
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_HueShift", 150f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Sat", 3.6f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Val", 0.6f);
					} else if (colorIndex == 5) {
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_HueShift", 76f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Sat", 1.8f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Val", 1f);
					} else if (colorIndex == 6) {
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_HueShift", 44f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Sat", 5.2f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Val", 0.5f);
					} else if (colorIndex == 7) {
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_HueShift", 24f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Sat", 3f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Val", 0.5f);
					}
				} else if (Singleton<GameManager> .Instance.carSelectionIndex == 4) {
					if (colorIndex == 0) {
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_HueShift", -80f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Sat", 1.8f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Val", 1.1f);
					} else if (colorIndex == 1) {
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_HueShift", -153f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Sat", 1f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Val", 1f);
					} else if (colorIndex == 2) {
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_HueShift", 167f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Sat", 1f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Val", 1f);
					} else if (colorIndex == 3) {
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_HueShift", 105f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Sat", 2f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Val", 0.8f);
					} else if (colorIndex == 4) {
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_HueShift", 77f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Sat", 1.8f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Val", 0.88f);
					} else if (colorIndex == 5) {
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_HueShift", 33f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Sat", 1.8f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Val", 0.7f);
					} else if (colorIndex == 6) {
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_HueShift", -21f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Sat", 3.4f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Val", 1f);
					} else if (colorIndex == 7) {
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_HueShift", -30f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Sat", 1f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Val", 1f);
					}
				} else if (Singleton<GameManager>.Instance.carSelectionIndex == 5) {
					if (colorIndex == 0) {
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_HueShift", -12f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Sat", 1.3f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Val", 1f);
					} else if (colorIndex == 1) {
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_HueShift", 245f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Sat", 1.3f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Val", 0.9f);
					} else if (colorIndex == 2) {
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_HueShift", 217f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Sat", 1f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Val", 1f);
					} else if (colorIndex == 3) {
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_HueShift", 170f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Sat", 13f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Val", 1f);
					} else if (colorIndex == 4) {
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_HueShift", -38f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Sat", -3.4f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Val", 1f);
					} else if (colorIndex == 5) {
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_HueShift", -592f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Sat", 3.17f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Val", 1f);
					} else if (colorIndex == 6) {
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_HueShift", 402f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Sat", 5.8f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Val", 0.28f);
					} else if (colorIndex == 7) {
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_HueShift", 23f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Sat", 2f);
						carBodies [Singleton<GameManager>.Instance.carSelectionIndex].material.SetFloat ("_Val", 0.6f);
					}
				}

				// Runs for every unlocked color other than "bin", including ones that matched no
				// preset.
				carBodies [Singleton<GameManager>.Instance.carSelectionIndex].enabled = false;
				carBodies [Singleton<GameManager>.Instance.carSelectionIndex].enabled = true;
			}
			else{

				// Same hand-off as the locked vinyl branch, using the item's name and the color
				// button's own texture.
				Singleton<InAppPurchases>.Instance.itemToUnlock = itemsToUnlock;
				Singleton<InAppPurchases>.Instance.itemToUnlockText = Singleton<GameManager>.Instance.colorsDictionary[colorName.name].itemName;
				Debug.Log(colorName.GetComponent<UITexture>().mainTexture.name);
				Singleton<InAppPurchases>.Instance.itemToUnlockTexture = colorName.GetComponent<UITexture>().mainTexture;
				GameNavigationController.Instance.PushPanel(GameNavigationController.GameState.WatchVideoPopup);
			}
		}

	}

	/// <summary>
	/// Resets vinylSelectionIndex to the value Start writes and clears the overlay texture on every
	/// car, not only the selected one; the body color is left as it is.
	/// </summary>
	public void OnDeleteButtonClicked(){
		Singleton<GameManager>.Instance.vinylSelectionIndex = "20";
		// Bounded by vinylsOnCars's own length, so it covers however many car overlays are
		// assigned.
		for (int i = 0; i < vinylsOnCars.Length; i++) {
			vinylsOnCars [i].GetComponent<UITexture> ().mainTexture = null;
		}
	}

	/// <summary>
	/// Moves to FinalPhotoPanel without writing anything back; the vinyl choice is already in
	/// GameManager, while the color exists only in the selected body's material.
	/// </summary>
	public void OnNextButtonClicked(){
        Singleton<SoundManager>.Instance.PlayButtonClickSound();
		GameNavigationController.Instance.PushPanel (GameNavigationController.GameState.FinalPhotoPanel);
	}

	/// <summary>
	/// Re-runs both grid passes, which can hide first children of items unlocked since Start but
	/// never shows one again.
	/// </summary>
	void UpdateUIChanges(){
        InitializeVynilsArray();
        InitializeColorsArray();
	}
}
