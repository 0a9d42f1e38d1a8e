/*
 * Builds a minimal scene for each small script through Play.Scene, which sets the time scale to 1,
 * runs the build callback as scene 0 and steps one frame. Each test then checks that script's
 * effect. Static results such as Engine.quit are put back afterwards so later tests start clean.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Xunit;
using static Play;

public class SceneTests {
	[Fact]
	public void TheScrollerRigTurnsOnTabAndPansAtTheEdgeOnUnscaledTime() {
		ScrollerCamRig rig = null;
		Scene(() => {
			rig = new GameObject("Rig").AddComponent<ScrollerCamRig>();
			rig.cam = new GameObject("Camera").AddComponent<Camera>();
			rig.cam.transform.rotation = Quaternion.Euler(45f, 0f, 0f);
		});
		Input.mousePosition = new Vector3(0f, 540f, 0f);
		Time.timeScale = 3f;
		Vector3 start = rig.transform.position;
		Frames(10);
		Near(new Vector3(-0.4f, 0f, 0f), rig.transform.position - start);
		Input.mousePosition = new Vector3(960f, 540f, 0f);
		Press("Tab");
		Near(new Vector3(0.7071f, 0f, 0.7071f), rig.transform.forward);
	}

	[Fact]
	public void BoxScatterSpreadsCopiesAroundItAndClearsThem() {
		BoxScatter scatter = null;
		Scene(() => {
			scatter = new GameObject("Scatter").AddComponent<BoxScatter>();
			scatter.transform.position = new Vector3(10f, 0f, 0f);
			scatter.prefab = new GameObject("Rock") { prefab = true }.transform;
			(scatter.count, scatter.generateOnStart, scatter.generateAsChildren, scatter.minOverallScale, scatter.maxOverallScale) = (20, true, true, 1.5f, 2f);
		});
		Transform[] copies = scatter.children;
		Assert.Equal(20, copies.Length);
		Assert.All(copies, c => Assert.Same(scatter.transform, c.parent));
		Assert.All(copies, c => Assert.InRange(c.localScale.y, 1.5f, 2f));
		Assert.Contains(copies, c => c.position.x < 10f);
		Assert.Contains(copies, c => c.position.x > 10f);
		Assert.Contains(copies, c => c.position.z < 0f);
		Assert.Contains(copies, c => c.position.z > 0f);
		scatter.Clear();
		Frames(1);
		Assert.All(copies, c => Assert.True(c == null));
	}

	[Fact]
	public void UseMeshSetSwapsMeshesInTurnOrAtRandom() {
		MeshSet set = ScriptableObject.CreateInstance<MeshSet>();
		set.meshes = new[] { new Mesh(), new Mesh(), new Mesh() };
		UseMeshSet use = null;
		Scene(() => {
			GameObject go = new GameObject("Swapper");
			use = go.AddComponent<UseMeshSet>();
			(use.meshSet, use.meshFilter, use.meshCollider, use.replaceAtInterval) = (set, go.AddComponent<MeshFilter>(), go.AddComponent<MeshCollider>(), true);
		});
		Assert.Same(set.meshes[1], use.meshFilter.sharedMesh);
		for (int turn = 2; turn < 6; turn++) {
			Mesh last = use.meshFilter.sharedMesh;
			while (use.meshFilter.sharedMesh == last) {
				Frames(1);
			}
			Assert.Same(set.meshes[turn % 3], use.meshFilter.sharedMesh);
			Assert.Same(use.meshFilter.sharedMesh, use.meshCollider.sharedMesh);
		}
		set.ordered = false;
		bool outOfTurn = false;
		for (int i = 0; i < 500; i++) {
			int last = System.Array.IndexOf(set.meshes, use.meshFilter.sharedMesh);
			Frames(1);
			outOfTurn |= use.meshFilter.sharedMesh == set.meshes[(last + 2) % 3];
		}
		Assert.True(outOfTurn);
		set.meshes = new[] { use.meshFilter.sharedMesh };
		Assert.True(System.Threading.Tasks.Task.Run(() => Frames(15)).Wait(10000));
		Assert.Same(set.meshes[0], use.meshFilter.sharedMesh);
	}

	[Fact]
	public void ButtonAndDelayedEventsFireOncePerPressAndPerEnable() {
		int pressed = 0, delayed = 0;
		DelayedEvent delayedEvent = null;
		Scene(() => {
			ButtonEvent button = new GameObject("Button").AddComponent<ButtonEvent>();
			button.buttonName = "Jump";
			button.pressACtion.AddListener(() => pressed++);
			delayedEvent = new GameObject("Delayed").AddComponent<DelayedEvent>();
			delayedEvent.delay = 0.5f;
			delayedEvent.events.AddListener(() => delayed++);
		});
		Input.held.Add("Jump");
		Frames(3);
		Assert.Equal(1, pressed);
		Press();
		Press("Jump");
		Assert.Equal(2, pressed);
		delayedEvent.enabled = false;
		delayedEvent.enabled = true;
		Seconds(0.4f);
		Assert.Equal(0, delayed);
		Seconds(0.2f);
		Assert.Equal(1, delayed);
		Seconds(1f);
		Assert.Equal(1, delayed);
	}

	[Fact]
	public void SmallMoversTurnMoveLookDetachAndQuit() {
		Transform rotator = null, mover = null, looker = null, camera = null, container = null, child = null;
		Scene(() => {
			rotator = new GameObject("Rotator").transform;
			rotator.rotation = Quaternion.Euler(90f, 0f, 0f);
			rotator.gameObject.AddComponent<ConstantRotator>().angularVelocity = new Vector3(0f, 90f, 0f);
			mover = new GameObject("Mover").transform;
			mover.rotation = Quaternion.Euler(0f, 90f, 0f);
			mover.gameObject.AddComponent<ConstantTranslation>().velocity = new Vector3(0f, 0f, 2f);
			camera = new GameObject("Camera").AddComponent<Camera>().transform;
			camera.position = new Vector3(0f, 0f, 10f);
			looker = new GameObject("Looker").AddComponent<LookAtCamera>().transform;
			container = new GameObject("Container").AddComponent<RemoveAllFromContainer>().transform;
			container.position = new Vector3(5f, 0f, 0f);
			child = new GameObject("Child").transform;
			child.parent = container;
			child.position = new Vector3(6f, 0f, 0f);
			new GameObject("Quit").AddComponent<EscapeToQuit>();
		});
		Frames(49);
		Near(new Vector3(1f, 0f, 0f), rotator.forward);
		Near(new Vector3(2f, 0f, 0f), mover.position, 0.05f);
		camera.position = new Vector3(10f, 0f, 0f);
		Frames(1);
		Near(new Vector3(1f, 0f, 0f), looker.forward);
		Assert.True(container == null);
		Assert.Null(child.parent);
		Near(new Vector3(6f, 0f, 0f), child.position);
		Press("Escape");
		Assert.True(Engine.quit);
		Engine.quit = false;
	}

	[Fact]
	public void CachedKeepsTheNewestObjectByName() {
		GameObject older = null, newer = null;
		Scene(() => {
			older = new GameObject("Thing");
			older.AddComponent<Cached>();
			newer = new GameObject("Thing");
			newer.AddComponent<Cached>();
		});
		Assert.Same(newer, Cached.Find("Thing"));
		older.SetActive(false);
		Assert.Same(newer.transform, Cached.FindTransform("Thing"));
		newer.SetActive(false);
		Assert.Null(Cached.Find("Thing"));
		Assert.Null(Cached.FindTransform("Thing"));
	}

	[Fact]
	public void DataHelpersDrawAndConvert() {
		AudioSet sounds = ScriptableObject.CreateInstance<AudioSet>();
		sounds.clips = new[] { new AudioClip(), new AudioClip() };
		Assert.Equal(2, Enumerable.Range(0, 50).Select(i => sounds.randomClip).Distinct().Count());

		Quotes quotes = ScriptableObject.CreateInstance<Quotes>();
		Assert.Null(quotes.RandomQuote());
		quotes.textDump = "first\n\nsecond";
		quotes.GrabFromString();
		Assert.Equal(new[] { "first", "second" }, quotes.quotes);
		Assert.Equal(2, Enumerable.Range(0, 50).Select(i => quotes.RandomQuote()).Distinct().Count());
		quotes.DumpToString();
		Assert.Equal("first\nsecond", quotes.textDump);

		string[] correct = Words.words.Where((w, i) => i % 2 == 0).ToArray(), misspelled = Words.words.Where((w, i) => i % 2 == 1).ToArray();
		for (int i = 0; i < 50; i++) {
			Assert.Contains(Words.GetRandomWord(), correct);
			Assert.Contains(Words.GetMisspelledWord(), misspelled);
		}

		Assert.True(Layers.CheckLayerMask(Layers.GROUND, new LayerMask { value = 1 << 9 }));
		Assert.False(Layers.CheckLayerMask(Layers.BODY, new LayerMask { value = 1 << 9 }));
		Assert.InRange(new Vector2(2f, 3f).Random(), 2f, 3f);
		Near(new Vector3(0.6f, 0f, 0.8f), new Vector3(3f, 5f, 4f).FlattenYAndNormalize());
		Near(Vector3.zero, new Vector3(0f, 2f, 0f).FlattenYAndNormalize());
	}
}
