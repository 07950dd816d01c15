/*
 * Builds the pieces every scene builder puts together: placeholder sprites cached by name, audio
 * clips, objects placed at a world position, and components added with their settings. Most
 * helpers take a GameObject, add one component, set it up and return it, so callers can build
 * several on the same object. The higher helpers (camera, sound, IAP and input controllers,
 * slider) are made from the lower ones. The only shared state is the sprite cache, so any two
 * requests for the same name return the same Sprite.
 */
using System.Collections.Generic;
using UnityEngine;

// What every scene builder uses: named blank placeholder art, plain objects and prefabs.
public static class Common {

	/// <summary>
	/// Cache keyed by sprite name. No entry is ever removed, so, being static, it lasts for the
	/// whole program across every scene build.
	/// </summary>
	static Dictionary<string, Sprite> made = new Dictionary<string, Sprite> ();

	public static Sprite sprite(string name){
		Sprite found;
		// The first request for a name creates and stores the sprite. Later requests, such as
		// "Grass" for each grass blade, get that same instance.
		if (!made.TryGetValue (name, out found)) {
			found = new Sprite ();
			found.name = name;
			made [name] = found;
		}
		return found;
	}

	public static Sprite[] sprites(params string[] names){
		// The output keeps the argument order. Callers rely on this for animation frames and for
		// summer and winter pairs.
		Sprite[] result = new Sprite[names.Length];
		for (int i = 0; i < names.Length; i++) {
			result [i] = sprite (names [i]);
		}
		return result;
	}

	public static AudioClip clip(string name, float length){
		// Unlike sprites, clips are not cached: every call makes a new clip, even for a name
		// already used.
		AudioClip clip = new AudioClip ();
		clip.name = name;
		clip.length = length;
		return clip;
	}

	public static GameObject make(string name, float x, float y, float z = 0f, Transform parent = null){
		GameObject go = new GameObject (name);
		// The parent is set first and the position is then set in world space. So x, y and z are
		// world coordinates, not offsets from the parent, and callers that want offsets add the
		// parent's position themselves.
		if (parent != null) {
			go.transform.parent = parent;
		}
		go.transform.position = new Vector3 (x, y, z);
		return go;
	}

	public static GameObject prefab(string name){
		return Host.MarkPrefab (new GameObject (name));
	}

	public static SpriteRenderer spriteRenderer(GameObject go, string spriteName, string sortingLayer = "Default", int order = 0){
		SpriteRenderer renderer = go.AddComponent<SpriteRenderer> ();
		// A null name leaves the renderer with no sprite. It is never passed to the cache, whose
		// dictionary lookup would throw on a null key.
		renderer.sprite = spriteName == null ? null : sprite (spriteName);
		renderer.sortingLayerName = sortingLayer;
		renderer.sortingOrder = order;
		return renderer;
	}

	public static BoxCollider2D box(GameObject go, float width, float height, bool trigger = false){
		BoxCollider2D collider = go.AddComponent<BoxCollider2D> ();
		collider.size = new Vector2 (width, height);
		collider.isTrigger = trigger;
		return collider;
	}

	public static CircleCollider2D circle(GameObject go, float radius, bool trigger = false){
		CircleCollider2D collider = go.AddComponent<CircleCollider2D> ();
		collider.radius = radius;
		collider.isTrigger = trigger;
		return collider;
	}

	public static TextMesh text(GameObject go, string text, string sortingLayer = "Default", int order = 0){
		TextMesh mesh = go.AddComponent<TextMesh> ();
		mesh.text = text;
		// The sorting settings go on the MeshRenderer, since TextMesh has none of its own. That
		// renderer must be present once the TextMesh is added, or the next line throws.
		MeshRenderer renderer = go.GetComponent<MeshRenderer> ();
		renderer.sortingLayerName = sortingLayer;
		renderer.sortingOrder = order;
		return mesh;
	}

	public static Camera camera(string name, float x, float y, float orthographicSize, Transform parent = null){
		// A z of -10 puts the camera in front of the z 0 plane the scenes draw on. The MainCamera
		// tag is what lets Camera.main find it.
		GameObject go = make (name, x, y, -10f, parent);
		go.tag = "MainCamera";
		Camera camera = go.AddComponent<Camera> ();
		camera.orthographicSize = orthographicSize;
		return camera;
	}

