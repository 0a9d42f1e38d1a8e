// The level, wired as its scene would be, with blank placeholders for art and sound. The start
// and the tests build it through Open.
using System.Linq;
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.AI;

public class Level {
	/// <summary>
	/// Set by the loader that Open registers, each time a scene is built, so it holds the Level of
	/// the latest load; the host's loop and its Labels call read it.
	/// </summary>
	public static Level current;
	public LevelController controller;
	public HareGenerator generator;
	public Hare harePrefab;
	public WalkingGroupCam groupCam;
	public Tortoise[] tortoises = new Tortoise[3];
	public Egg[] eggs = new Egg[5];
	public AudioSource music;
	/// <summary>
	/// Set true by the listeners on the controller's hares-done and game-over events; the host
	/// stops once its input has run out and this is true.
	/// </summary>
	public bool ended;

	// Every build index loads this level.
	public static void Open(int index = 0) {
		// The loader must be registered before Load calls it; it ignores the index, so every
		// index, and every later reload the engine makes, gives a fresh Level in current.
		Engine.loader = i => current = new Level();
		Engine.Load(index);
	}

	/// <summary>
	/// Runs inside Engine.Load while loading is set, so no component added here gets OnEnable until
	/// the whole level is built; the generator object, left inactive, and the prefab hare get none
	/// even then.
	/// </summary>
	Level() {
		GameObject mainCamera = new GameObject("Main Camera");
		mainCamera.AddComponent<Camera>();
		// Ten up and twelve back, pitched 45 degrees down, so the camera looks toward the origin
		// where the eggs sit.
		mainCamera.transform.position = new Vector3(0f, 10f, -12f);
		mainCamera.transform.rotation = Quaternion.Euler(45f, 0f, 0f);
		groupCam = new GameObject("Walking Group Cam").AddComponent<WalkingGroupCam>();
		groupCam.cam = mainCamera.GetComponent<Camera>();
		groupCam.targetGroup = new GameObject("Target Group").AddComponent<CinemachineTargetGroup>();
		groupCam.vCam = new GameObject("Virtual Camera").AddComponent<CinemachineVirtualCamera>();
		groupCam.defaultCamTarget = new GameObject("Default Cam Target").transform;
		groupCam.yawSpeed = 360f;

		// A 60 by 80 slab whose 1-unit height is centred at y -0.5, so its top face lies at y 0.
		Box("Ground", new Vector3(0f, -0.5f, 0f), new Vector3(60f, 1f, 80f)).layer = Layers.GROUND;

		GameObject particles = new GameObject("EggCrackParticleSystem");
		particles.AddComponent<ParticleSystem>();
		particles.AddComponent<Cached>();
		AudioSet eggCrackAudio = Sounds(3);
		for (int i = 0; i < eggs.Length; i++) {
			// The x positions come to -3, -1.5, 0, 1.5 and 3 for the five eggs; y 0.3 is half
			// their 0.6 height, so each rests on the ground, and all five share one AudioSet.
			eggs[i] = Box("Egg", new Vector3(i * 1.5f - 3f, 0.3f, 0f), new Vector3(0.5f, 0.6f, 0.5f)).AddComponent<Egg>();
			eggs[i].eggCrackAudio = eggCrackAudio;
		}

		for (int i = 0; i < tortoises.Length; i++) {
			// The tortoises stand at x -2, 0 and 2 on z 3, lifted by half their height of 1.
			GameObject body = Box("Tortoise", new Vector3(i * 2f - 2f, 0.5f, 3f), new Vector3(1.2f, 1f, 1.2f));
			CharacterMover mover = body.AddComponent<CharacterMover>();
			mover.rb = body.GetComponent<Rigidbody>();
			mover.nav = body.AddComponent<NavMeshAgent>();
			mover.playerControllable = i == 0;
			mover.followTarget = i > 0;
			// The first tortoise is the player's and has no target; the others follow it, which
			// works only because the first pass of the loop has already filled tortoises[0].
			mover.target = i > 0 ? tortoises[0].transform : null;
			tortoises[i] = body.AddComponent<Tortoise>();
			tortoises[i].mover = mover;
		}

		GameObject hare = Box("Hare", Vector3.zero, Vector3.one);
		// The prefab flag keeps the hare out of the scene, so its own scripts never run and it
		// only serves as the source handed to the generator.
		hare.prefab = true;
		hare.layer = Layers.BODY;
		harePrefab = hare.AddComponent<Hare>();
		harePrefab.rb = hare.AddComponent<Rigidbody>();
		harePrefab.myAudioSource = hare.AddComponent<AudioSource>();
		harePrefab.mr = hare.AddComponent<MeshRenderer>();
		harePrefab.rabbitSounds = Sounds(4);
		// Both gradients run from key time 0 to 1: the top from brown to tan, the bottom from
		// light grey to white.
		harePrefab.colorTopGradient.colorKeys = new[] { new GradientColorKey(new Color(0.5f, 0.35f, 0.2f), 0f), new GradientColorKey(new Color(0.9f, 0.8f, 0.6f), 1f) };
		harePrefab.colorBottomGradient.colorKeys = new[] { new GradientColorKey(new Color(0.8f, 0.8f, 0.8f), 0f), new GradientColorKey(new Color(1f, 1f, 1f), 1f) };
		GameObject generatorObject = new GameObject("Hare Generator");
		generatorObject.transform.position = new Vector3(0f, 1f, 25f);
		// Stays inactive until the controller's release-hares event, wired below, switches it on.
		generatorObject.SetActive(false);
		generator = generatorObject.AddComponent<HareGenerator>();
		generator.harePrefab = harePrefab;
		// A trigger box 60 wide, 10 high and 2 deep at z -15, past the tortoises at z 3 on the far
		// side from the generator at z 25.
		GameObject endTrigger = Box("Hare End Trigger", new Vector3(0f, 1f, -15f), new Vector3(60f, 10f, 2f));
		endTrigger.GetComponent<Collider>().isTrigger = true;
		endTrigger.AddComponent<HareEndTrigger>();

		GameObject canvas = new GameObject("Canvas");
		controller = canvas.AddComponent<LevelController>();
		controller.hareGen = generator;
		controller.eggsLabel = Label("Eggs");
		controller.eggsDescriberLabel = Label("Eggs Describer");
		controller.hareTimeLabel = Label("Hare Time");
		controller.timeRateLabel = Label("Time Rate");
		controller.timeRateLabel.text = "NORMAL SPEED";
		controller.victoryLine = Label("Victory Line");
		controller.genAudioSource = canvas.AddComponent<AudioSource>();
		controller.releaseHaresEvent.AddListener(() => generatorObject.SetActive(true));
		// The generator's end goes to the controller, whose hares-done and game-over events each
		// set ended for the host.
		generator.endEvent.AddListener(controller.HaresDone);
		controller.haresDoneEvent.AddListener(() => ended = true);
		controller.gameOverEvent.AddListener(() => ended = true);
		DelayedEvent startTimer = canvas.AddComponent<DelayedEvent>();
		startTimer.delay = 0f;
		startTimer.events.AddListener(controller.StartTimer);

		GameObject musicObject = new GameObject("Music");
		music = musicObject.AddComponent<AudioSource>();
		music.Play();
		musicObject.AddComponent<MusicFollowsTimeRate>().audioSource = music;
		musicObject.AddComponent<EscapeToQuit>();
	}

