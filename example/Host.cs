// The host: it plays Unity's part and no more. It builds the scene the scripts need, then reads a
// player's input from standard input (tap, drag, wait, back, show) and runs the frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using UnityEngine;
using unitycoder_MobilePaint;
using GameState = GameNavigationController.GameState;

/// <summary>
/// Build must run before any command, since every command finds its objects, panels and singletons
/// in the scene Build makes; afterwards each command drives the scripts by reflection, messages or
/// key presses, then advances frames through PlayerLoop.
/// </summary>
public static class Host {
	/// <summary>
	/// Length of every per-car array made through PerCar; car objects are named car0 to car5, while
	/// the selection grid buttons are named 1 to 6.
	/// </summary>
	const int CarCount = 6;

	/// <summary>
	/// An exception from one command is printed and the loop goes on, so only the end of input ends
	/// the session, and preferences are saved just then.
	/// </summary>
	public static void Main() {
		Build();
		Console.WriteLine("Ready: tap <Component> <method> [object], drag <Component> <tag> <steps>, wait <seconds>, back, show");
		string line;
		while ((line = Console.ReadLine()) != null) {
			try {
				Execute(line);
			} catch (Exception e) {
				Console.WriteLine("Error: " + e.Message);
			}
		}
		PlayerPrefs.Save();
	}

