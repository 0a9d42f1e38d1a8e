/*
 * Opens numbered levels through Play and checks each against the level script's behaviour through
 * its labels, scene index, eggs, hares, tortoises and camera, using only simulated frames and held
 * keys. Play.Open resets input, loads the level and runs two frames. Play.Press holds keys for one
 * frame and releases them on the next. Play.Seconds turns game time into a frame count at the
 * current time scale. A scene load asked for during a frame takes effect at that frame's end, so
 * Scene can be read right after Press. Static state such as LevelController.genReleased,
 * Egg.allEggs and Time.timeScale carries across tests, which is why Play turns off parallel runs.
 */
using System.Collections.Generic;
using System.Linq;
using Cinemachine;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Play;

public class LevelTests {
	/// <summary>
	/// Reads the index the engine last built, so it changes only after a requested load has been
	/// applied at the end of a frame.
	/// </summary>
	static int Scene => SceneManager.GetActiveScene().buildIndex;
	/// <summary>
	/// Joins the count and its describer with a space, giving strings such as "5 Eggs Left" or "1
	/// Egg Left".
	/// </summary>
	static string Eggs(Level level) => level.controller.eggsLabel.text + " " + level.controller.eggsDescriberLabel.text;

	[Fact]
	public void CountdownRunsAndSlashReleasesTheHares() {
		Level level = Open();
		LevelController c = level.controller;
		Assert.Equal("HARES ARRIVE IN 5:00", c.hareTimeLabel.text);
		Seconds(1f);
		Assert.Equal("HARES ARRIVE IN 4:59", c.hareTimeLabel.text);
		Assert.False(level.generator.gameObject.activeSelf);
		Press("Slash");
		Assert.False(c.hareTimeLabel.gameObject.activeSelf);
		Assert.True(level.generator.gameObject.activeSelf);
		Assert.True(LevelController.genReleased);
		Assert.True(c.genAudioSource.isPlaying);
		Assert.All(level.tortoises, t => Assert.True(t.mover.rb.isKinematic));
	}

	[Fact]
	public void EggLabelsFollowTheCountAndNoEggLeftIsADefeat() {
		Level level = Open(3);
		LevelController c = level.controller;
		Assert.Equal("5 Eggs Left", Eggs(level));
		c.eggsLabel.text = "kept";
		Frames(1);
		Assert.Equal("kept", c.eggsLabel.text);
		foreach (Egg egg in level.eggs.Skip(1)) {
			Object.Destroy(egg.gameObject);
		}
		Frames(2);
		Assert.Equal("1 Egg Left", Eggs(level));
		Press("Slash");
		Object.Destroy(level.eggs[0].gameObject);
		Frames(2);
		Assert.Equal("0 Eggs Left", Eggs(level));
		Assert.Equal(Color.red, c.eggsLabel.color);
		Assert.False(level.generator.gameObject.activeSelf);
		Assert.True(level.ended);
		Press("R");
		Assert.Equal(0, Scene);
		Assert.NotSame(level, Level.current);
	}

	[Fact]
	public void HaresDoneIsAVictory() {
		Level level = Open(3);
		level.controller.nextSceneIndex = 4;
		Press("Alpha3");
		Press("Slash");
		Object.Destroy(level.eggs[0].gameObject);
		Frames(1);
		Press("Slash");
		Assert.Equal("You saved 4/5 eggs!", level.controller.victoryLine.text);
		Assert.True(level.ended);
		Assert.Equal(1f, Time.timeScale);
		Press("Jump");
		Assert.Equal(4, Scene);
	}

	[Fact]
	public void AfterADefeatJumpRetriesAndAfterAVictoryRReplays() {
		Level level = Open(3);
		foreach (Egg egg in level.eggs) {
			Object.Destroy(egg.gameObject);
		}
		Frames(2);
		Press("Jump");
		Assert.Equal(3, Scene);
		Assert.NotSame(level, Level.current);
		level = Open(3);
		Press("Slash");
		Press("Slash");
		Press("R");
		Assert.Equal(3, Scene);
		Assert.NotSame(level, Level.current);
	}