	public static AudioSource audioSource(GameObject go, AudioClip clip, AudioController.SoundType type, float volumeMixer = 1f){
		AudioSource source = go.AddComponent<AudioSource> ();
		source.clip = clip;
		// With playOnAwake the clip starts as soon as the object wakes. So the music starts with
		// no call, and each sound prefab plays when it is spawned.
		source.playOnAwake = true;
		AudioController controller = go.AddComponent<AudioController> ();
		controller.type = type;
		controller.volumeMixer = volumeMixer;
		return source;
	}

	static Transform soundPrefab(string name, float length){
		GameObject go = prefab (name);
		// Each sound is a prefab typed FX that plays its own clip on wake, with DestoryAfterSound
		// added next to it.
		audioSource (go, clip (name, length), AudioController.SoundType.FX);
		go.AddComponent<DestoryAfterSound> ();
		return go.transform;
	}

	public static SoundController soundController(){
		GameObject go = make ("SoundController", 0f, 0f);
		SoundController sound = go.AddComponent<SoundController> ();
		// clips[0] is the track the music AudioSource starts with. That source is mixed at 0.6,
		// while the FX sources keep the default of 1.
		sound.clips = new AudioClip[] { clip ("Music Wilderness", 90f), clip ("Music Campfire", 75f), clip ("Music Snowfall", 80f) };
		sound.audioSource = audioSource (go, sound.clips [0], AudioController.SoundType.Music, 0.6f);
		sound.clickSoundPrefab = soundPrefab ("ClickSound", 0.2f);
		sound.chopSoundPrefab = soundPrefab ("ChopSound", 0.5f);
		sound.berrySoundPrefab = soundPrefab ("BerrySound", 0.4f);
		return sound;
	}

	public static IAPController iapController(){
		IAPController iap = make ("IAPController", 0f, 0f).AddComponent<IAPController> ();
		// Both platform product ids are the same string.
		iap.iOSMapPackProductId = "com.cyribex.survival.mappack";
		iap.androidMapPackProductId = "com.cyribex.survival.mappack";
		iap.androidPublicKey = "MIIBIjANBgkqhkiG9w0BAQEFAAOCAQ8AMIIBCgKCAQEA";
		iap.overrideHasMapPack = false;
		return iap;
	}

	public static InputController inputController(params ColliderButton[] buttons){
		InputController input = make ("InputController", 0f, 0f).AddComponent<InputController> ();
		// The platform a build is made for: touch when GAME_INPUT=Touch, else mouse and keyboard.
		input.input = System.Environment.GetEnvironmentVariable ("GAME_INPUT") == "Touch" ? InputController.InputType.Touch : InputController.InputType.MouseKeyboard;
		// With no arguments, buttons is an empty array, not null.
		input.buttons = buttons;
		return input;
	}

	// A button the InputController answers by name (ButtonHeldSprite and the scripts ask for it): the collider on go.
	public static ColliderButton colliderButton(string buttonName, GameObject go){
		// GetComponent runs now, so go must already carry its Collider2D. If it does not, the
		// button's collider is null.
		ColliderButton button = new ColliderButton ();
		button.buttonName = buttonName;
		button.collider = go.GetComponent<Collider2D> ();
		return button;
	}

	// A volume slider: a bar with a knob dragged along it (SliderController keeps the value in PlayerPrefs under pref).
	public static void slider(string pref, float x, float y, float z, Transform parent, Color unselected, Color selected){
		// Object names come from pref: "FXVolume" gives FXVolumeSlider and FXVolumeKnob. Both
		// start at the same x and y.
		GameObject bar = make (pref + "Slider", x, y, z, parent);
		spriteRenderer (bar, "SliderBar", "Menu", 1);
		// The knob is a child of the bar, 0.1 nearer the camera and one sorting order higher, so
		// it draws over the bar. Only the knob gets a collider, 0.4 by 0.4.
		GameObject knob = make (pref + "Knob", x, y, z - 0.1f, bar.transform);
		spriteRenderer (knob, "SliderKnob", "Menu", 2);
		box (knob, 0.4f, 0.4f);
		SliderController control = knob.AddComponent<SliderController> ();
		control.refString = pref;
		control.unselectedColor = unselected;
		control.selectedColor = selected;
	}
}