	public static void Execute(string line) {
		// Any run of spaces separates words; a command missing an argument throws on the index,
		// and Main prints that as an error.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		switch (words[0]) {
		case "tap": Tap(words[1], words[2], words.Length > 3 ? words[3] : null); break;
		case "drag": Drag(words[1], words[2], int.Parse(words[3])); break;
		// The invariant culture makes "wait 0.5" mean half a second whatever the machine's locale.
		case "wait": PlayerLoop.Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture)); break;
		case "back": Back(); break;
		case "show": Console.Write(Show()); break;
		default: throw new ArgumentException("unknown command: " + words[0]);
		}
	}

	/// <summary>
	/// A button: the method of the active component, with the named object under it as argument;
	/// then that frame and the next, where the panels it opened start.
	/// </summary>
	public static void Tap(string component, string method, string objectName = null) {
		// Only the GameObject's activity is checked, so the first matching component in
		// PlayerLoop's object order wins even if it is disabled.
		MonoBehaviour target = ActiveComponent(component);
		// GetMethod(string) looks only at public methods and throws AmbiguousMatchException when
		// several overloads share the name.
		MethodInfo handler = target.GetType().GetMethod(method) ?? throw new ArgumentException("no method " + method);
		// The object is searched only below the target's own GameObject; with no object named, a
		// method that takes a parameter gets a null argument array and Invoke rejects it.
		object[] arguments = objectName == null ? null : new object[] { Under(target.gameObject, objectName) ?? throw new ArgumentException("no object " + objectName) };
		try {
			handler.Invoke(target, arguments);
		} catch (TargetInvocationException e) {
			// Rethrowing the inner exception with its own stack lets Main print the script's
			// message instead of the reflection wrapper's.
			ExceptionDispatchInfo.Capture(e.InnerException).Throw();
		}
		// Run takes seconds, as the wait command shows, so doubling frameTime asks for two frames.
		PlayerLoop.Run(2 * PlayerLoop.frameTime);
	}

	/// <summary>
	/// The physics of a drag: enter, steps x stay (a frame each), exit against each active object with
	/// the tag, while the tool's and its handle's colliders are enabled.
	/// </summary>
	public static void Drag(string component, string tag, int steps) {
		MonoBehaviour tool = ActiveComponent(component);
		// Both the tool's collider and its parent handle's collider must be on; a script switching
		// either off ends the drag at the next check, and the tool must have a parent, as every
		// Tool built for washing does.
		Func<bool> held = () => tool.GetComponent<BoxCollider>().enabled && tool.transform.parent.GetComponent<BoxCollider>().enabled;
		// FindGameObjectsWithTag returns only active objects, so only the parts of a car that is
		// shown count. Each target gets its own enter, stays and exit: steps 5 over 33 hose
		// colliders gives 33 enters, up to 165 stays with one frame each, and 33 exits.
		foreach (GameObject target in GameObject.FindGameObjectsWithTag(tag)) {
			if (!held()) break;
			Collider other = target.GetComponent<Collider>();
			tool.gameObject.SendMessage("OnTriggerEnter", other);
			// held is checked before every stay, so a tool that finishes part way stops at once,
			// while the exit for the current target is still sent.
			for (int step = 0; step < steps && held(); step++) {
				tool.gameObject.SendMessage("OnTriggerStay", other);
				PlayerLoop.Step();
			}
			tool.gameObject.SendMessage("OnTriggerExit", other);
		}
		// One more frame after the last exit lets scripts react to it before the next command.
		PlayerLoop.Step();
	}

	/// <summary>The device back key, for one frame, then the next.</summary>
	public static void Back() {
		// GameNavigationController.Update reads this key and pops the top panel only while more
		// than one is open, so back on the main menu changes nothing.
		PlayerLoop.PressKey(KeyCode.Escape);
		PlayerLoop.Run(2 * PlayerLoop.frameTime);
	}

	/// <summary>The open panels, then the active objects of the top one with what a player sees.</summary>
	public static string Show() {
		// Enumerating a Stack yields the top first, so Reverse lists from the bottom, for example
		// MainMenu > SelectionScene > Store.
		var text = new StringBuilder("Panels: " + string.Join(" > ", GameNavigationController.Instance.navigationStack.Reverse().Select(p => p.state)) + "\n");
		// Peek throws InvalidOperationException if no panel has been pushed yet.
		Describe(GameNavigationController.Instance.navigationStack.Peek().gameObject, 0, text);
		return text.ToString();
	}

	/// <summary>
	/// Writes one line per object, indented two spaces per level, and recurses only into children
	/// whose own flag is active, so an inactive child hides its whole subtree.
	/// </summary>
	static void Describe(GameObject go, int depth, StringBuilder text) {
		text.Append(new string(' ', depth * 2)).Append(go.name);
		foreach (Component c in go.GetComponents<Component>()) {
			if (c is UILabel label) text.Append(" \"" + label.text + "\"");
			if (c is UITexture texture) text.Append(" [" + (texture.mainTexture == null ? "no texture" : texture.mainTexture.name) + " " + texture.width + "x" + texture.height + "]");
			// A white, opaque widget adds nothing; a colour of (0.5, 0.5, 0.5, 1) prints only "
			// grey", since alpha is 1 and red is below 1.
			if (c is UIWidget widget) text.Append((widget.color.a < 1f ? " alpha " + widget.color.a : "") + (widget.color.r < 1f ? " grey" : ""));
			// The hue, saturation and value line appears only when the material's _Sat is
			// non-zero.
			if (c is UITexture { material: not null } tex && tex.material.GetFloat("_Sat") != 0f) text.Append(" " + Material(tex.material));
			if (c is UIProgressBar bar) text.Append(" progress " + bar.value);
			if (c is UIButton { isEnabled: false }) text.Append(" disabled");
			if (c is Camera camera) text.Append(camera.enabled ? " rect " + camera.rect : " camera off");
		}
		text.Append('\n');
		for (int i = 0; i < go.transform.childCount; i++) {
			GameObject child = go.transform.GetChild(i).gameObject;
			if (child.activeSelf) Describe(child, depth + 1, text);
		}
	}

	static string Material(Material material) {
		return "hue " + material.GetFloat("_HueShift") + " sat " + material.GetFloat("_Sat") + " val " + material.GetFloat("_Val");
	}

	/// <summary>
	/// activeInHierarchy skips the prefab roots Panel leaves inactive, so a tap reaches the
	/// instance OpenPanel activated, never the template.
	/// </summary>
	public static MonoBehaviour ActiveComponent(string type) {
		return PlayerLoop.Objects.Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<MonoBehaviour>()).FirstOrDefault(c => c.GetType().Name == type)
			?? throw new ArgumentException("no active " + type);
	}

	/// <summary>
	/// Depth-first in child order: a first child's deep descendant with the name is found before a
	/// later sibling that has it, and the root itself never matches.
	/// </summary>
	static GameObject Under(GameObject root, string name) {
		foreach (GameObject child in Enumerable.Range(0, root.transform.childCount).Select(i => root.transform.GetChild(i).gameObject).Where(c => c.activeSelf)) {
			GameObject found = child.name == name ? child : Under(child, name);
			if (found != null) return found;
		}
		return null;
	}

	// Scene building helpers.
	static GameObject Node(string name, GameObject parent, bool active = true, string tag = "Untagged") {
		var go = new GameObject(name) { tag = tag };
		go.transform.parent = parent?.transform;
		go.SetActive(active);
		return go;
	}

	static T Add<T>(string name, GameObject parent, bool active = true, string tag = "Untagged") where T : Component {
		return Node(name, parent, active, tag).AddComponent<T>();
	}

	/// <summary>
	/// An extension method, so tweens and MobilePaint can be added already disabled; their Update
	/// does not run until a script enables them.
	/// </summary>
	static T With<T>(this GameObject go, bool enabled = true) where T : Behaviour {
		T component = go.AddComponent<T>();
		component.enabled = enabled;
		return component;
	}

	/// <summary>
	/// Only name and size matter: Describe prints the name, and UITexture.MakePixelPerfect copies
	/// the width and height.
	/// </summary>
	static Texture2D Picture(string name, int width, int height) {
		return new Texture2D(width, height) { name = name };
	}

	/// <summary>
	/// make is called with 0 up to CarCount - 1 in order, so it may read an array built earlier at
	/// the same index, as Body does with cars[i].
	/// </summary>
	static T[] PerCar<T>(Func<int, T> make) {
		return Enumerable.Range(0, CarCount).Select(make).ToArray();
	}

	/// <summary>A grid button: its picture, and its lock overlay as child 0.</summary>
	static GameObject GridButton(string name, GameObject grid, Texture picture) {
		UITexture button = Add<UITexture>(name, grid);
		button.mainTexture = picture;
		Node("lock", button.gameObject);
		return button.gameObject;
	}

	/// <summary>A car's body, drawn with the hue, saturation and value of that car's material.</summary>
	static UITexture Body(GameObject car, Material material) {
		UITexture body = Add<UITexture>("body", car);
		body.material = material;
		return body;
	}

	/// <summary>
	/// The root is made inactive before the script is added, so the stored prefab stays out of play
	/// and only the copy OpenPanel activates runs.
	/// </summary>
	static T Panel<T>(BasePanel[] prefabs, GameState state, bool isPopup) where T : BasePanel {
		var root = new GameObject(state.ToString());
		root.SetActive(false);
		T panel = root.AddComponent<T>();
		panel.state = state;
		panel.isPopup = isPopup;
		// PushPanel and OpenPanel index this array by the state's enum value.
		prefabs[(int)state] = panel;
		return panel;
	}

	/// <summary>
	/// For states whose script is plain BasePanel; the panel only shows its text.
	/// </summary>
	static void LabelPanel(BasePanel[] prefabs, GameState state, bool isPopup, string text) {
		Add<UILabel>("label", Panel<BasePanel>(prefabs, state, isPopup).gameObject).text = text;
	}

	/// <summary>Empties the scene, then builds it as the scripts need it and runs the first frames.</summary>
	public static void Build() {
		// Clearing first lets Build run again for a fresh start without the earlier scene's
		// objects.
		PlayerLoop.Clear();
		// The main camera's orthographicSize of 250, set below, is half this height, so one world
		// unit covers one pixel and 1000 by 500 units fill the screen.
		Screen.width = 1000;
		Screen.height = 500;

		Add<GameManager>("GameManager", null, true, "GameManager");
		SoundManager sound = Add<SoundManager>("SoundManager", null);
		// Every public AudioClip field gets a clip named after the field minus "Sound": carSound2
		// gets a clip named car2.
		foreach (FieldInfo clip in typeof(SoundManager).GetFields().Where(f => f.FieldType == typeof(AudioClip))) {
			clip.SetValue(sound, new AudioClip { name = clip.Name.Replace("Sound", "") });
		}
		Add<AdvertisementManager>("AdvertisementManager", null);
		Add<InAppPurchases>("InAppPurchases", null);
		Add<ParticleEmitter>("Shine", null).gameObject.AddComponent<EmitShineParticles>();
		DailyBonusUnitM bonus = Add<DailyBonusUnitM>("DailyBonus", null);
		// Nine bonus items, each with a 580 by 300 picture named after it and a 24-hour slot;
		// DBitemsCount is set from the same array, so it is 9.
		bonus.itemsName = new[] { "Vinyl3", "Color3", "Vinyl4", "Color4", "Vinyl5", "Color5", "Color6", "Color7", "Vinyl6" };
		bonus.itemsTextures = bonus.itemsName.Select(n => Picture(n, 580, 300)).ToArray();
		bonus.hoursSlots = bonus.itemsName.Select(n => 24).ToArray();
		bonus.DBitemsCount = bonus.itemsName.Length;
		Add<Camera>("Main Camera", null, true, "MainCamera").orthographicSize = 250f;

		// Must be filled before BuildVinyl and BuildFinalPhoto, which read it by car index.
		bodyMaterials = PerCar(i => new Material { name = "car" + i + "Body" });
		// Sized by the number of GameState values; the builders below give each of the twelve
		// states its own panel.
		var prefabs = new BasePanel[Enum.GetValues<GameState>().Length];
		BuildMainMenu(prefabs);
		BuildSelection(prefabs);
		BuildWashing(prefabs);
		BuildVinyl(prefabs);
		BuildFinalPhoto(prefabs);
		BuildPopups(prefabs);
		// panelPrefabs is assigned before any frame runs, which matters because Start indexes it
		// to push the main menu.
		Add<GameNavigationController>("GameNavigationController", null).panelPrefabs = prefabs;
		// A tenth of a second of frames lets each Start run, so the main menu is open before the
		// first command.
		PlayerLoop.Run(0.1f);
	}

	static void BuildMainMenu(BasePanel[] prefabs) {
		MainMenuPanel menu = Panel<MainMenuPanel>(prefabs, GameState.MainMenu, false);
		menu.soundOn = Node("soundOn", menu.gameObject);
		menu.soundOff = Node("soundOff", menu.gameObject);
		Add<background_movement>("background", menu.gameObject);
	}

	static void BuildSelection(BasePanel[] prefabs) {
		SelectionScreenPanel selection = Panel<SelectionScreenPanel>(prefabs, GameState.SelectionScene, false);
		GameObject grid = Node("cars", selection.gameObject);
		selection.carsInGrid = PerCar(i => GridButton((i + 1).ToString(), grid, Picture("car" + (i + 1), 180, 120)));
		SurprizeBox box = Add<SurprizeBox>("surpriseBox", selection.gameObject);
		// Scaling from zero makes the box grow from nothing to the default scale of 1 when the
		// tween plays forward.
		box.gameObject.AddComponent<TweenScale>().from = new Vector3(0f, 0f, 0f);
		box.categoriesText = new[] { "Car6" };
		box.categoriesTextures = new Texture[] { Picture("car6Surprise", 580, 300) };
	}

	/// <summary>
	/// Car i's parts sit at index i of every array below, and the tools read them by that index.
	/// </summary>
	static void BuildWashing(BasePanel[] prefabs) {
		CarWashingPanel washing = Panel<CarWashingPanel>(prefabs, GameState.CarWashingPanel, false);
		GameObject root = washing.gameObject;
		UIProgressBar progressBar = Add<UIProgressBar>("progressBar", root);
		GameObject[] cars = PerCar(i => Node("car" + i, root, false));
		GameObject Part(int car, string name, bool active = true, string tag = "Untagged") { return Node(name, cars[car], active, tag); }
		// Adds count tagged children with colliders, named tag plus index (HoseCol0 to HoseCol32),
		// and returns the parent; since the containers start inactive, a drag finds none of these
		// until a script shows one.
		GameObject Targets(GameObject parent, string tag, int count) {
			for (int i = 0; i < count; i++) Node(tag + i, parent, true, tag).AddComponent<BoxCollider>();
			return parent;
		}
		// Starts fully transparent, with a collider and a tag so drags can find it.
		GameObject SoapPatch(int car, string name, string tag) {
			GameObject patch = Part(car, name, true, tag);
			patch.AddComponent<UITexture>().alpha = 0f;
			patch.AddComponent<BoxCollider>();
			return patch;
		}
		// MobilePaint starts disabled until a script switches it on.
		GameObject Painted(GameObject go) {
			go.AddComponent<MeshRenderer>();
			go.With<MobilePaint>(false);
			return go;
		}
		foreach (GameObject car in cars) {
			GameObject shampooArea = Node("shampooArea", car, true, "Shampoo");
			shampooArea.AddComponent<BoxCollider>();
			// The fade tween stays off until a script plays it.
			shampooArea.With<TweenAlpha>(false);
		}
		GameObject[] soaps = PerCar(i => SoapPatch(i, "soap", "Soap"));
		GameObject[] fWheels = PerCar(i => Painted(SoapPatch(i, "FWheelSoap", "FWheelSoap")));
		GameObject[] rWheels = PerCar(i => Painted(SoapPatch(i, "RWheelSoap", "RWheelSoap")));
		GameObject[] foams = PerCar(i => Painted(Part(i, "foam", false)));
		// Part made the foam without a UITexture, so one is added here before foamTex below reads
		// it.
		foreach (GameObject foam in foams) foam.AddComponent<UITexture>();
		GameObject[] hoseColliders = PerCar(i => Targets(Part(i, "hoseColliders", false), "HoseCol", 33));
		GameObject[] tyreFoamContainers = PerCar(i => Targets(Part(i, "tyreFoamContainer", false), "Tyres", 12));
		washing.cars = cars;
		washing.foamTex = foams.Select(f => f.GetComponent<UITexture>()).ToArray();
		washing.mobileFoamTex = foams;
		washing.fTyresFoamTex = fWheels.Select(w => w.GetComponent<UITexture>()).ToArray();
		washing.rTtyresFoamTex = rWheels.Select(w => w.GetComponent<UITexture>()).ToArray();
		washing.mobileFTyreFoamTex = fWheels;
		washing.mobileRTyreFoamTex = rWheels;
		GameObject[] foamClearers = PerCar(i => Part(i, "foamClearer", false));
		GameObject[] carDirt = PerCar(i => Part(i, "dirt"));
		GameObject[] tyreDirt = PerCar(i => Part(i, "tyreDirt"));
		GameObject[] tyreFoams = PerCar(i => Part(i, "tyreFoam", false));
		GameObject[] tyreClearers = PerCar(i => Part(i, "tyreClearer"));

		// Each tool sits in its drag handle; only the shampoo's handle collider is on at first.
		GameObject Handle(string name, bool enabled) {
			GameObject handle = Node(name, root);
			handle.With<BoxCollider>(enabled);
			handle.AddComponent<UIDragObject>();
			return handle;
		}
		// The tool's own collider starts on while its sprite and tweens start off, so whether a
		// drag is held rests on the handle's collider.
		T Tool<T>(GameObject handle, string name) where T : MonoBehaviour {
			GameObject tool = Node(name, handle);
			tool.With<UITexture>(false);
			tool.AddComponent<BoxCollider>();
			tool.With<TweenRotation>(false);
			tool.With<TweenPosition>(false);
			return tool.AddComponent<T>();
		}
		GameObject Button(string name, bool pulsing) {
			GameObject button = Node(name, root);
			button.AddComponent<UITexture>();
			// Only the shampoo button starts with its scale tween running.
			button.With<TweenScale>(pulsing);
			return button;
		}
		GameObject shampooParent = Handle("shampooParent", true), spongeParent = Handle("spongeParent", false);
		GameObject hoseParent = Handle("hoseParent", false), brushParent = Handle("brushParent", false);
		GameObject shampooButton = Button("shampooButton", true), spongeButton = Button("spongeButton", false);
		GameObject hoseButton = Button("hoseButton", false), brushButton = Button("brushButton", false);
		// The sponge, hose and brush buttons in that order; the shampoo button is not included.
		washing.screenButton = new[] { spongeButton, hoseButton, brushButton }.Select(b => b.GetComponent<UITexture>()).ToArray();
		// Only the shampoo gesture starts active.
		GameObject shampooGesture = Node("shampooGesture", root), spongeGesture = Node("spongeGesture", root, false);
		GameObject hoseGesture = Node("hoseGesture", root, false), hoseGesture2 = Node("hoseGesture2", root, false);
		GameObject brushGesture = Node("brushGesture", root, false);
		GameObject nextButton = Node("nextButton", root, false);

		// Each tool gets its own handle and button plus the next tool's handle, button and
		// gesture: shampoo to sponge, sponge to hose, hose to brush, and brush back to the hose.
		Shampoo shampoo = Tool<Shampoo>(shampooParent, "shampoo");
		shampoo.shampooParent = shampooParent;
		shampoo.emptyButton = Node("shampooEmptyButton", root, false);
		shampoo.shampooButton = shampooButton;
		shampoo.bubbles = Add<ParticleEmitter>("bubbles", shampoo.gameObject);
		shampoo.progressBar = progressBar;
		shampoo.spongeParent = spongeParent;
		// The sponge button's TweenScale, whereas sponge.spongeButton below is the button's
		// GameObject.
		shampoo.spongeButton = spongeButton.GetComponent<TweenScale>();
		shampoo.gesture = shampooGesture;
		shampoo.spongeGesture = spongeGesture;

		Sponge sponge = Tool<Sponge>(spongeParent, "sponge");
		sponge.spongeParent = spongeParent;
		sponge.emptyButton = Node("spongeEmptyButton", root, false);
		sponge.spongeButton = spongeButton;
		sponge.progressBar = progressBar;
		sponge.hoseParent = hoseParent;
		sponge.hoseButton = hoseButton.GetComponent<TweenScale>();
		sponge.foamTexOnCar = foams;
		sponge.foamClearerOnCar = foamClearers;
		sponge.soapOnCar = soaps;
		sponge.hoseColiderOnCar = hoseColliders;
		sponge.carDirt = carDirt;
		sponge.gesture = spongeGesture;
		sponge.hoseGesture = hoseGesture;

		Hose hose = Tool<Hose>(hoseParent, "hose");
		hose.hoseParent = hoseParent;
		hose.emptyButton = Node("hoseEmptyButton", root, false);
		hose.hoseButton = hoseButton;
		// Each car's MobilePaint from the foam and from both wheel patches, by car index.
		hose.bodyFoamMobilePaint = foams.Select(f => f.GetComponent<MobilePaint>()).ToArray();
		hose.mobilePaintFWheel = fWheels.Select(w => w.GetComponent<MobilePaint>()).ToArray();
		hose.mobilePaintRWheel = rWheels.Select(w => w.GetComponent<MobilePaint>()).ToArray();
		hose.progressBar = progressBar;
		hose.foamTexOnCar = foams;
		hose.foamClearerOnCar = foamClearers;
		hose.waterParticals = Add<ParticleEmitter>("water", hose.gameObject);
		hose.brushButton = brushButton;
		hose.brushParent = brushParent;
		hose.tyreFoams = tyreFoams;
		hose.tyreClearerFoams = tyreClearers;
		hose.nextButton = nextButton;
		hose.gesture = hoseGesture;
		hose.gesture2 = hoseGesture2;
		hose.brushGesture = brushGesture;

		Brush brush = Tool<Brush>(brushParent, "brush");
		brush.brushParent = brushParent;
		brush.emptyButton = Node("brushEmptyButton", root, false);
		brush.brushButton = brushButton;
		brush.progressBar = progressBar;
		brush.hoseButton = hoseButton;
		brush.hoseParent = hoseParent;
		// The hose tool's own collider, one of the two a hose drag needs switched on.
		brush.hoseTool = hose.GetComponent<BoxCollider>();
		brush.tyreFoamContainer = tyreFoamContainers;
		brush.fWheelSoap = fWheels;
		brush.rWheelSoap = rWheels;
		brush.tyreDirt = tyreDirt;
		brush.gesture = brushGesture;
		brush.hoseGesture = hoseGesture2;
	}

	// One material per car, shared by the decoration screen and the final photo.
	static Material[] bodyMaterials;

	/// <summary>
	/// Cars start inactive; of the two side grids only the vinyl grid is active at first, and each
	/// gets eight buttons named 0 to 7.
	/// </summary>
	static void BuildVinyl(BasePanel[] prefabs) {
		CarVinylPanel vinyl = Panel<CarVinylPanel>(prefabs, GameState.CarVinylPanel, false);
		vinyl.cars = PerCar(i => Node("car" + i, vinyl.gameObject, false));
		// Body reads cars[i] set on the line above, so that assignment must come first.
		vinyl.carBodies = PerCar(i => Body(vinyl.cars[i], bodyMaterials[i]));
		vinyl.vinylsOnCars = PerCar(i => Add<UITexture>("vinyl", vinyl.cars[i]));
		vinyl.sideGrids = new[] { Node("vinylGrid", vinyl.gameObject), Node("colorGrid", vinyl.gameObject, false) };
		vinyl.vynilsInGrid = Enumerable.Range(0, 8).Select(k => GridButton(k.ToString(), vinyl.sideGrids[0], Picture("vinyl" + k, 120, 180))).ToArray();
		vinyl.colorsInGrid = Enumerable.Range(0, 8).Select(k => GridButton(k.ToString(), vinyl.sideGrids[1], Picture("color" + k, 120, 180))).ToArray();
		// The bin follows the colour grid's eight buttons, so it is that grid's ninth child.
		Add<UITexture>("bin", vinyl.sideGrids[1]).mainTexture = Picture("bin", 120, 180);
	}

	static void BuildFinalPhoto(BasePanel[] prefabs) {
		FinalPhotoPanel photo = Panel<FinalPhotoPanel>(prefabs, GameState.FinalPhotoPanel, false);
		photo.cars = PerCar(i => Node("car" + i, photo.gameObject, false));
		photo.carBodies = PerCar(i => Body(photo.cars[i], bodyMaterials[i]));
		photo.vinylsOnCars = PerCar(i => Add<UITexture>("vinyl", photo.cars[i]));
		photo.unlockNextButton = Node("unlockNextButton", photo.gameObject);
		photo.lockNextButton = Node("lockNextButton", photo.gameObject);
		photo.frame = new Texture[] { Picture("car4Frame", 580, 300), Picture("car5Frame", 580, 300) };
		// The photo's camera follows two corners that the main camera sees at (100,400) and (500,100).
		UIViewport viewport = Add<Camera>("photoCamera", photo.gameObject).gameObject.AddComponent<UIViewport>();
		viewport.topLeft = Node("topLeft", photo.gameObject).transform;
		// Taking the world origin as the main camera's centre: screen centre is (500,250) with one
		// unit per pixel, so local (-400,150) lands at (100,400) and (0,-150) at (500,100).
		viewport.topLeft.localPosition = new Vector3(-400f, 150f, 0f);
		viewport.bottomRight = Node("bottomRight", photo.gameObject).transform;
		viewport.bottomRight.localPosition = new Vector3(0f, -150f, 0f);
	}

	/// <summary>
	/// Popups open over the panel below; PrivacyPolicy is the one label panel that replaces it
	/// instead.
	/// </summary>
	static void BuildPopups(BasePanel[] prefabs) {
		WatchVideoPopup watch = Panel<WatchVideoPopup>(prefabs, GameState.WatchVideoPopup, true);
		watch.itemToUnlockTexture = Add<UITexture>("picture", watch.gameObject);
		watch.itemToUnloclText = Add<UILabel>("name", watch.gameObject);

		CongratzPopup congratulations = Panel<CongratzPopup>(prefabs, GameState.Congratulations, true);
		congratulations.imageHolder = Add<UITexture>("picture", congratulations.gameObject);
		congratulations.imageName = Add<UILabel>("name", congratulations.gameObject);
		// The root's own UIWidget gives its TweenAlpha something to fade; without one the tween's
		// value would change and nothing shown would.
		congratulations.gameObject.AddComponent<UIWidget>();
		congratulations.gameObject.With<TweenAlpha>(false);

		StorePanel store = Panel<StorePanel>(prefabs, GameState.Store, true);
		store.itemsTextures = new Texture[] { Picture("car4Store", 580, 300), Picture("car5Store", 580, 300) };
		// One watch button per store picture, in the same order: car4 then car5.
		store.watchVideoButtons = new[] { "car4Video", "car5Video" }.Select(n => Add<UITexture>(n, store.gameObject)).ToArray();
		foreach (UITexture button in store.watchVideoButtons) {
			button.mainTexture = Picture("watchButton", 200, 80);
			// A UIButton whose isEnabled Describe reports, showing "disabled" once it is cleared.
			button.gameObject.AddComponent<UIButton>();
		}
		store.buyButton = Add<UIButton>("buyButton", store.gameObject);
		store.buyButton.gameObject.AddComponent<UITexture>().mainTexture = Picture("buyButton", 200, 80);
		store.watchButtonGreyed = Picture("watchButtonGreyed", 200, 80);
		store.buyButtonGreyed = Picture("buyButtonGreyed", 200, 80);

		// The popup gets no fields here; the bonus items live on the DailyBonusUnitM made in
		// Build.
		Panel<DailyBonusPopup>(prefabs, GameState.DailyBonus, true);
		LabelPanel(prefabs, GameState.StoreCongratsPopup, true, "Everything is unlocked");
		LabelPanel(prefabs, GameState.PrivacyPolicy, false, "Privacy policy");
		LabelPanel(prefabs, GameState.RateUsPopup, true, "Rate us");
	}
}