	[Fact]
	public void SpeedKeysSetTheTimeScaleAndTheMusicFollows() {
		Level level = Open();
		Press("Alpha2");
		Assert.Equal(2f, Time.timeScale);
		Assert.Equal("2x SPEED", level.controller.timeRateLabel.text);
		Assert.InRange(level.music.pitch, 1.01f, 1.5f);
		Frames(100);
		Assert.Equal(2f, level.music.pitch, 0.01f);
		Press("Alpha1");
		Assert.Equal("NORMAL SPEED", level.controller.timeRateLabel.text);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void RReloadsTheSceneAndLoadSceneLoadsByIndex() {
		Level level = Open(2);
		bool loading = false;
		level.controller.loadSceneEvent.AddListener(() => loading = true);
		Press("R");
		Assert.True(loading);
		Assert.Equal(2, Scene);
		Assert.NotSame(level, Level.current);
		new GameObject().AddComponent<LoadScene>().LoadAsync(1);
		Frames(1);
		Assert.Equal(1, Scene);
	}

	[Fact]
	public void TheGeneratorLaunchesItsWaveThenEnds() {
		Level level = Open();
		HareGenerator generator = level.generator;
		(generator.count, generator.overTime, generator.extraBufferTime, generator.hairDir) = (8, 1f, 1f, new Vector3(1f, 0f, 0f));
		Press("Slash");
		for (int i = 0; i < 50; i++) {
			int launched = generator.hares.Count;
			Frames(1);
			foreach (Hare hare in generator.hares.Skip(launched)) {
				Vector3 offset = hare.transform.position - generator.transform.position;
				offset.y = 0f;
				Assert.True(offset.magnitude <= generator.radius);
			}
		}
		Assert.Equal(8, generator.hares.Count);
		foreach (Hare hare in generator.hares) {
			float scale = hare.transform.localScale.x;
			Assert.InRange(scale, 0.5f, 2f);
			Assert.Equal(scale, hare.rb.mass, 0.001f);
			Assert.Equal(level.harePrefab.speedRange.y * scale, hare.speedRange.y, 0.001f);
			Assert.Equal(level.harePrefab.jumpSpeedRange.y * scale, hare.jumpSpeedRange.y, 0.001f);
			Assert.Equal(generator.hairDir, hare.runDirection);
		}
		Assert.False(level.ended);
		Seconds(1f);
		Assert.True(level.ended);
		Assert.StartsWith("You saved", level.controller.victoryLine.text);
	}

	[Fact]
	public void ADeactivatedGeneratorStops() {
		Level level = Open();
		(level.generator.count, level.generator.overTime, level.generator.extraBufferTime) = (8, 1f, 1f);
		Press("Slash");
		level.generator.gameObject.SetActive(false);
		int launched = level.generator.hares.Count;
		Seconds(3f);
		Assert.Equal(launched, level.generator.hares.Count);
		Assert.False(level.ended);
	}

	[Fact]
	public void HaresRunColouredSwayHopAndLaugh() {
		Level level = Open();
		(level.generator.count, level.generator.overTime) = (10, 2f);
		Press("Slash");
		Seconds(2.1f);
		Hare[] hares = level.generator.hares.Where(h => h && h.transform.position.z > 5f).ToArray();
		Assert.NotEmpty(hares);
		foreach (Hare hare in hares) {
			Assert.InRange(hare.speed, hare.speedRange.x, hare.speedRange.y);
			Vector3 run = hare.rb.velocity;
			run.y = 0f;
			Assert.Equal(hare.speed, run.magnitude, 0.01f);
			Assert.True(-run.z >= run.magnitude * 0.49f, "sways at most 60 degrees");
			MaterialPropertyBlock block = new MaterialPropertyBlock();
			hare.mr.GetPropertyBlock(block);
			Assert.InRange(block.GetColor("_Color0Top").r, 0.5f, 0.9f);
			Assert.InRange(block.GetColor("_Color0Bottom").r, 0.8f, 1f);
		}
		bool hopped = false;
		for (int i = 0; i < 200; i++) {
			Frames(1);
			hopped |= level.generator.hares.Any(h => h && h.transform.position.y - h.transform.localScale.y * 0.5f > 1f);
		}
		Assert.True(hopped);
		Assert.Contains(level.generator.hares, h => h.myAudioSource.isPlaying && level.harePrefab.rabbitSounds.clips.Contains(h.myAudioSource.clip));
	}

	[Fact]
	public void AHareCracksTheEggItHits() {
		Level level = Open();
		Egg egg = level.eggs[2];
		Vector3 at = egg.transform.position;
		Object.Instantiate(level.harePrefab, at + new Vector3(0f, 0.2f, 0.6f), Quaternion.identity);
		Frames(1);
		Assert.True(egg == null);
		Assert.Equal(4, Egg.allEggs.Count);
		Transform particles = Cached.FindTransform("EggCrackParticleSystem");
		Near(at, particles.position);
		Assert.Equal(100, particles.GetComponent<ParticleSystem>().particleCount);
		AudioSource crack = Object.FindObjectsOfType<AudioSource>().Single(a => a.gameObject.name == "ProcAudioSource");
		Near(at, crack.transform.position);
		Assert.True(crack.isPlaying);
		Assert.Contains(crack.clip, level.eggs[0].eggCrackAudio.clips);
		Assert.Equal(1f, crack.volume);
		Assert.InRange(crack.pitch, 0.8f, 1.2f);
		Seconds(crack.clip.length / crack.pitch);
		Assert.True(crack == null);
	}

	[Fact]
	public void OtherLayersAndBodilessCollidersLeaveAnEgg() {
		Level level = Open();
		Egg egg = level.eggs[0];
		level.tortoises[0].transform.position = egg.transform.position + new Vector3(0f, 0.2f, 0.7f);
		Frames(2);
		egg.gameObject.AddComponent<Rigidbody>().isKinematic = true;
		GameObject bodiless = new GameObject { layer = Layers.BODY };
		bodiless.AddComponent<Collider>();
		bodiless.transform.position = egg.transform.position;
		Frames(2);
		Assert.False(egg.cracked);
		Assert.Equal(5, Egg.allEggs.Count);
	}

	[Fact]
	public void TheEndTriggerRemovesBodies() {
		Open();
		Transform end = Object.FindObjectsOfType<HareEndTrigger>().Single().transform;
		Hare hare = Object.Instantiate(Level.current.harePrefab, end.position, Quaternion.identity);
		Frames(1);
		Assert.True(hare == null);
	}

	[Fact]
	public void ThePlayerMovesByTheAxesAndFollowersWalkToIt() {
		Level level = Open();
		CharacterMover player = level.tortoises[0].mover, follower = level.tortoises[1].mover;
		Vector3 start = player.transform.position;
		Input.held = new HashSet<string> { "RightArrow" };
		Frames(3);
		Vector3 smoothVelocity = (Vector3)typeof(CharacterMover).GetField("smoothVelocity", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(player);
		Assert.InRange(smoothVelocity.magnitude, 0.05f, 1f);
		Frames(60);
		Assert.True(player.transform.position.x > start.x + 1f);
		Assert.True(player.transform.forward.x > 0.9f);
		Assert.False(player.nav.enabled);
		Input.held.Clear();
		player.transform.position = new Vector3(-12f, 0.5f, 3f);
		follower.nav.enabled = false;
		Seconds(10f);
		Assert.True(follower.nav.enabled);
		Near(player.transform.position, follower.nav.destination);
		float distance = (player.transform.position - follower.transform.position).magnitude;
		Assert.InRange(distance, 0.5f, 2.5f);
		Assert.Equal(0f, follower.rb.velocity.x, 0.01f);
	}

	[Fact]
	public void WalkingTortoisesAndTheStackedOnesAreListedOnceAndFortified() {
		Level level = Open();
		List<Tortoise> listed = new List<Tortoise> { null };
		GameObject rider = new GameObject("Rider");
		rider.AddComponent<Rigidbody>().isKinematic = true;
		rider.AddComponent<Tortoise>().mover = rider.AddComponent<CharacterMover>();
		rider.transform.parent = level.tortoises[0].transform;
		level.tortoises[2].transform.parent = level.tortoises[0].transform;
		Tortoise.GetAllWalkingAndTheirStackedTortoises(listed);
		Assert.Equal(level.tortoises.Append(rider.GetComponent<Tortoise>()).ToHashSet(), listed.ToHashSet());
		Assert.Equal(4, listed.Count);
		Tortoise.FortifyAllWalkingTortoises();
		Frames(1);
		Assert.All(level.tortoises, t => Assert.False(t.walking || t.mover.nav.enabled || !t.mover.rb.isKinematic));
		Tortoise.GetAllWalkingAndTheirStackedTortoises(listed);
		Assert.Empty(listed);
	}

	[Fact]
	public void TheGroupCamFollowsWalkersThenTheFreeTarget() {
		Level level = Open();
		WalkingGroupCam groupCam = level.groupCam;
		CinemachineTransposer transposer = groupCam.vCam.GetCinemachineComponent<CinemachineTransposer>();
		CinemachineGroupComposer composer = groupCam.vCam.GetCinemachineComponent<CinemachineGroupComposer>();
		Assert.Equal(level.tortoises.Select(t => t.transform), groupCam.targetGroup.m_Targets.Select(m => m.target));
		Input.mousePosition = new Vector3(960f, 540f, 0f);
		Input.held = new HashSet<string> { "Fire3" };
		Frames(1);
		Input.mousePosition = new Vector3(1440f, 540f, 0f);
		Frames(1);
		Assert.Equal(90f, groupCam.yaw, 0.01f);
		Assert.Equal(0f, transposer.m_XDamping + composer.m_HorizontalDamping);
		Near(new Vector3(-5f, 3f, 0f), transposer.m_FollowOffset);
		Press();
		Assert.Equal(2f, transposer.m_XDamping);
		Press("Slash");
		Vector3 centre = level.tortoises.Aggregate(Vector3.zero, (sum, t) => sum + t.transform.position) / 3f;
		Seconds(0.5f);
		Assert.Equal(new[] { groupCam.defaultCamTarget }, groupCam.targetGroup.m_Targets.Select(m => m.target));
		Near(centre, groupCam.defaultCamTarget.position);
		Near(new Vector3(-20f, 6f, 0f), transposer.m_FollowOffset);
		Input.held = new HashSet<string> { "UpArrow" };
		Frames(10);
		Near(centre + new Vector3(0f, 0f, 0.6f), groupCam.defaultCamTarget.position);
		level.tortoises[1].mover.followTarget = true;
		Seconds(0.3f);
		Assert.Equal(new[] { level.tortoises[1].transform }, groupCam.targetGroup.m_Targets.Select(m => m.target));
	}
}
