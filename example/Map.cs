/*
 * Builds the camp map: a MapMapController on a root at z -5, a dot for each camp that opens that
 * camp's panel, a Go button in each panel, a dotted line between the two camps, and a Yes/No
 * warning. Each button is a UI Button whose click listener calls back into the controller with a
 * camp index or an answer. So the controller's arrays must stay in step, by index, with the camps
 * list. The controller is returned, and callers may ignore it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// The camp map (a prefab in both MainMenu and Woodland): camp dots, each camp's panel with its Go button, the dotted trek line and the warning.
public static class Map {

	public static MapMapController build(){
		GameObject root = Common.make ("Map", 0f, 0f, -5f);
		MapMapController map = root.AddComponent<MapMapController> ();
		map.dotSprite = Common.sprite ("Map Dot");
		map.compassSprite = Common.sprite ("Map Compass");
		// One fatigue value and one energy value, matching the single dotted line below.
		map.trekFatigue = new float[] { 25f };
		map.trekEnergy = new float[] { 25f };

		GameObject menus = image ("Map Menus", 0f, 0f, root.transform, "Map");
		map.menus = menus.transform;
		string[] camps = { "Woodland", "Lake" };
		Vector2[] spots = { new Vector2 (-3f, -1.5f), new Vector2 (2.5f, 1.5f) };
		map.campDots = new Image[camps.Length];
		map.options = new Transform[camps.Length];
		map.goToCamp = new Transform[camps.Length];
		for (int i = 0; i < camps.Length; i++) {
			// A fresh copy on each pass. Otherwise every lambda would capture the one shared loop
			// variable i and see 2 after the loop, one past the last camp.
			int camp = i;
			GameObject dot = image (camps [i] + " Dot", spots [i].x, spots [i].y, menus.transform, "Map Dot");
			button (dot, () => map.onOpenCamp (camp));
			map.campDots [i] = dot.GetComponent<Image> ();
			// The panel sits 1.2 below its dot, so Woodland's is at (-3, -2.7). Its Go button sits
			// 1.5 to the panel's right.
			GameObject option = text (camps [i] + " Option", spots [i].x, spots [i].y - 1.2f, menus.transform, camps [i] + " Camp");
			map.options [i] = option.transform;
			GameObject go = text ("Go " + camps [i], 1.5f, 0f, option.transform, "Go");
			button (go, () => map.tryToGoToCamp (camp));
			map.goToCamp [i] = go.transform;
		}

		GameObject line = Common.make ("Map Trek Line", 0f, 0f, -5f, menus.transform);
		LineRenderer lineRenderer = line.AddComponent<LineRenderer> ();
		CreateDottedLine dotted = line.AddComponent<CreateDottedLine> ();
		dotted.lineRenderer = lineRenderer;
		dotted.sortingOrder = 5;
		// Runs from the Woodland dot at (-3, -1.5) through (-0.5, 1) to the Lake dot at (2.5,
		// 1.5).
		dotted.positions = new Vector3[] { new Vector3 (-3f, -1.5f, -5f), new Vector3 (-0.5f, 1f, -5f), new Vector3 (2.5f, 1.5f, -5f) };
		map.dottedLines = new CreateDottedLine[] { dotted };

		GameObject warning = text ("Warning", 0f, 0f, menus.transform, "The trek will tire you and use up food. Go on?");
		map.warningDialog = warning.transform;
		button (text ("Yes", -1f, -1f, warning.transform, "Yes"), () => map.confirmTravel (true));
		button (text ("No", 1f, -1f, warning.transform, "No"), () => map.confirmTravel (false));
		return map;
	}

	static GameObject image(string name, float x, float y, Transform parent, string sprite){
		// Common.make takes world coordinates, so the parent's position is added to turn x and y
		// into offsets. z is always -5.
		GameObject go = Common.make (name, parent.position.x + x, parent.position.y + y, -5f, parent);
		go.AddComponent<Image> ().sprite = Common.sprite (sprite);
		return go;
	}

	static GameObject text(string name, float x, float y, Transform parent, string text){
		GameObject go = Common.make (name, parent.position.x + x, parent.position.y + y, -5f, parent);
		go.AddComponent<Text> ().text = text;
		return go;
	}

	static void button(GameObject go, UnityAction action){
		go.AddComponent<Button> ().onClick.AddListener (action);
	}
}
