// The Player does Unity's part for the scripts in src/: it builds the scenes in code as their scene files
// would, runs the stand-in's frames and takes typed commands, one a line.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Player
{
	/// <summary>
	/// The order gives each scene its build index. Open hands this array to Engine.scenes, where
	/// Application.loadedLevel and LoadLevel(int) look scenes up by position, so Intro is 0 and
	/// Bolfoto is 4.
	/// </summary>
	public static readonly string[] Scenes = { "Intro", "ChooseMode", "BolfotoShowerMono", "BolfotoShowerDual", "Bolfoto" };

	public static void Main(string[] args)
	{
		// The first argument names the starting scene, or Intro if there is none; after that each
		// line of standard input is one command, until input ends.
		Open(args.Length > 0 ? args[0] : "Intro");
		string line;
		while ((line = Console.ReadLine()) != null)
			Do(line);
	}

	public static void Open(string scene)
	{
		// Both must be set before Engine.Load, which calls build to make the scene's objects.
		Engine.scenes = Scenes;
		Engine.build = Build;
		// The project's tag manager adds these layers.
		if (!LayerMask.layers.Contains("Left"))
			LayerMask.layers.AddRange(new[] { "Left", "Right" });
		// An unknown name only prints the list and loads nothing, so the scene already loaded
		// stays.
		if (Scenes.Contains(scene))
			Engine.Load(scene);
		else
			Console.WriteLine("no scene " + scene + "; the scenes are " + string.Join(", ", Scenes));
	}

	public static void Do(string line)
	{
		// Only the first space splits, so "touch 100 300" gives the command "touch" and the
		// argument "100 300", which xy then splits into "100" and "300".
		string[] words = line.Trim().Split(' ', 2);
		string arg = words.Length > 1 ? words[1].Trim() : "";
		string[] xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words[0])
		{
			// IsDefined is needed because TryParse also accepts a number such as "7" that names no
			// key. A key stays in Input.keys for exactly one frame, because Engine.Frame clears
			// input at its end.
			case "key" when Enum.TryParse(arg, out KeyCode key) && Enum.IsDefined(key):
				Input.keys.Add(key);
				Engine.Frame();
				break;
			case "touch" when xy.Length == 2 && Number(xy[0], out float x) && Number(xy[1], out float y):
				Input.touches.Add(new Touch { position = new Vector2(x, y), phase = TouchPhase.Began });
				Engine.Frame();
				break;
			// Turning the camera runs no frame, so the gaze only acts on the next key, touch or
			// wait.
			case "look" when Find(arg) is GameObject target && Find("Dive_Camera") is GameObject head:
				head.transform.LookAt(target.transform.position, Vector3.up);
				break;
			case "wait" when Number(arg, out float seconds):
				// The frame count is seconds over deltaTime, rounded: wait 0.1 gives 0.1 / 0.017 ≈
				// 5.9, so 6 frames; zero or negative seconds run none.
				for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0; i--)
					Engine.Frame();
				break;
			case "show" when Find(arg) is GameObject shown:
				Show(arg, shown);
				break;
			default:
				// Also reached when a known command's guard fails, such as a bad key name or a
				// touch without two numbers.
				Console.WriteLine("can't do \"" + line + "\"; the commands are key Space|Return|I|R, touch X Y, look NAME, wait SECONDS, show NAME");
				break;
		}
	}

	/// <summary>
	/// Invariant culture makes "0.1" parse the same under any system locale.
	/// </summary>
	static bool Number(string text, out float value) => float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

	// Finds an object of the loaded scene, inactive ones too; "2/left" is the child "left" of "2".
	public static GameObject Find(string path)
	{
		// The first name is matched against every object of the loaded scene, at any depth and
		// active or not, and the first match is taken. Each later name is matched only among the
		// direct children, and one miss makes the result null.
		string[] names = path.Split('/');
		GameObject found = Engine.objects.FirstOrDefault(o => o.name == names[0]);
		foreach (string name in names.Skip(1))
			found = found?.transform.Cast<Transform>().FirstOrDefault(t => t.name == name)?.gameObject;
		if (!found)
			Console.WriteLine("no object " + path + " in scene " + Engine.loaded);
		return found;
	}

	static void Show(string path, GameObject o)
	{
		// A layer with no name in LayerMask.layers, or past its end, is shown by its number.
		string text = path + ": " + (o.activeInHierarchy ? "active" : "inactive") + ", position " + o.transform.position
			+ ", scale " + o.transform.localScale + ", layer " + (LayerMask.layers.ElementAtOrDefault(o.layer) ?? o.layer.ToString());
		Renderer renderer = o.GetComponent<Renderer>();
		if (renderer)
		{
			Material m = renderer.material;
			text += ", color " + m.color + ", mainTexture " + (m.mainTexture?.name ?? "none")
				+ string.Concat(m.textures.Select(t => ", " + t.Key + " " + (t.Value?.name ?? "none")))
				+ string.Concat(m.textureScales.Select(s => ", " + s.Key + " scale " + s.Value))
				+ string.Concat(m.floats.Select(f => ", " + f.Key + " " + f.Value.ToString("F3", CultureInfo.InvariantCulture)));
		}
		Console.WriteLine(text);
	}

	static void Build(string scene)
	{
		Console.WriteLine("scene " + scene);
		// Any other name builds the tour, in mono only for BolfotoShowerMono.
		if (scene == "Intro")
			BuildIntro();
		else if (scene == "ChooseMode")
			Drawn("Plane").AddComponent<CameraSetter>().loadingSceneTexture = Placeholder("loading");
		else if (scene == "Bolfoto")
			BuildBolfoto();
		else
			BuildTour(scene == "BolfotoShowerMono");
	}

	static void BuildIntro()
	{
		Intro intro = Make("Intro").AddComponent<Intro>();
		intro.logoPlane = Drawn("LogoPlane");
		intro.logos.Add(new Intro.logo { logoSquare = Placeholder("logo 1") });
		intro.logos.Add(new Intro.logo { logoSquare = Placeholder("logo 2") });
		intro.startText = Placeholder("start text");
		intro.laadText = Placeholder("loading text");
		intro.zStart = 10;
		intro.zEnd = 2;
	}

	static void BuildTour(bool mono)
	{
		Transform rig = Make("OVRCameraRig").transform;
		GameObject head = Make("Dive_Camera", rig);
		head.AddComponent<Camera>();
		// Sphere 1 lies 10 ahead on z, sphere 2 at the origin where the rig starts, and sphere 3
		// 10 along x.
		Vector3[] at = { new Vector3(0, 0, 10), new Vector3(0, 0, 0), new Vector3(10, 0, 0) };
		Transform[] spheres = new Transform[3];
		GameObject[] markers = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			string name = (i + 1).ToString();
			spheres[i] = Make(name, null, at[i]).transform;
			foreach (string eye in new[] { "left", "right" })
			{
				GameObject half = Drawn(eye, spheres[i]);
				// NameToLayer finds Left and Right only because Open added them to
				// LayerMask.layers.
				half.layer = LayerMask.NameToLayer(eye == "left" ? "Left" : "Right");
				half.transform.localScale = new Vector3(-1, 1, 1);
				Drawn("photo", half.transform);
			}
			spheres[i].gameObject.AddComponent<LoadTexturesSphere>();

			// Each marker sits half a unit below its sphere's centre. Its collider of radius 0.5
			// is what the gaze and tap raycasts hit.
			markers[i] = Make("to " + name, null, at[i] + new Vector3(0, -0.5f, 0));
			markers[i].tag = "Identifiers";
			markers[i].AddComponent<SphereCollider>().radius = 0.5f;
			NavPoint navPoint = markers[i].AddComponent<NavPoint>();
			navPoint.circle = Drawn("circle", markers[i].transform);
			navPoint.ring = Drawn("ring", markers[i].transform);
			LookAtMainCamera look = markers[i].AddComponent<LookAtMainCamera>();
			look.originalParent = spheres[i];
			look.firstTime = false;
		}
		// The markers link in a chain 1–2–3, so marker 2 neighbours both ends.
		markers[0].GetComponent<NavPoint>().adjacentNavPoints = new[] { markers[1] };
		markers[1].GetComponent<NavPoint>().adjacentNavPoints = new[] { markers[0], markers[2] };
		markers[2].GetComponent<NavPoint>().adjacentNavPoints = new[] { markers[1] };

		GameManager manager = Make("GameManager").AddComponent<GameManager>();
		manager.diveCamera = head.transform;
		manager.navPoints = markers.Select(m => m.transform).ToArray();
		manager.bolFotos = spheres;

		RayCastCheck gaze = Make("Gaze").AddComponent<RayCastCheck>();
		gaze.ovrCameraSetup = rig;
		gaze.mainCamera = head.GetComponent<Camera>();
		// The viewer starts in sphere 2, at the origin like the rig.
		gaze.currentSphere = gaze.currentTarget = spheres[1];
		gaze.shouldGoOnTouch = mono;

		GameObject eyes = Make("Eyes");
		SwitchEyes switchEyes = eyes.AddComponent<SwitchEyes>();
		// The eye switcher works on the halves of sphere 2, the sphere the viewer starts in.
		switchEyes.bolLeft = spheres[1].Cast<Transform>().First(t => t.name == "left");
		switchEyes.bolRight = spheres[1].Cast<Transform>().First(t => t.name == "right");
		eyes.AddComponent<MoveToNextPositionAndFade>();
	}

	static void BuildBolfoto()
	{
		GameObject show = Make("Bolfoto");
		Drawn("left", show.transform);
		Drawn("right", show.transform);
		Bolfoto bolfoto = show.AddComponent<Bolfoto>();
		bolfoto.bolfotoTextures.AddRange(new[] { Placeholder("photo 1"), Placeholder("photo 2"), Placeholder("photo 3") });
		bolfoto.leftEye = Placeholder("left eye");
		bolfoto.rightEye = Placeholder("right eye");
		bolfoto.fadeRamp = Placeholder("fade ramp");
		bolfoto.downloadImages = true;
		bolfoto.fadeOnReturn = true;
	}

	/// <summary>
	/// The parent is set first; because the parent setter keeps the world position, the
	/// localPosition assigned afterwards is taken relative to that parent.
	/// </summary>
	static GameObject Make(string name, Transform parent = null, Vector3 localPosition = default)
	{
		GameObject o = new GameObject(name);
		o.transform.parent = parent;
		o.transform.localPosition = localPosition;
		return o;
	}

	static GameObject Drawn(string name, Transform parent = null)
	{
		GameObject o = Make(name, parent);
		o.AddComponent<Renderer>();
		return o;
	}

	/// <summary>
	/// The name is all a placeholder holds, and Show and the tests tell textures apart by it.
	/// </summary>
	static Texture2D Placeholder(string name) => new Texture2D(1, 1) { name = name };
}
