/*
 * Runs single prototype and bench scenes with no prefs through Session.Run, letting one frame pass
 * before each body. Each body then acts through host commands, such as tap, swipe, flick, wait and
 * frames, or by calling components directly, and asserts on objects, output and timing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

public class PrototypeTests
{
	static void Run(string scene, Action<HostSession, StringWriter> body)
	{
		Session.Run(scene, new string[0], (host, output) =>
		{
			// One frame runs first so the scene's objects are set up before the body looks them
			// up.
			host.Run("frames 1");
			body(host, output);
		});
	}

	static string At(GameObject go)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(go.transform.position);
		// Truncated to whole pixels as "x y" for use inside swipe commands.
		return (int)p.x + " " + (int)p.y;
	}

	[Fact]
	public void SkeeballDropOnNukeLogKnocksItOutAndResetReloads()
	{
		Run("AnimalSkeeball", (host, output) =>
		{
			GameObject squirrel = GameObject.Find("Squirrel");
			// Drags the squirrel onto the nuke log over 0.3 s.
			host.Run("swipe " + At(squirrel) + " " + At(GameObject.Find("NukeLog")) + " 0.3");
			Assert.Contains("Hit: Squirrel", output.ToString());
			// Compared to one decimal place.
			Assert.Equal(0f, squirrel.transform.position.x, 1);
			host.Run("wait 5");
			Assert.True(GameObject.Find("NukeLog") == null);
			Assert.True(squirrel.transform.position.y < -10);
			host.Run("tap 300 760");
			// Found again because the reload replaced the scene's objects.
			squirrel = GameObject.Find("Squirrel");
			Assert.Equal(-2f, squirrel.transform.position.x);
			// Splitting on a string gives one more piece than it has occurrences, so 2 means the
			// scene was loaded twice.
			Assert.Equal(2, output.ToString().Split("Loaded scene AnimalSkeeball").Length - 1);

			// Let go while still moving up and right, it is thrown that way.
			Vector3 p = Camera.main.WorldToScreenPoint(squirrel.transform.position);
			host.Run("flick " + (int)p.x + " " + (int)p.y + " " + (int)(p.x + 40) + " " + (int)(p.y + 80) + " 0.03");
			host.Run("wait 0.1");
			// Checks that the flick gave it speed forward along z, upward and to the right.
			Assert.True(squirrel.rigidbody.velocity.z > 10 && squirrel.rigidbody.velocity.y > 0 && squirrel.rigidbody.velocity.x > 0);
		});
	}

	[Fact]
	public void PrizeWheelAwardsPrizeNearestAxeThenPutsItBack()
	{
		Run("BonusScene", (host, output) =>
		{
			// After 5.5 s MainGameUI is gone; the first tap spins the wheel and 4.6 s later a
			// prize is expected at the highlight spot.
			host.Run("wait 5.5");
			Assert.False(GameObject.Find("MainGameUI") != null);
			host.Run("tap 500 400");
			host.Run("wait 4.6");
			Vector3 spot = GameObject.Find("HighlightPrizePosition").transform.position;
			// Array.Find yields null when no prize lies within 0.01 of the spot, which the next
			// assert rejects.
			GameObject prize = Array.Find(((BonusSceneManager)UnityEngine.Object.FindObjectOfType(typeof(BonusSceneManager))).prizes,
				p => (p.transform.position - spot).magnitude < 0.01f);
			Assert.NotNull(prize);
			Assert.Equal("Wheel", GameObject.Find("AxeMover").transform.parent.name);
			// The second tap returns the prize to its local origin and reparents the axe from the
			// wheel back to the manager.
			host.Run("tap 500 400");
			Assert.Equal(Vector3.zero, prize.transform.localPosition);
			Assert.Equal("BonusSceneManager", GameObject.Find("AxeMover").transform.parent.name);
		});
	}

	[Fact]
	public void StoreDemoButtonOpensTheStore()
	{
		Run("BonusScene", (host, output) =>
		{
			host.Run("tap 300 760");
			host.Run("wait 1");
			Assert.True(StoreManager.Instance.IsOpen);
			// Closed again: an open store stays subscribed to the inventory's static event past the scene.
			host.Run("key Escape");
			host.Run("wait 1");
			Assert.False(StoreManager.Instance.IsOpen);
		});
	}

	[Fact]
	public void ApparitionRevealEndsWithGoldSashOnPlacard()
	{
		Run("ApparitionTest", (host, output) =>
		{
			host.Run("tap 500 400");
			// Seven seconds cover the reveal; then the tags are gone and the beaver's sash shows
			// sprite 2.
			host.Run("wait 7");
			Assert.False(GameObject.Find("Tags") != null);
			Animal beaver = GameObject.Find("Beaver").GetComponent<Animal>();
			Assert.True(beaver.sashSprite.gameObject.activeSelf);
			Assert.Equal(2, beaver.sashSprite.spriteId);
			Assert.Equal(GameObject.Find("PlacardPosition").transform.position, GameObject.Find("AnimalContainer").transform.position);
		});
	}

	[Fact]
	public void BuckBubbleSpeaksTheFirstSortedBuckLineAndCloses()
	{
		Run("ApparitionTest", (host, output) =>
		{
			List<BuckLine> lines = new List<BuckLine> {
				new BuckLine { MinLevel = new WorldLevel(2, 1), Message = "Late line" },
				new BuckLine { MinLevel = new WorldLevel(1, 1), Message = "Priority line ", Priority = true },
				new BuckLine { MinLevel = new WorldLevel(3, 1), Message = "Highest line" } };
			// Sorting puts the priority line first, then higher MinLevel before lower: W3L1 ahead
			// of W2L1.
			lines.Sort();
			Assert.Equal(new[] { "Priority line ", "Highest line", "Late line" }, lines.ConvertAll(l => l.Message));
			BuckBubble bubble = BuckBubble.Singleton;
			bubble.Speak(lines[0].Message);
			host.Run("wait 0.5");
			// The trailing space of "Priority line " is gone once spoken.
			Assert.Equal("Priority line", bubble.textMesh.text);
			Assert.Equal(Vector3.one, bubble.transform.localScale);
			bubble.SetTarget(GameObject.Find("PlacardPosition"));
			Assert.Equal(new Vector3(2, 0, -2), bubble.transform.position);
			// After Close, the bubble's scale reaches zero within 0.5 s.
			bubble.Close();
			host.Run("wait 0.5");
			Assert.Equal(Vector3.zero, bubble.transform.localScale);
		});
	}

	[Fact]
	public void SpecialTokenTappedIsDestroyedAndTimerFollowsPercent()
	{
		Run("SpecialRunner", (host, output) =>
		{
			GameObject special = GameObject.Find("Special");
			// Projected through the 3DCamera, not Camera.main, since the token is tapped in that
			// camera's view.
			Vector3 p = GameObject.Find("3DCamera").GetComponent<Camera>().WorldToScreenPoint(special.transform.position);
			host.Run("tap " + (int)p.x + " " + (int)p.y);
			// Unity's == reports a destroyed object as null, so this passes once the tap destroyed
			// it.
			Assert.True(special == null);

			LumberTimer timer = (LumberTimer)UnityEngine.Object.FindObjectOfType(typeof(LumberTimer));
			// A quarter left puts the clock at x -1 after one frame.
			timer.percent = 0.25f;
			host.Run("frames 1");
			Assert.Equal(-1f, timer.clock.transform.position.x, 3);
			// With the hands stopped, the large hand's rotation must match across half a second.
			timer.clock.StopHands();
			host.Run("wait 1");
			Quaternion hand = timer.clock.clockHandLarge.transform.localRotation;
			host.Run("wait 0.5");
			Assert.Equal(hand, timer.clock.clockHandLarge.transform.localRotation);
		});
	}

	[Fact]
	public void ThankYouTapAfterDelayLoadsLogoSceneAndDialogSlidesJacksLineIn()
	{
		Run("ThankYouScreen", (host, output) =>
		{
			Dialog dialog = (Dialog)UnityEngine.Object.FindObjectOfType(typeof(Dialog));
			DialogData line = new DialogData { character = "Jack", lineContents = "THANKS FOR PLAYING!", canTap = true };
			Dialog done = null;
			dialog.ExtendedComplete += d => done = d;
			dialog.BeginSlide(line.character, line.lineContents);
			host.Run("tap 500 400");
			// A tap before the slide completes does not leave the scene.
			Assert.Equal("ThankYouScreen", Application.loadedLevelName);
			host.Run("wait 2");
			// ExtendedComplete passes the dialog itself once the slide finishes within 2 s.
			Assert.Same(dialog, done);
			Assert.Equal(line.lineContents, dialog.tm.text);
			Assert.Same(dialog.faceMaterials[0], dialog.face.sharedMaterial);
			Assert.Equal(1f, dialog.bar.localScale.x);
			Assert.Contains("Character:Jack, CanTap:True", line.ToString());
			// Another speaker: the portrait swaps while the bar is closed, before it grows back.
			dialog.BeginSlide("Buck", "WELCOME BACK!");
			host.Run("frames 8");
			// Eight frames in, the bar is partly scaled, yet the face and text already show the
			// new speaker.
			Assert.InRange(dialog.bar.localScale.x, 0.01f, 0.99f);
			Assert.Same(dialog.faceMaterials[1], dialog.face.sharedMaterial);
			Assert.Equal("WELCOME BACK!", dialog.tm.text);
			// With the line shown, a tap now loads LogoScene.
			host.Run("tap 500 400");
			Assert.Equal("LogoScene", Application.loadedLevelName);
		});
	}

	[Fact]
	public void BarrelExplosionMarksLogInReachAndBenchPartsRun()
	{
		Run("StraightShotTest", (host, output) =>
		{
			TossableItem log = GameObject.Find("Log").GetComponent<TossableItem>();
			Explosion explosion = (Explosion)UnityEngine.Object.FindObjectOfType(typeof(Explosion));
			// A blast with only the log in reach turns the WhiteOut on at once; 45 frames later it
			// is off, the log is complete and kinematic, and time runs at 0.0001.
			explosion.InitExplosion(new List<TossableItem> { log }, null);
			Assert.True(GameObject.Find("WhiteOut").renderer.enabled);
			host.Run("frames 45");
			Assert.False(GameObject.Find("WhiteOut").renderer.enabled);
			Assert.True(log.IsComplete && log.rigidbody.isKinematic);
			Assert.Equal(1, InteractionController.singleton.LogMarkedCount);
			Assert.Equal(0.0001f, Time.timeScale);
			Assert.True(explosion.shockwaveManual.transform.localScale.x > 2 * 2.3f);

			ExplodingLog exploding = GameObject.Find("ExplodingLog").GetComponent<ExplodingLog>();
			// Hit hides the log and starts its pre-explosion emitter; Explode then marks it
			// exploded.
			exploding.Hit();
			Assert.True(exploding.beenHit && !exploding.renderer.enabled);
			Assert.True(exploding.transform.Find("PreExplosion").GetComponent<ParticleEmitter>().emit);
			exploding.Explode();
			Assert.True(exploding.beenExploded);
		});
	}

	[Fact]
	public void AxeTipSpeedAndAngleFollowItsSwingAndShockwaveRestarts()
	{
		Run("StraightShotTest", (host, output) =>
		{
			Axe axe = GameObject.Find("Axe").GetComponent<Axe>();
			// Starts from rest, so the angle reads 0 before any movement.
			axe.SetInit();
			Assert.Equal(0f, axe.GetAxeMovementAngle2D());
			// Each of six passes moves the axe 0.5 right, lets a frame run and updates it by hand.
			for (int i = 0; i < 6; i++)
			{
				axe.transform.position += new Vector3(0.5f, 0, 0);
				host.Run("frames 1");
				axe.ManualUpdate();
			}
			Assert.True(axe.DoesPreviousPointsExist());
			Assert.Equal(axe.tip.position, axe.GetLastAxeTipPosition());
			Assert.Equal(0f, axe.GetAxeMovementAngle2D(), 1);
			// The expected speed works out to 2 x 66.5 / (4/60) = 1995: four 0.5 moves taken as
			// four 1/60 s frames, scaled by 66.5, within 5.
			Assert.Equal(4 * 0.5f * 66.5f / (4 / 60f), axe.GetCurrentSpeed(), 5f);

			GameObject ring = GameObject.Find("Shockwave");
			// The ring is hidden 1.2 s in and shown again one second later at under scale 3, so it
			// has started over.
			host.Run("wait 1.2");
			Assert.False(ring.renderer.enabled);
			host.Run("wait 1");
			Assert.True(ring.renderer.enabled && ring.transform.localScale.x < 3);
		});
	}
}
