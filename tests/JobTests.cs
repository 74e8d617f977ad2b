/*
 * Runs the Player's scenes with the commands a user would type, then checks what the scripts left
 * behind: active objects, layers, scales, material fields, the loaded scene and the rig's
 * position. Run opens a scene and sends commands, Do sends more to the scene already loaded, and
 * MaterialOf, Active and Rig read results through Player.Find. All tests share the engine's static
 * state, and each Player.Open clears out the previous test's objects and coroutines by loading a
 * fresh scene.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each job runs in the Player's own scene, with input typed as the Player takes it.
public class JobTests
{
	static void Run(string scene, params string[] commands)
	{
		Player.Open(scene);
		Do(commands);
	}

	static void Do(params string[] commands)
	{
		foreach (string command in commands)
			Player.Do(command);
	}

	static Material MaterialOf(string path) => Player.Find(path).GetComponent<Renderer>().material;
	static bool Active(string path) => Player.Find(path).activeInHierarchy;
	static Vector3 Rig => Player.Find("OVRCameraRig").transform.position;

	[Fact]
	public void IntroPlaysTheFilmAndTheLogosThenLoadsChooseMode()
	{
		// Console output is captured to catch the line the film player prints, and restored in
		// finally so a failing run does not leave it redirected.
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			// wait 9 is 529 frames of 0.017 s, about 8.99 s.
			Run("Intro", "wait 9");
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		Assert.Contains("film SelreLixIntroAndroid.mp4", output.ToString());
		Assert.Equal("logo 2", MaterialOf("LogoPlane").mainTexture.name);
		Assert.InRange(Player.Find("LogoPlane").transform.position.z, 2.1f, 9.9f);
		Assert.InRange(MaterialOf("LogoPlane").color.a, 0.1f, 0.99f);
		Assert.Equal("Intro", Engine.loaded);
		// Two more seconds, 118 frames, are enough for ChooseMode to be loaded.
		Player.Do("wait 2");
		Assert.Equal("ChooseMode", Engine.loaded);
	}

	/// <summary>
	/// The screen is 1280 wide, so x 100 is in the left half, 1200 is in the right half and 640
	/// lies exactly on the midline.
	/// </summary>
	[Theory]
	[InlineData("touch 100 300", "BolfotoShowerMono")]
	[InlineData("touch 1200 300", "BolfotoShowerDual")]
	[InlineData("key Space", "BolfotoShowerMono")]
	[InlineData("touch 640 300", "ChooseMode")]
	public void ChooseModeLoadsTheModeOfTheHalfTappedAndNothingOnTheMidline(string input, string scene)
	{
		Run("ChooseMode", input);
		Assert.Equal("loading", MaterialOf("Plane").mainTexture.name);
		// wait 0.1 runs 6 frames, and a pending load is made at the end of a frame once activation
		// is allowed.
		Player.Do("wait 0.1");
		Assert.Equal(scene, Engine.loaded);
	}

	[Fact]
	public void GazingAtAMarkerGlidesTheRigToItsSphere()
	{
		Run("BolfotoShowerDual", "wait 0.1");
		Assert.Equal(new[] { "2" }, new[] { "1", "2", "3" }.Where(Active));
		// Marker 1, at z 10, faces back along -z toward the viewer at the origin.
		Assert.True(Player.Find("to 1").transform.forward.z < -0.99f);
		Assert.Equal(0.5f, Player.Find("to 1/circle").transform.localScale.x);
		// From the origin, looking at "to 1" points the camera at (0, -0.5, 10), so the gaze
		// raycast hits that marker's collider.
		Do("look to 1", "wait 0.9");
		Assert.True(Player.Find("to 1/circle").transform.localScale.x > 0.9f);
		Assert.Equal(new Vector3(0, 0, 0), Rig);
		Player.Do("wait 3.1");
		Assert.Equal(new Vector3(0, 0, 10), Rig);
		Assert.Equal(new[] { "1" }, new[] { "1", "2", "3" }.Where(Active));
		Assert.Equal(1, MaterialOf("1/left/photo").color.a);
		Assert.Equal(0, MaterialOf("2/left/photo").color.a);
		Assert.Equal(new[] { "to 2" }, new[] { "to 1", "to 2", "to 3" }.Where(Active));
	}

	[Fact]
	public void GazingAtTheMarkerOfTheSphereTheViewerIsAtStartsNothing()
	{
		Run("BolfotoShowerDual", "wait 0.1");
		// Making sphere 1 the current target makes its marker the one the viewer is already at.
		GameObject.Find("Gaze").GetComponent<RayCastCheck>().currentTarget = Player.Find("1").transform;
		Do("look to 1", "wait 2");
		Assert.Equal(0, Player.Find("to 1").GetComponent<NavPoint>().progress);
		Assert.Equal(new Vector3(0, 0, 0), Rig);
	}

	[Theory]
	[InlineData("BolfotoShowerDual", "look to 1")]
	[InlineData("BolfotoShowerMono", "touch 640 329")]
	public void AGazeOrATapWithNoCurrentTargetStillMovesTheRig(string scene, string input)
	{
		Run(scene, "wait 0.1");
		GameObject.Find("Gaze").GetComponent<RayCastCheck>().currentTarget = null;
		Do(input, "wait 4");
		Assert.Equal(new Vector3(0, 0, 10), Rig);
	}

	[Theory]
	[InlineData("BolfotoShowerMono", 10)]
	[InlineData("BolfotoShowerDual", 0)]
	public void ATapOnAMarkerMovesTheRigInMonoOnly(string scene, float z)
	{
		// With the camera still facing +z, y 329 on the 720-high screen gives a ray that drops by
		// (2 × 329 / 720 − 1) × tan 30° ≈ −0.05 per unit, so at z 10 it is near y −0.5, inside the
		// collider of "to 1".
		Run(scene, "wait 0.1", "touch 640 329", "wait 4");
		Assert.Equal(new Vector3(0, 0, z), Rig);
	}

	[Fact]
	public void ReturnSwapsTheEyesAndIMirrorsThem()
	{
		Run("BolfotoShowerDual", "key Return");
		Assert.Equal(LayerMask.NameToLayer("Right"), Player.Find("2/left").layer);
		Assert.Equal(LayerMask.NameToLayer("Left"), Player.Find("2/right").layer);
		Player.Do("key Return");
		Assert.Equal(LayerMask.NameToLayer("Left"), Player.Find("2/left").layer);
		string[] eyes = { "2/left", "2/right" };
		Player.Do("key I");
		Assert.All(eyes, eye => Assert.Equal(new Vector3(1, 1, 1), Player.Find(eye).transform.localScale));
		Player.Do("key I");
		Assert.All(eyes, eye => Assert.Equal(new Vector3(-1, 1, 1), Player.Find(eye).transform.localScale));
	}

	[Fact]
	public void SpaceRestartsTheTour()
	{
		Run("BolfotoShowerDual", "key Return", "key I");
		GameObject before = Player.Find("2/left");
		Player.Do("key Space");
		GameObject left = Player.Find("2/left");
		Assert.Equal("BolfotoShowerDual", Engine.loaded);
		Assert.NotSame(before, left);
		Assert.Equal(LayerMask.NameToLayer("Left"), left.layer);
		Assert.Equal(new Vector3(-1, 1, 1), left.transform.localScale);
	}

	[Fact]
	public void PhotoShowLoadsBothEyesCrossFadesOnSpaceAndFadesOutOnReturn()
	{
		// The two eye photos are written to a temporary folder, which is the current directory
		// while the scene starts and is restored in finally.
		string folder = Directory.CreateTempSubdirectory().FullName;
		File.WriteAllText(Path.Combine(folder, "left.JPG"), "left");
		File.WriteAllText(Path.Combine(folder, "right.JPG"), "right");
		string current = Directory.GetCurrentDirectory();
		Directory.SetCurrentDirectory(folder);
		try
		{
			Run("Bolfoto", "wait 0.1");
		}
		finally
		{
			Directory.SetCurrentDirectory(current);
		}
		Material left = MaterialOf("Bolfoto/left");
		Assert.Equal("left.JPG", left.textures["_LeftTex"].name);
		Assert.Equal("right.JPG", MaterialOf("Bolfoto/right").textures["_RightTex"].name);
		Assert.Equal("fade ramp", left.textures["_FadeTex"].name);
		Assert.All(new[] { "Bolfoto/left", "Bolfoto/right" }, eye => Assert.Equal(new[] { new Vector2(-1, 0.5f), new Vector2(-1, 0.5f) }, MaterialOf(eye).textureScales.Values));

		// Before timeToPass has passed, Space changes no photo.
		Player.Do("key Space");
		Assert.Equal("left.JPG", left.textures["_LeftTex"].name);

		// After 2.1 s timeToPass has passed, so this Space moves on: the new photo goes to
		// _LeftTex, the one before it to _RightTex, and the transition starts near 0.
		Do("wait 2.1", "key Space");
		Assert.Equal("photo 2", left.textures["_LeftTex"].name);
		Assert.Equal("photo 1", left.textures["_RightTex"].name);
		Assert.True(left.floats["_Transition"] < 0.1f);
		Player.Do("wait 2.1");
		Assert.Equal(1, left.floats["_Transition"]);

		// From the last photo it wraps to the first.
		Do("key Space", "wait 2.1", "key Space");
		Assert.Equal("photo 1", left.textures["_LeftTex"].name);
		Assert.Equal("photo 3", left.textures["_RightTex"].name);

		Do("key Return", "wait 1");
		Assert.InRange(left.floats["_FadeCutoff"], 0.4f, 0.6f);
		Assert.True(Active("Bolfoto"));
		Player.Do("wait 1.5");
		Assert.False(Active("Bolfoto"));
	}
}
