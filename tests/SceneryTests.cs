/*
 * Checks scenery and effect components, either in small scenes set up inside Host.Build from plain
 * GameObjects or inside the loaded level where they need the camera or the player's bike.
 * Host.Step runs frames, optionally with a given frame length in seconds, so the added components
 * start and then update. Messages such as OnBecameInvisible or OnMouseEnter are sent by hand to
 * play visibility and mouse events. The helpers at the end build objects with renderers, trigger
 * waypoints and one-triangle mesh parts, and AllAt checks a dome mesh's vertex radius and triangle
 * indices.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Helpers;

/// <summary>
/// The scenery and effects jobs, in small scenes of their own, or in the "Level 1" scene where
/// they need the player's bike or the main camera.
/// </summary>
public class SceneryTests {

	/// <summary>
	/// Each test gets a reset host with the scenes registered, and only some tests load level 1.
	/// </summary>
	public SceneryTests() {
		Host.Reset();
		Scenes.Register();
	}

	[Fact]
	public void SkyDomeCentresOnTheCameraOnceUntilThePlayerComesThenFollowsItAndRebuildsOnANewRadius() {
		Host.Load(1);
		LevelScene level = Scenes.level;
		// No player yet: the camera has not spawned the bike.
		level.follow.enabled = false;
		level.cameraObject.transform.position = new Vector3(30, 5, -20);
		SkyDomeManager dome = null;
		Host.Build(() => {
			GameObject sky = new GameObject("Sky Dome");
			sky.transform.position = new Vector3(0, 40, 0);
			sky.AddComponent<MeshFilter>();
			dome = sky.AddComponent<SkyDomeManager>();
			dome.radius = 100;
			// divisionsAround is set to 7, but the built dome reports 6.
			dome.divisionsAround = 7;
			dome.divisionsUp = 4;
		});
		Host.Step();
		// With no player, the dome moves to the camera's x and z and keeps its own height of 40.
		Near(new Vector3(30, 40, -20), dome.transform.position);
		level.cameraObject.transform.position = new Vector3(0, 5, 0);
		// A second frame after the camera moves leaves the dome in place, because it centres only
		// once.
		Host.Step();
		Near(new Vector3(30, 40, -20), dome.transform.position);

		Mesh mesh = dome.GetComponent<MeshFilter>().mesh;
		Assert.Equal(6, dome.divisionsAround);
		Assert.Equal(4 * 8, mesh.vertexCount);
		// Every vertex lies at the radius of 100, and every triangle index is in range.
		AllAt(100, mesh);

		level.follow.enabled = true;
		// Re-enabling the follow camera spawns the player, and the dome then tracks the player's x
		// and z.
		Host.Step();
		GameObject player = GameObject.FindWithTag("player");
		player.transform.position = new Vector3(-7, 1, 60);
		// The new radius rebuilds the mesh on the next frame.
		dome.radius = 250;
		Host.Step();
		Near(new Vector3(-7, 40, 60), dome.transform.position);
		AllAt(250, dome.GetComponent<MeshFilter>().mesh);
	}

	[Fact]
	public void CombineChildrenMergesPerMaterialOnItselfOrOnCombinedMeshChildrenAndHidesTheOriginals() {
		Material stone = new Material(), glass = new Material();
		GameObject wall = null, house = null, shed = null, window = null;
		Renderer broken = null;
		Host.Build(() => {
			wall = new GameObject("Wall");
			wall.transform.position = new Vector3(10, 0, 0);
			wall.AddComponent<CombineChildren>();
			// The bricks sit at world 11,0,0 and 10,0,2 under a wall at 10,0,0, and the merged
			// vertices are in the wall's local space, so the first triangle starts at 1,0,0 and
			// the second at 0,0,2.
			Part("Brick 1", wall, new Vector3(11, 0, 0), stone);
			Part("Brick 2", wall, new Vector3(10, 0, 2), stone);
			// Already hidden: left out, and stays hidden.
			broken = Part("Broken Brick", wall, new Vector3(10, 5, 0), stone);
			broken.enabled = false;

			house = new GameObject("House");
			// The house's parts use two materials, so it gets one Combined mesh child per material
			// instead of a mesh on itself.
			house.AddComponent<CombineChildren>();
			shed = Part("Shed", house, new Vector3(0, 0, 5), stone).gameObject;
			window = Part("Window", house, new Vector3(3, 0, 0), stone, glass).gameObject;
		});
		Host.Step();

		Mesh merged = wall.GetComponent<MeshFilter>().mesh;
		Assert.Same(stone, wall.renderer.sharedMaterial);
		Assert.True(wall.renderer.enabled);
		Assert.Equal(new[] { new Vector3(1, 0, 0), new Vector3(2, 0, 0), new Vector3(1, 1, 0), new Vector3(0, 0, 2), new Vector3(1, 0, 2), new Vector3(0, 1, 2) }, merged.vertices);
		// The triangles follow part order: the first part's three vertices, then the second's.
		Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, merged.triangles);
		Assert.False(broken.enabled);
		// With a single material, the wall holds the mesh itself and makes no Combined mesh child.
		foreach (Transform child in wall.transform) {
			Assert.NotEqual("Combined mesh", child.name);
		}

		Assert.Null(house.GetComponent<MeshFilter>());
		Dictionary<Material, Mesh> made = new Dictionary<Material, Mesh>();
		foreach (Transform child in house.transform) {
			if (child.name == "Combined mesh") {
				made.Add(child.renderer.sharedMaterial, child.GetComponent<MeshFilter>().sharedMesh);
			}
		}
		Assert.Equal(2, made.Count);
		// Stone collects the shed's triangle and the window's first sub-mesh, six indices in all.
		Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, made[stone].triangles);
		// The window's second material draws its second sub-mesh.
		Assert.Equal(new[] { 1, 2, 0 }, made[glass].triangles);
		// The original parts are hidden once merged.
		Assert.False(shed.renderer.enabled);
		Assert.False(window.renderer.enabled);
	}

	[Fact]
	public void EffectsHideSceneryInTheZoneLightTheBrakesScrollTheTextureAndSparkOnTheRail() {
		GameObject city = null, tower = null, car = null, light = null, wall = null, rail = null, screen = null;
		Host.Build(() => {
			city = Shown("City", null, Vector3.zero);
			tower = Shown("Tower", city, Vector3.zero);
			GameObject zone = new GameObject("Zone");
			zone.AddComponent<BoxCollider>().isTrigger = true;
			zone.GetComponent<BoxCollider>().size = new Vector3(4, 4, 4);
			// Entering this 4-unit trigger zone hides city together with its child tower, and
			// leaving it shows them again.
			zone.AddComponent<DisableObjects>().theObject = city;

			car = new GameObject("Car");
			car.transform.position = new Vector3(0, 0, -10);
			car.AddComponent<BoxCollider>();
			car.AddComponent<Rigidbody>();
			// cSparks spawns the Spark prefab when the car hits a collider tagged collision.
			car.AddComponent<cSparks>().explosionPrefab = Host.Prefab(new GameObject("Spark"));
			light = Shown("Brake Light", car, new Vector3(0, 0, -10));
			light.AddComponent<brakes>();
			wall = new GameObject("Wall");
			wall.transform.position = new Vector3(-1, 0, -10);
			wall.AddComponent<BoxCollider>();
			rail = new GameObject("Rail");
			rail.transform.position = new Vector3(1, 0, -10);
			rail.AddComponent<BoxCollider>();

			screen = Shown("Screen", null, Vector3.zero);
			screen.renderer.sharedMaterials = new[] { new Material(), new Material() };
			// Only material 1 is given to the texture scroller.
			screen.AddComponent<directorAnim>().materialIndex = 1;
		});
		// No rail tagged yet: a hit makes no spark; once tagged, a hit sparks at the contact, facing out.
		Host.Step();
		Host.Collide(car, wall, Vector3.right);
		Assert.Null(GameObject.Find("Spark"));
		rail.tag = "collision";
		Host.Step();
		Host.Collide(car, rail, Vector3.right);
		GameObject spark = GameObject.Find("Spark");
		// The car at x 0 meets the rail at x 1, so the spark appears at 0.5 with its up pointing
		// back toward the car along negative x.
		Near(new Vector3(0.5f, 0, -10), spark.transform.position);
		Near(Vector3.left, spark.transform.up);

		// With Fire1 held the brake light is white, and released it returns to gray.
		Input.SetAxis("Fire1", 1);
		Host.Step();
		Assert.Equal(Color.white, light.renderer.material.color);
		Input.SetAxis("Fire1", 0);
		Host.Step();
		Assert.Equal(Color.gray, light.renderer.material.color);

		// Moving at 20 a second from z -10, the car crosses the zone at the origin within a
		// second, hiding and then showing the city again.
		car.rigidbody.velocity = new Vector3(0, 0, 20);
		Assert.True(Host.RunUntil(() => !city.renderer.enabled, 1));
		Assert.False(tower.renderer.enabled);
		Assert.True(Host.RunUntil(() => city.renderer.enabled && tower.renderer.enabled, 1));

		// Only the chosen material scrolls; a hidden screen is left alone but keeps its phase.
		float t = Time.time;
		// The offset grows by 8 in u per second of game time, so 0.5 s gives 4.
		Near(new Vector3(8 * t, 0, 0), screen.renderer.materials[1].GetTextureOffset("_MainTex"));
		Assert.Equal(Vector2.zero, screen.renderer.materials[0].GetTextureOffset("_MainTex"));
		screen.renderer.enabled = false;
		Host.Step(30);
		// While the screen is hidden the offset is not updated, so it still reads the value at t.
		Near(new Vector3(8 * t, 0, 0), screen.renderer.materials[1].GetTextureOffset("_MainTex"));
		screen.renderer.enabled = true;
		Host.Step();
		// Once visible again it jumps to 8 times the current time instead of resuming from where
		// it stopped.
		Near(new Vector3(8 * Time.time, 0, 0), screen.renderer.materials[1].GetTextureOffset("_MainTex"));
	}

	[Fact]
	public void SceneryTurnsToFaceTheCameraAndSpinsOnlyWhileSeen() {
		Host.Load(1);
		// The follow camera is disabled so the camera stays where the test places it.
		Scenes.level.follow.enabled = false;
		Transform cam = Scenes.level.cameraObject.transform;
		cam.position = new Vector3(0, 2, -10);
		GameObject sign = null, glow = null, pickup = null;
		Host.Build(() => {
			sign = new GameObject("Sign");
			sign.transform.position = new Vector3(10, 2, 0);
			sign.AddComponent<Billboard>();
			glow = new GameObject("Glow");
			glow.transform.position = new Vector3(-10, 12, -10);
			glow.AddComponent<FuelCellGlowLookAt>();
			pickup = new GameObject("Pickup");
			pickup.AddComponent<ObjectRotator>();
		});
		Host.Step(60);
		// The sign at 10,2,0 faces along the camera-to-sign direction 10,0,10 normalised, away
		// from the camera at 0,2,-10, with its up turned down.
		Near(new Vector3(1, 0, 1).normalized, sign.transform.forward);
		Near(Vector3.down, sign.transform.up);
		// The glow at -10,12,-10 looks toward the camera along 10,-10,0 normalised.
		Near(new Vector3(1, -1, 0).normalized, glow.transform.forward);
		// ObjectRotator has turned the pickup 35 degrees about y over these frames.
		Assert.Equal(35, pickup.transform.eulerAngles.y, 0);

		// OnBecameInvisible stops both from updating, so the glow keeps its direction and the
		// pickup its angle even though the camera moves.
		glow.SendMessage("OnBecameInvisible");
		pickup.SendMessage("OnBecameInvisible");
		cam.position = new Vector3(-10, 2, -10);
		Host.Step(60);
		Near(new Vector3(1, -1, 0).normalized, glow.transform.forward);
		Assert.Equal(35, pickup.transform.eulerAngles.y, 0);
		glow.SendMessage("OnBecameVisible");
		pickup.SendMessage("OnBecameVisible");
		Host.Step(60);
		// Visible again, the glow looks straight down at the camera now beneath it at -10,2,-10,
		// and the pickup spins on to 70.
		Near(Vector3.down, glow.transform.forward);
		Assert.Equal(70, pickup.transform.eulerAngles.y, 0);
	}

	[Fact]
	public void SceneryFollowsThePlayerOnceItComesAndItsAnchorResetsOnRAndSlowsInTheAir() {
		Host.Load(1);
		LevelScene level = Scenes.level;
		level.follow.enabled = false;
		GameObject marker = null, anchor = null, levelObject = null, glider = null;
		Host.Build(() => {
			marker = new GameObject("Marker");
			// Once a player exists, the marker keeps an offset of 0,10,-5 from it.
			marker.AddComponent<ACPlayerFollower>().offset = new Vector3(0, 10, -5);
			anchor = new GameObject("Anchor");
			levelObject = new GameObject("Level");
			// ACLevel moves the level object onto its anchor's position.
			levelObject.AddComponent<ACLevel>().parent = anchor.transform;
			glider = new GameObject("Glider");
			glider.AddComponent<Rigidbody>().velocity = new Vector3(2, 0, 10);
			glider.AddComponent<AerodynamicResistance>();
		});
		// In one 0.02 s frame with no player yet, the marker stays at the origin.
		Host.Step(1, 0.02f);
		Assert.Equal(Vector3.zero, marker.transform.position);
		// Each physics step (0.02 s), x: 2 - 2 * 2 * 2 * 3 * 0.02; z: 10 - 10 * 10 * 2 * 0.5 * 0.02.
		Near(new Vector3(1.52f, 0, 8), glider.rigidbody.velocity);
		// Twice the frame rate slows it as much per physics step.
		Host.Step(2, 0.01f);
		// The second step starts from 1.52 and 8 and uses the same formulas.
		Near(new Vector3(1.52f - 1.52f * 1.52f * 6 * 0.02f, 0, 8 - 8 * 8 * 0.02f), glider.rigidbody.velocity);

		// Enabling the follow camera spawns the player, which the marker then follows.
		level.follow.enabled = true;
		anchor.transform.position = new Vector3(3, 4, 5);
		Host.Step(10);
		GameObject player = GameObject.FindWithTag("player");
		Near(player.transform.position + new Vector3(0, 10, -5), marker.transform.position);
		Near(new Vector3(3, 4, 5), levelObject.transform.position);

		// With resetcar on the player, holding R puts the car at a fixed reset position with its
		// rotation cleared, and the marker follows with its offset.
		player.AddComponent<resetcar>();
		player.transform.rotation = Quaternion.Euler(0, 90, 0);
		Input.Hold("R", true);
		Host.Step(2);
		Near(new Vector3(1449, 5, 520), player.transform.position);
		Assert.Equal(0, Quaternion.Angle(Quaternion.identity, player.transform.rotation), 1);
		Near(new Vector3(1449, 15, 515), marker.transform.position);
	}

	[Fact]
	public void PedestrianWalksOverTheGroundFromWaypointToWaypointAndFallsAsARagdollWhenABodyHitsIt() {
		Material coat = new Material();
		GameObject walker = null, first = null, second = null, wall = null, car = null;
		Host.Build(() => {
			// The ground's top face is at y 0, since the box is 1 thick and centred at -0.5.
			GameObject ground = new GameObject("Ground");
			ground.transform.position = new Vector3(0, -0.5f, 0);
			ground.AddComponent<BoxCollider>().size = new Vector3(100, 1, 100);
			GameObject path = new GameObject("Path");
			first = Waypoint(path, new Vector3(0, 1, 10));
			second = Waypoint(path, new Vector3(8, 1, 10));

			GameObject model = Host.Prefab(new GameObject("Walker Model"));
			Host.AddClip(model, "walk", 1, WrapMode.Loop);
			model.AddComponent<SkinnedMeshRenderer>();
			GameObject ragdoll = Host.Prefab(new GameObject("Walker Ragdoll"));
			ragdoll.AddComponent<SkinnedMeshRenderer>();

			walker = new GameObject("Walker");
			// Starting 3 units up, the walker settles so its 2-tall collider rests on the ground,
			// with its centre at y 1.
			walker.transform.position = new Vector3(0, 3, 0);
			walker.AddComponent<BoxCollider>().size = new Vector3(0.5f, 2, 0.5f);
			walker.AddComponent<Rigidbody>();
			ACPedestrian pedestrian = walker.AddComponent<ACPedestrian>();
			pedestrian.waypointContainer = path;
			pedestrian.modelPrefab = model;
			pedestrian.ragdollPrefab = ragdoll;
			pedestrian.modelMaterial = coat;

			wall = new GameObject("Wall");
			wall.AddComponent<BoxCollider>();
			car = new GameObject("Car");
			car.AddComponent<BoxCollider>();
			car.AddComponent<Rigidbody>();
		});
		// At start the waypoint renderers are hidden, the model uses the given material and the
		// walk clip is playing.
		Assert.False(first.renderer.enabled || second.renderer.enabled);
		Assert.Same(coat, walker.GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterial);
		Assert.True(walker.GetComponentInChildren<Animation>().IsPlaying("walk"));

		// The walker heads for the second waypoint at 8,1,10.
		Assert.True(Host.RunUntil(() => walker.transform.position.x > 6, 20));
		Assert.Equal(1, walker.transform.position.y, 3);
		Assert.True(walker.transform.position.z > 9);
		// Past the last waypoint it stands.
		Host.Step(60);
		Vector3 stop = walker.transform.position;
		Host.Step(60);
		Near(stop, walker.transform.position);

		// A wall has no body: the walker stays up; a car knocks it over once.
		Host.Collide(walker, wall, Vector3.forward);
		Assert.True(walker.activeSelf);
		Host.Collide(walker, car, Vector3.forward);
		// The car's hit deactivates the walker and spawns the ragdoll prefab in its place.
		Assert.False(walker.activeSelf);
		GameObject fallen = GameObject.Find("Walker Ragdoll");
		// The ragdoll appears 0.95 below where the walker stood and uses the coat material.
		Near(stop - new Vector3(0, 0.95f, 0), fallen.transform.position);
		Assert.Same(coat, fallen.renderer.sharedMaterial);
	}

	[Fact]
	public void FlyCamFliesTheWaypointsRoundAndRound() {
		GameObject flyer = null;
		Transform[] points = new Transform[3];
		Host.Build(() => {
			GameObject path = new GameObject("Flight Path");
			path.transform.position = new Vector3(0, 10, 0);
			// The path object is point 0 itself, and its two children are points 1 and 2.
			path.AddComponent<WaypointCam>();
			points[0] = path.transform;
			points[1] = new GameObject("Point 1").transform;
			points[2] = new GameObject("Point 2").transform;
			points[1].parent = path.transform;
			points[2].parent = path.transform;
			points[1].position = new Vector3(0, 10, 100);
			points[2].position = new Vector3(100, 10, 100);
			// Starts on the first waypoint: it moves on to the next at once.
			flyer = new GameObject("Fly Cam");
			flyer.transform.position = new Vector3(0, 10, 0);
			flyer.AddComponent<FlyCam>().rotateSpeed = 2;
		});
		// visits appends a waypoint index on arriving within 10 units, skipping a repeat of the
		// last one, until seven are recorded or 3000 frames of 1/30 s pass.
		string visits = "";
		for (int frame = 0; frame < 3000 && visits.Length < 7; frame++) {
			Host.Step(1, 1 / 30f);
			for (int i = 0; i < 3; i++) {
				if ((points[i].position - flyer.transform.position).magnitude < 10 && !visits.EndsWith(i.ToString())) {
					visits += i;
				}
			}
		}
		// Going 0, 1, 2 and back to 0 twice shows that it loops.
		Assert.Equal("0120120", visits);
	}

	[Fact]
	public void MenuItemsComeForwardRedOnHoverAndGoBackWhiteAndNewGameLoadsTheLevel() {
		GameObject play = null, options = null;
		Host.Build(() => {
			play = Shown("New Game", null, new Vector3(0, 1, 3));
			play.AddComponent<BoxCollider>();
			play.AddComponent<MenuItems>();
			play.AddComponent<newGame>();
			options = Shown("Options", null, new Vector3(0, -1, 3));
			options.AddComponent<BoxCollider>();
			options.AddComponent<MenuItems>();
		});
		Host.Step();
		// Hovering turns the item red and moves it 16 units along negative z, from z 3 to -13,
		// over the 61 frames.
		play.SendMessage("OnMouseEnter");
		Host.Step(61);
		Assert.Equal(Color.red, play.renderer.material.color);
		Near(new Vector3(0, 1, -13), play.transform.position);
		Near(new Vector3(0, -1, 3), options.transform.position);
		// Leaving one never entered just keeps it white where it is.
		options.SendMessage("OnMouseExit");
		play.SendMessage("OnMouseExit");
		Host.Step(61);
		Assert.Equal(Color.white, play.renderer.material.color);
		Near(new Vector3(0, 1, 3), play.transform.position);
		Near(new Vector3(0, -1, 3), options.transform.position);

		// newGame loads level 1 on a click.
		play.SendMessage("OnMouseDown");
		Host.Step();
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal("Level 1", Application.loadedLevelName);
	}

	[Fact]
	public void ProducerMakesTheNextOneOnEachMessageAndGoSetsTheFlagThatEachSceneStartClears() {
		GameObject producer = null, button = null;
		Host.Build(() => {
			GameObject next = Host.Prefab(new GameObject("Next One"));
			next.transform.position = new Vector3(5, 0, 0);
			producer = new GameObject("Producer");
			producer.AddComponent<producenextone>().nextprefab = next;
			button = new GameObject("Go");
			button.AddComponent<go>();
			new GameObject("Flags").AddComponent<staticscript>();
		});
		// goStatic is set before the first frame so that staticscript's Start can be seen clearing
		// it.
		staticscript.goStatic = true;
		Host.Step();
		Assert.False(staticscript.goStatic);
		// Start makes the first one, then each message another. Each copy found is renamed, so the
		// next find is a new one.
		for (int i = 0; i <= 2; i++) {
			if (i > 0) {
				producer.SendMessage("nextone");
			}
			GameObject made = GameObject.Find("Next One");
			// Each copy appears at the prefab's position, 5,0,0.
			Near(new Vector3(5, 0, 0), made.transform.position);
			made.name = "Made " + i;
		}
		// setgo on the go component sets the flag again.
		button.SendMessage("setgo");
		Host.Step();
		Assert.True(staticscript.goStatic);
	}

	/// <summary>
	/// A waypoint with a renderer and a 2 by 4 by 2 trigger box, placed under path.
	/// </summary>
	static GameObject Waypoint(GameObject path, Vector3 at) {
		GameObject point = Shown("Waypoint", path, at);
		BoxCollider box = point.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(2, 4, 2);
		return point;
	}

	/// <summary>
	/// A named object with a MeshRenderer at a world position, under parent when one is given.
	/// </summary>
	static GameObject Shown(string name, GameObject parent, Vector3 at) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent != null ? parent.transform : null;
		go.transform.position = at;
		go.AddComponent<MeshRenderer>();
		return go;
	}

	/// <summary>
	/// Checks, to two decimal places, that each vertex lies at the radius from the mesh origin and
	/// that each triangle index points at a vertex.
	/// </summary>
	static void AllAt(float radius, Mesh mesh) {
		foreach (Vector3 v in mesh.vertices) {
			Assert.Equal(radius, v.magnitude, 2);
		}
		foreach (int i in mesh.triangles) {
			Assert.InRange(i, 0, mesh.vertexCount - 1);
		}
	}

	// A one-triangle part (two sub-meshes when it has two materials) under parent at a world position.
	static Renderer Part(string name, GameObject parent, Vector3 at, params Material[] materials) {
		GameObject part = new GameObject(name);
		part.transform.parent = parent.transform;
		part.transform.position = at;
		// The vertices at zero, right and up make one triangle, and sub-mesh 1 reuses them in the
		// order 1,2,0, which is what the glass mesh later shows.
		Mesh mesh = new Mesh();
		mesh.vertices = new[] { Vector3.zero, Vector3.right, Vector3.up };
		mesh.SetTriangles(new[] { 0, 1, 2 }, 0);
		if (materials.Length > 1) {
			mesh.SetTriangles(new[] { 1, 2, 0 }, 1);
		}
		part.AddComponent<MeshFilter>().sharedMesh = mesh;
		Renderer renderer = part.AddComponent<MeshRenderer>();
		// Materials pair with sub-meshes by index.
		renderer.sharedMaterials = materials;
		return renderer;
	}
}
