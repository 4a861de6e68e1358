/*
 * These tests drive the scenes that Game registers through the stub engine. They step at 60 frames
 * a second and check printed log lines, saved PlayerPrefs values and object state. The constructor
 * points PlayerPrefs at a temporary file and wipes it, resets the engine's static lists and seeds
 * Random with 1. As a result, every test starts from the same state and the same part sequence.
 * Parallel runs are turned off because Engine, Input and PlayerPrefs are static. Helpers look
 * objects up with GameObject.Find, which only sees active ones.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test runs the scenes as the example builds them.
public class GameTests
{
	public GameTests()
	{
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "game-tests-playerprefs.txt");
		PlayerPrefs.DeleteAll();
		Engine.Reset();
		UnityEngine.Random.InitState(1);
		Game.Register();
	}

	static void Wait(float seconds)
	{
		for (int i = (int)(seconds * 60); i > 0; i--) Engine.Step(1 / 60f);
	}

	static GameController Track => GameObject.Find("GameController").GetComponent<GameController>();
	static GameObject Horse => GameObject.Find("SpiritHorse");
	static float HpFill => GameObject.Find("Hp").GetComponent<Image>().fillAmount;
	static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;
	static void Click(string name) => EventSystem.PointerUp(GameObject.Find(name));
	/// <summary>
	/// Copies land on the ground at (x, 0, z). The default spot is the origin, where the horse's
	/// Body was built.
	/// </summary>
	static GameObject Place(GameObject prefab, float x = 0, float z = 0) => Object.Instantiate(prefab, new Vector3(x, 0, z), Quaternion.identity, null);

	/// <summary>
	/// The button is held for exactly one step, so GetButtonDown is true during that step only.
	/// </summary>
	static void Press(string button)
	{
		Input.SetButton(button, true);
		Engine.Step(1 / 60f);
		Input.SetButton(button, false);
	}

	static void Play()
	{
		Engine.Load("Gameplay");
		// Speed is zeroed before the first step, so the parts laid on that step stay where they
		// are.
		Track.stageSpeed = 0;
		Wait(0.1f);
	}

	[Fact]
	public void TitleHorseRunsFadeStartsAfterDelayAndScoresShow()
	{
		PlayerPrefs.SetInt("BestScore", 7);
		PlayerPrefs.SetInt("YasaiPoint", 3);
		Engine.Load("MainMenu");
		Wait(0.9f);
		Assert.Equal(13.5, GameObject.Find("TitleSpiritHorse").transform.position.z, 1);
		Assert.DoesNotContain("FadeImage: trigger Play", Engine.log);
		Assert.Equal("7", Text("BestScore"));
		Assert.Equal("3", Text("YasaiPoint"));
		PlayerPrefs.SetInt("YasaiPoint", 5);
		Wait(0.2f);
		Assert.Contains("FadeImage: trigger Play", Engine.log);
		Wait(1);
		Assert.Equal("5", Text("YasaiPoint"));
	}

	[Fact]
	public void ButtonSoundsAndLoadsSceneAfterDelayUnlessNotInteractable()
	{
		Engine.Load("MainMenu");
		Button start = GameObject.Find("Start").GetComponent<Button>();
		start.interactable = false;
		Click("Start");
		Wait(1.1f);
		Assert.DoesNotContain("Canvas: sound ButtonSound", Engine.log);
		start.interactable = true;
		Click("Start");
		Assert.Contains("Canvas: sound ButtonSound", Engine.log);
		Wait(0.9f);
		Assert.Null(GameObject.Find("GameController"));
		Wait(0.2f);
		Assert.NotNull(GameObject.Find("GameController"));
	}

	[Fact]
	public void ShopOpensAtStartClosesReopensAndStaysOneAcrossScenes()
	{
		Engine.Load("MainMenu");
		Wait(0.1f);
		GameObject panel = GameObject.Find("ShopPanel");
		Assert.NotNull(panel);
		Wait(2);
		Assert.False(panel.activeInHierarchy);
		Click("Shop");
		Assert.True(panel.activeInHierarchy);
		Engine.Load("Gameplay");
		Assert.False(panel.activeInHierarchy);
		Engine.Load("MainMenu");
		GameObject copy = GameObject.Find("Shop Canvas");
		Wait(0.1f);
		Assert.Single(Engine.objects, g => g.name == "ShopCanvas");
		Assert.Equal("Shop Canvas", copy.name);
		Assert.False(panel.activeInHierarchy);
	}

	[Fact]
	public void DeleteDataWipesSavedKeys()
	{
		PlayerPrefs.SetInt("HpLv", 2);
		Engine.Load("MainMenu");
		Click("DeleteData");
		Assert.Equal(0, PlayerPrefs.GetInt("HpLv"));
	}

	[Fact]
	public void TrackScrollsAtStageSpeedSpawnsPartsAndStopsAtZero()
	{
		Engine.Load("Gameplay");
		Wait(0.1f);
		Transform first = Engine.objects.First(g => g.name.EndsWith("Part") && g.activeInHierarchy).transform;
		float z = first.position.z;
		Wait(1);
		// Ten units in one second: stageSpeed 10 times 60 steps of 1/60 s.
		Assert.Equal(z - 10, first.position.z, 1);
		Assert.Contains(Engine.objects, g => g.tag == "Obstacle" && g.activeInHierarchy);
		Assert.Contains(Engine.objects, g => g.tag == "Item" && g.activeInHierarchy);
		Track.stageSpeed = 0;
		Wait(1);
		Assert.Equal(z - 10, first.position.z, 1);
		Track.stageSpeed = 40;
		Wait(2);
		// At speed 40 the part moves 80 more in two seconds, from about z 9 to about -71. That is
		// past the -20 limit where GameController destroys it, so the Object bool turns false.
		Assert.False(first);
		// Parts are laid while front is under 100, so after the faster run the new ones sit past
		// 80.
		Assert.Contains(Engine.objects, g => g.name.EndsWith("Part") && g.transform.position.z > 80);
	}

	[Fact]
	public void GameOverSavesANewBestAndAddsPointsButKeepsAHigherBest()
	{
		PlayerPrefs.SetInt("BestScore", 5);
		PlayerPrefs.SetInt("YasaiPoint", 100);
		Engine.Load("Gameplay");
		Track.YasaiPoint = 3;
		Track.GameOver();
		Assert.Equal(5, PlayerPrefs.GetInt("BestScore"));
		// 3 is under the saved best of 5, so the best stays, and the points add to the saved 100.
		Assert.Equal(103, PlayerPrefs.GetInt("YasaiPoint"));
		Track.YasaiPoint = 8;
		Track.GameOver();
		// 8 beats 5 and becomes the best; the saved points grow again, to 111.
		Assert.Equal(8, PlayerPrefs.GetInt("BestScore"));
	}

	[Fact]
	public void HorseSteersToTheLaneOfTheAxis()
	{
		Play();
		Input.SetAxis("Horizontal", -1);
		Wait(1);
		Assert.Equal(-1, Horse.transform.position.x, 2);
	}

	[Fact]
	public void JumpAndSlideByButtonsOrSwipeButNotOverUI()
	{
		Play();
		Press("Jump");
		Assert.Contains("SpiritHorse: trigger Jump", Engine.log);
		Input.mousePosition = Vector3.zero;
		Input.SetButton("Fire1", true);
		Engine.Step(1 / 60f);
		Assert.Contains("SpiritHorse: trigger Sliding", Engine.log);
		Engine.log.Clear();
		Input.mousePosition = Vector3.up * 100;
		Wait(0.1f);
		Input.SetButton("Fire1", false);
		Assert.Equal(new[] { "SpiritHorse: trigger Jump" }, Engine.log.Where(l => l.Contains("trigger")));
		// With the pointer over a UI object the horse ignores Jump. Single counts the Jump line
		// logged earlier, the only trigger line since the log was cleared.
		EventSystem.pointerOver = GameObject.Find("Hp");
		Press("Jump");
		Assert.Single(Engine.log, l => l.Contains("trigger"));
	}

	[Fact]
	public void DashSpeedsTheTrackForASecondAndBreaksOnlyBreakableObstacles()
	{
		Play();
		Press("Fire2");
		Press("Fire2");
		Assert.Equal(15, Track.stageSpeed);
		Assert.True(GameObject.Find("Body").GetComponent<MeshRenderer>().material.color.g < 0.1f);
		Place(Game.rock);
		Wait(0.1f);
		Assert.Equal(10, Track.YasaiPoint);
		Assert.Equal(1, HpFill);
		Place(Game.wall);
		Wait(1);
		// 0.8 is one hit out of five; the HpLv 1 test below expects one out of six.
		Assert.Equal(0.8, HpFill, 3);
		Assert.Equal(0, Track.stageSpeed);
	}

	[Fact]
	public void PickUpsGiveTomatoPointsAMagnetThatPullsAndEndsAndAShieldForOneHit()
	{
		PlayerPrefs.SetInt("TomatoValueLv", 2);
		Play();
		Place(Game.tomato);
		Wait(0.1f);
		Assert.Equal(3, Track.YasaiPoint);
		Place(Game.magnet);
		// Seen from the origin, this tomato at (1, 0, 4) is too far to touch the Body, since 0.6
		// and 1.0 boxes need to be under 0.8 apart on each axis. It is still within the magnet's
		// reach of 6, at about 4.1, so only the pull brings it in.
		Place(Game.tomato, 1, 4);
		Wait(1);
		Assert.Equal(7, Track.YasaiPoint);
		Assert.NotNull(GameObject.Find("MagnetSkill"));
		Wait(10);
		// The magnet adds 10 s to the skill's time. When that runs out, the object deactivates
		// itself and Find no longer sees it.
		Assert.Null(GameObject.Find("MagnetSkill"));
		Place(Game.shield);
		Wait(0.1f);
		Place(Game.wall);
		Wait(0.1f);
		// The shield takes the first wall; the second costs a fifth of the bar.
		Assert.Equal(1, HpFill);
		Place(Game.wall);
		Wait(0.1f);
		Assert.Equal(0.8, HpFill, 3);
	}

	[Fact]
	public void HitLowersHpByOneOfMaxRaisesWarningShakesAndFlashes()
	{
		PlayerPrefs.SetInt("HpLv", 1);
		Play();
		Place(Game.wall);
		Engine.Step(1 / 60f);
		Assert.Equal(5 / 6.0, HpFill, 3);
		Assert.True(GameObject.Find("Flash").GetComponent<Image>().color.a > 0);
		Assert.NotEqual(0, Camera.main.transform.localPosition.y);
		Wait(0.3f);
		Assert.True(GameObject.Find("HpWarning").GetComponent<RectTransform>().sizeDelta.y > 0);
		Assert.Equal(0, GameObject.Find("Flash").GetComponent<Image>().color.a);
		Assert.Equal(0, Camera.main.transform.localPosition.y);
	}

	[Fact]
	public void LastHitEndsTheGameSavesAndShowsTheResult()
	{
		Engine.Load("Gameplay");
		Track.YasaiPoint = 4;
		// Without Play the track keeps moving, yet each wall placed on the horse hits at once, and
		// five hits empty the default bar.
		for (int i = 0; i < 5; i++)
		{
			Place(Game.wall);
			Wait(0.1f);
		}
		Assert.Equal(0, Track.stageSpeed);
		// Saved points start at 0 after the wipe, so they equal the run's 4. The result panel's
		// BestScore text shows the new best.
		Assert.Equal(4, PlayerPrefs.GetInt("YasaiPoint"));
		Assert.Equal("4", Text("BestScore"));
		Assert.False(Horse.GetComponent<SpiritHorseController>().enabled);
		Assert.Null(Horse.transform.FindChild("Body"));
	}
}