	// The eggs left, then the other labels that show.
	public string Labels() {
		// The egg count and its describer always come first; each other label is added only while
		// its object is active and its text is not empty. With eggs "5", describer "EGGS" and only
		// the time rate showing, the result is "5 EGGS | NORMAL SPEED".
		TextMeshProUGUI[] others = { controller.hareTimeLabel, controller.timeRateLabel, controller.victoryLine };
		return string.Join(" | ", others.Where(l => l.gameObject.activeSelf && l.text != "").Select(l => l.text)
			.Prepend(controller.eggsLabel.text + " " + controller.eggsDescriberLabel.text));
	}

	/// <summary>
	/// Gives only a box collider of the given size at the position; callers add every other
	/// component.
	/// </summary>
	static GameObject Box(string name, Vector3 position, Vector3 size) {
		GameObject go = new GameObject(name);
		go.transform.position = position;
		go.AddComponent<Collider>().size = size;
		return go;
	}

	/// <summary>
	/// The label object is not parented to the canvas.
	/// </summary>
	static TextMeshProUGUI Label(string name) => new GameObject(name).AddComponent<TextMeshProUGUI>();

	/// <summary>
	/// Each of the count clips is named by its index, from "Clip 0" up, and lasts half a second.
	/// </summary>
	static AudioSet Sounds(int count) {
		AudioSet set = ScriptableObject.CreateInstance<AudioSet>();
		set.clips = Enumerable.Range(0, count).Select(i => new AudioClip { name = "Clip " + i, length = 0.5f }).ToArray();
		return set;
	}
}
