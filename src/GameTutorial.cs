/*
 * Runs the scripted tutorial over the puzzle's first ten levels as a per-frame step machine on top
 * of the shared Logic state. Each Generate*Level call lays out which tiles, corner indicators and
 * links are shown, then sets the starting step. Update then polls Logic's refresh counter to
 * redraw tiles and indicators, fades the corner colours, and advances the scripted intro steps of
 * levels one and two on a timer that restarts at every step change. Awake must run first, because
 * it records the tile positions and scales that OnEnable, RestorePositionAndScale and Completed
 * restore.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;


public class GameTutorial : MonoBehaviour
{
	/// <summary>
	/// Declaration order matters: Update tests intro steps with range comparisons such as &gt;=
	/// FirstLevel0 &amp;&amp; &lt; FirstLevelPlay, so new intro steps must stay between a level's 0
	/// step and its Play step.
	/// </summary>
	public enum Step
	{
		FirstLevel0,
		FirstLevel1,
		FirstLevel2,
		FirstLevel3,
		FirstLevel4,
		FirstLevel4a,
		FirstLevel4b,
		FirstLevel4c,
		FirstLevel4d,
		FirstLevel4e,
		FirstLevel4f,
		FirstLevel5,
		FirstLevel5a,
		FirstLevel5b,
		FirstLevel5c,
		FirstLevel5d,
		FirstLevel5e,
		FirstLevel5f,
		FirstLevel5g,
		FirstLevelPlay,
		FirstLevelFinished,
		SecondLevel0,
		SecondLevel1,
		SecondLevel2,
		SecondLevel3,
		SecondLevel4,
		SecondLevel4a,
		SecondLevel4b,
		SecondLevel4c,
		SecondLevel4d,
		SecondLevel4e,
		SecondLevel4f,
		SecondLevel5,
		SecondLevel5a,
		SecondLevel5b,
		SecondLevel5c,
		SecondLevel5d,
		SecondLevel5e,
		SecondLevel5f,
		SecondLevel5g,
		SecondLevelPlay,
		SecondLevelFinished,
		ThirdLevelPlay,
		ThirdLevelFinished,
		FourthLevelPlay,
		FourthLevelFinished,
		FifthLevelPlay,
		FifthLevelFinished,
		SixthLevelPlay,
		SixthLevelFinished,
		SeventhLevelPlay,
		SeventhLevelFinished,
		EightthLevelPlay,
		EightthLevelFinished,
		NinthLevelPlay,
		NinthLevelFinished,
		TenthLevelPlay,
		TenthLevelFinished,
	};

	/// <summary>
	/// Cached instance returned by Instance(), looked up lazily from the scene.
	/// </summary>
	private static GameTutorial singleton = null;

	public Text Title;

	/// <summary>
	/// SpriteObjects, SpriteObjectsBackground, TextObjects and TextShadowObjects are parallel by
	/// index. Loops run to SpriteObjects.Length, so the other three must be at least as long.
	/// </summary>
	public SpriteRenderer[] SpriteObjects;
	public SpriteRenderer[] SpriteObjectsBackground;
	public TextMesh[] TextObjects;
	public TextMesh[] TextShadowObjects;

	/// <summary>
	/// Four link renderers, toggled per level. The Generate methods index entries 0 to 3 directly.
	/// </summary>
	public GameObject[] Links;

	/// <summary>
	/// Corner indicators. OnEnable and the Generate methods address entries 0 to 3, so at least
	/// four are needed, and colorsCorners is sized to match.
	/// </summary>
	public Text[] Indicators;
	public Text Info;
	public Text Menu;

	public HintTutorial HintTutorialScript;

	public TextMesh HelpText;
	public TextMesh Level0Helper;

	/// <summary>
	/// Last value of Logic's refresh counter that was drawn. Update redraws only when the counter
	/// moves away from it.
	/// </summary>
	int lastRefresh;
	/// <summary>
	/// Step timer, advanced at 1.5 units per second and reset to zero whenever currentStep changes,
	/// so every threshold is measured from the start of its own step.
	/// </summary>
	float time;

	/// <summary>
	/// Per-corner colour handed out by GetColorCorner: faded link colours during play, and a
	/// growing white during the completion animation.
	/// </summary>
	Color[] colorsCorners;

	Vector3[] originalPosObjects;
	Vector3[] originalScaleObjects;

	Step currentStep;

	Vector3 hintScale;

	/// <summary>
	/// Step that last played a rapid-typing sound, so PlayRapidTyping plays at most once per step.
	/// </summary>
	Step lastStepForSounds;

	public new static GameTutorial Instance()
	{
		// The Unity object bool test also treats a destroyed instance as missing, so a stale
		// reference triggers a fresh scene search.
		if (!singleton)
		{
			singleton = FindObjectOfType(typeof(GameTutorial)) as GameTutorial;
		}
		return singleton;
	}

	public Vector3[] GetOriginalPosObjects()
	{
		return originalPosObjects;
	}

	public Vector3[] GetOriginalScaleObjects()
	{
		return originalScaleObjects;
	}

	void Awake()
	{
		// Records the authored layout before any step moves or scales the tiles. Every later
		// restore lerps back to these values.
		originalScaleObjects = new Vector3[SpriteObjects.Length];
		originalPosObjects = new Vector3[SpriteObjects.Length];

		for (int i = 0; i < SpriteObjects.Length; ++i)
		{
			originalScaleObjects[i] = SpriteObjects[i].transform.localScale;
			originalPosObjects[i] = SpriteObjects[i].transform.position;
		}

		colorsCorners = new Color[Indicators.Length];

		Menu.text = Localization.Instance().GetText(Localization.TextID.MenuIcon);

		hintScale = new Vector3(0.25f, 0.25f, 1.0f);

		HelpText.text = "";
		HelpText.color = Color.clear;
	}

	void OnEnable()
	{
		// Stores the counter value returned by the reset, so Update redraws only after Logic
		// reports a further change.
		lastRefresh = Logic.Instance().ResetLevel();

		// Indexes four entries directly, so this needs at least four indicators.
		colorsCorners[0] = colorsCorners[1] = colorsCorners[2] = colorsCorners[3] = Color.clear;

		for (int i = 0; i < SpriteObjects.Length; ++i)
		{
			SpriteObjects[i].transform.localScale = originalScaleObjects[i];
			// Tiles start fully transparent through their material colour.
			SpriteObjects[i].material.color = Color.clear;
		}

		// Seeded with a step that none of the intro steps equal, so the first rapid-typing call
		// after enabling is not suppressed.
		lastStepForSounds = Step.EightthLevelFinished;

		HideLevelHelpers();
	}

	private void RestorePositionAndScale(bool direct = false)
	{
		// With direct the Lerp factor is 1 and the tiles snap. Otherwise each frame closes
		// 8·deltaTime of the remaining gap. At 60 fps that is about 13%, an ease-out. Vector3.Lerp
		// clamps the factor, so a frame longer than 0.125 s also snaps.
		float speed = direct ? 1.0f : 8.0f * Time.deltaTime;

		for (int i = 0; i < SpriteObjects.Length; ++i)
		{
			SpriteObjects[i].transform.position = Vector3.Lerp(SpriteObjects[i].transform.position, originalPosObjects[i], speed);
			SpriteObjects[i].transform.localScale = Vector3.Lerp(SpriteObjects[i].transform.localScale, originalScaleObjects[i], speed);
		}
	}

	private void HideLevelHelpers()
	{
		// Gives the level-one helper its glyph but hides it with a clear colour and zero scale.
		// FirstLevelPlay brings it back in.
		Level0Helper.text = "\uF0EC";
		Level0Helper.color = Color.clear;
		Level0Helper.transform.localScale = Vector3.zero;
	}

	/// <summary>
	/// Input is allowed only in the Play and Finished steps. The timed intro steps of levels one
	/// and two block it while the script types its explanation.
	/// </summary>
	public bool CanInteract()
	{
		if (currentStep == Step.FirstLevelPlay ||
			currentStep == Step.FirstLevelFinished ||
			currentStep == Step.SecondLevelPlay ||
			currentStep == Step.SecondLevelFinished ||
			currentStep == Step.ThirdLevelPlay ||
			currentStep == Step.ThirdLevelFinished ||
			currentStep == Step.FourthLevelPlay ||
			currentStep == Step.FourthLevelFinished ||
			currentStep == Step.FifthLevelPlay ||
			currentStep == Step.FifthLevelFinished ||
			currentStep == Step.SixthLevelPlay ||
			currentStep == Step.SixthLevelFinished ||
			currentStep == Step.SeventhLevelPlay ||
			currentStep == Step.SeventhLevelFinished ||
			currentStep == Step.EightthLevelPlay ||
			currentStep == Step.EightthLevelFinished ||
			currentStep == Step.NinthLevelPlay ||
			currentStep == Step.NinthLevelFinished ||
			currentStep == Step.TenthLevelPlay ||
			currentStep == Step.TenthLevelFinished)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// No bounds check: index must be below the number of indicators.
	/// </summary>
	public Color GetColorCorner(int index)
	{
		return colorsCorners[index];
	}

	private void UpdateIndicators()
	{
		Step step = currentStep;
		// At the first step of levels one and two, only indicator 0 is blanked and coloured, so
		// the script can type into it.
		if (step == Step.FirstLevel0 || step == Step.SecondLevel0)
		{
			Indicators[0].text = "";
			Indicators[0].color = Main.Instance().IsNoColor() ? Color.white : Resources.Instance().IndicatorColors[1];
		}
		else
		{
			for (int i = 0; i < Indicators.Length; ++i)
			{
				// Difference between the current corner sum and the target from Logic.
				int delta = Logic.Instance().GetCorner(i) - Logic.Instance().GetOriginalCorner(i);

				if (delta != 0)
				{
					// Doubled braces are literal in string.Format. Target 6 with current 7 gives
					// "6 {+1}". Target 6 with current 4 gives "6 {-2}", because the minus sign
					// comes from the number itself.
					Indicators[i].text = delta > 0 ? string.Format("{0} {{+{1}}}", Logic.Instance().GetOriginalCorner(i), delta) : string.Format("{0} {{{1}}}", Logic.Instance().GetOriginalCorner(i), delta);
				}
				else
				{
					// A matched corner shows its target with a glyph in the braces instead of a
					// number.
					Indicators[i].text = string.Format("{0} {{\uF00C}}", Logic.Instance().GetOriginalCorner(i));
				}

				// Colour entry 1 marks a matched corner and entry 0 a mismatched one. No-colour
				// mode shows white either way.
				Indicators[i].color = Main.Instance().IsNoColor() ? Color.white : Resources.Instance().IndicatorColors[delta == 0 ? 1 : 0];
			}
		}
	}

	private void UpdateObjects()
	{
		// Each table value picks the tile sprite and is printed as its label. The table must cover
		// every tile, and its values must be valid indices into Sprites.
		int[] table = Logic.Instance().GetTable();
		bool noColor = Main.Instance().IsNoColor();
		for (int i = 0; i < SpriteObjects.Length; ++i)
		{
			SpriteObjects[i].sprite = noColor ? Resources.Instance().NoColor : Resources.Instance().Sprites[table[i]];
			TextObjects[i].text = table[i].ToString();
			TextShadowObjects[i].text = table[i].ToString();
		}
	}

	private void Completed()
	{
		float time = Logic.Instance().GetCompletedTime();

		// A non-positive completion time leaves tiles at their recorded scale, and corner colours
		// are left as they are.
		if (time <= 0.0f)
		{
			for (int i = 0; i < SpriteObjects.Length; ++i)
			{
				SpriteObjects[i].transform.localScale = originalScaleObjects[i];
			}
			return;
		}

		// Time is capped at 1 here, but Vector3.Lerp also clamps its factor. Tile 4 therefore
		// reaches full size at 0.25 and the others at 0.125. At time 0.1 the others are at 0.8 of
		// their scale and tile 4 at 0.4.
		float t = time > 1.0f ? 1.0f : time;

		for (int i = 0; i < SpriteObjects.Length; ++i)
		{
			if (i == 4)
			{
				SpriteObjects[i].transform.localScale = Vector3.Lerp(Vector3.zero, originalScaleObjects[i], t * 4.0f);
			}
			else
			{
				SpriteObjects[i].transform.localScale = Vector3.Lerp(Vector3.zero, originalScaleObjects[i], t * 8.0f);
			}
		}

		// Colour times float scales all four channels, alpha included. At time 0.5 each channel is
		// 0.0625 × 2.5 ≈ 0.156. Past about 0.795 the channels exceed 1.
		Color color = Color.white * time * time * time * time * 2.5f;
		colorsCorners[0] = color;
		colorsCorners[1] = color;
		colorsCorners[2] = color;
		colorsCorners[3] = color;
	}

	/// <summary>
	/// Each background tile shows only where its foreground tile is inactive, and copies its
	/// position and scale so the swap stays in place. It runs after every layout change and at the
	/// end of every frame.
	/// </summary>
	private void SynchronizeBackgroundObjects()
	{
		for (int i = 0; i < SpriteObjects.Length; ++i)
		{
			SpriteObjectsBackground[i].gameObject.SetActive(!SpriteObjects[i].gameObject.activeSelf);
			SpriteObjectsBackground[i].transform.localScale = SpriteObjects[i].transform.localScale;
			SpriteObjectsBackground[i].transform.position = SpriteObjects[i].transform.position;
		}
	}

	public void GenerateFirstLevel()
	{
		// The hint text is set but transparent. Update fades it in during the intro steps.
		HelpText.text = Localization.Instance().GetText(Localization.TextID.EyeOnIcon);
		HelpText.color = Color.clear;

		time = 0.0f;
		// Starts level one's timed intro. The sound marker is reset alongside the step.
		currentStep = lastStepForSounds = Step.FirstLevel0;
		HintTutorialScript.GenerateFirstLevel();
		Info.text = Localization.Instance().GetText(Localization.TextID.TutorialLevel0);

		// All tiles start hidden. The intro steps switch them on one by one.
		for (int i = 0; i < SpriteObjects.Length; ++i)
		{
			SpriteObjects[i].gameObject.SetActive(false);
		}

		Indicators[0].enabled = true;
		Indicators[1].enabled = false;
		Indicators[2].enabled = false;
		Indicators[3].enabled = false;

		Indicators[0].text = "";

		Links[0].GetComponent<MeshRenderer>().enabled = false;
		Links[1].GetComponent<MeshRenderer>().enabled = false;
		Links[2].GetComponent<MeshRenderer>().enabled = false;
		Links[3].GetComponent<MeshRenderer>().enabled = false;
		SynchronizeBackgroundObjects();
	}

	/// <summary>
	/// Same layout as level one, except the tiles first snap back to their recorded layout. That
	/// undoes the slide from level one's last intro step.
	/// </summary>
	public void GenerateSecondLevel()
	{
		HelpText.text = Localization.Instance().GetText(Localization.TextID.EyeOnIcon);
		HelpText.color = Color.clear;

		RestorePositionAndScale(true);

		time = 0.0f;
		currentStep = lastStepForSounds = Step.SecondLevel0;
		HintTutorialScript.GenerateSecondLevel();

		Info.text = Localization.Instance().GetText(Localization.TextID.TutorialLevel1);

		for (int i = 0; i < SpriteObjects.Length; ++i)
		{
			SpriteObjects[i].gameObject.SetActive(false);
		}

		Indicators[0].enabled = true;
		Indicators[1].enabled = false;
		Indicators[2].enabled = false;
		Indicators[3].enabled = false;

		Indicators[0].text = "";

		Links[0].GetComponent<MeshRenderer>().enabled = false;
		Links[1].GetComponent<MeshRenderer>().enabled = false;
		Links[2].GetComponent<MeshRenderer>().enabled = false;
		Links[3].GetComponent<MeshRenderer>().enabled = false;
		SynchronizeBackgroundObjects();
	}

	public void GenerateThirdLevel()
	{
		// Levels three and four skip the scripted intro. The help text starts as a header, and
		// ThirdLevelPlay fills in its second line each frame.
		HelpText.text = "∑ {∆}\n\n";

		RestorePositionAndScale(true);

		time = 0.0f;
		currentStep = lastStepForSounds = Step.ThirdLevelPlay;
		HintTutorialScript.GenerateThirdLevel();

		Info.text = Localization.Instance().GetText(Localization.TextID.TutorialLevel2);

		for (int i = 0; i < SpriteObjects.Length; ++i)
		{
			SpriteObjects[i].gameObject.SetActive(false);
		}

		// Only tiles 0, 1, 3 and 4 take part, along with link 0.
		SpriteObjects[0].gameObject.SetActive(true);
		SpriteObjects[1].gameObject.SetActive(true);
		SpriteObjects[3].gameObject.SetActive(true);
		SpriteObjects[4].gameObject.SetActive(true);

		Indicators[0].enabled = true;
		Indicators[1].enabled = false;
		Indicators[2].enabled = false;
		Indicators[3].enabled = false;

		Indicators[0].text = "";

		Links[0].GetComponent<MeshRenderer>().enabled = true;
		Links[1].GetComponent<MeshRenderer>().enabled = false;
		Links[2].GetComponent<MeshRenderer>().enabled = false;
		Links[3].GetComponent<MeshRenderer>().enabled = false;
		SynchronizeBackgroundObjects();
	}

	/// <summary>
	/// Six tiles, two indicators and two links. The step is set without resetting the sound marker,
	/// which only the intro steps use.
	/// </summary>
	public void GenerateFourthLevel()
	{
		HelpText.text = "∑ {∆}\n\n";

		RestorePositionAndScale(true);

		time = 0.0f;
		currentStep = Step.FourthLevelPlay;
		HintTutorialScript.GenerateFourthLevel();

		Info.text = Localization.Instance().GetText(Localization.TextID.TutorialLevel3);

		for (int i = 0; i < SpriteObjects.Length; ++i)
		{
			SpriteObjects[i].gameObject.SetActive(false);
		}

		SpriteObjects[0].gameObject.SetActive(true);
		SpriteObjects[1].gameObject.SetActive(true);
		SpriteObjects[2].gameObject.SetActive(true);
		SpriteObjects[3].gameObject.SetActive(true);
		SpriteObjects[4].gameObject.SetActive(true);
		SpriteObjects[5].gameObject.SetActive(true);

		Indicators[0].enabled = true;
		Indicators[1].enabled = true;
		Indicators[2].enabled = false;
		Indicators[3].enabled = false;

		Links[0].GetComponent<MeshRenderer>().enabled = true;
		Links[1].GetComponent<MeshRenderer>().enabled = true;
		Links[2].GetComponent<MeshRenderer>().enabled = false;
		Links[3].GetComponent<MeshRenderer>().enabled = false;
		SynchronizeBackgroundObjects();
	}

	/// <summary>
	/// Same layout as level four. HelpText is not rewritten, so it keeps the text left by the
	/// previous level.
	/// </summary>
	public void GenerateFifthLevel()
	{
		RestorePositionAndScale(true);

		time = 0.0f;
		currentStep = Step.FifthLevelPlay;
		HintTutorialScript.GenerateFifthLevel();

		Info.text = Localization.Instance().GetText(Localization.TextID.TutorialLevel4);

		for (int i = 0; i < SpriteObjects.Length; ++i)
		{
			SpriteObjects[i].gameObject.SetActive(false);
		}

		SpriteObjects[0].gameObject.SetActive(true);
		SpriteObjects[1].gameObject.SetActive(true);
		SpriteObjects[2].gameObject.SetActive(true);
		SpriteObjects[3].gameObject.SetActive(true);
		SpriteObjects[4].gameObject.SetActive(true);
		SpriteObjects[5].gameObject.SetActive(true);

		Indicators[0].enabled = true;
		Indicators[1].enabled = true;
		Indicators[2].enabled = false;
		Indicators[3].enabled = false;

		Links[0].GetComponent<MeshRenderer>().enabled = true;
		Links[1].GetComponent<MeshRenderer>().enabled = true;
		Links[2].GetComponent<MeshRenderer>().enabled = false;
		Links[3].GetComponent<MeshRenderer>().enabled = false;
		SynchronizeBackgroundObjects();
	}

	public void GenerateSixthLevel()
	{
		RestorePositionAndScale(true);

		time = 0.0f;
		currentStep = Step.SixthLevelPlay;
		HintTutorialScript.GenerateSixthLevel();

		Info.text = Localization.Instance().GetText(Localization.TextID.TutorialLevel5);

		// Levels six and seven show every tile, indicator and link.
		for (int i = 0; i < SpriteObjects.Length; ++i)
		{
			SpriteObjects[i].gameObject.SetActive(true);
		}

		Indicators[0].enabled = true;
		Indicators[1].enabled = true;
		Indicators[2].enabled = true;
		Indicators[3].enabled = true;

		Links[0].GetComponent<MeshRenderer>().enabled = true;
		Links[1].GetComponent<MeshRenderer>().enabled = true;
		Links[2].GetComponent<MeshRenderer>().enabled = true;
		Links[3].GetComponent<MeshRenderer>().enabled = true;
		SynchronizeBackgroundObjects();
	}

	public void GenerateSeventhLevel()
	{
		RestorePositionAndScale(true);

		time = 0.0f;
		currentStep = Step.SeventhLevelPlay;
		HintTutorialScript.GenerateSeventhLevel();

		Info.text = Localization.Instance().GetText(Localization.TextID.TutorialLevel6);

		for (int i = 0; i < SpriteObjects.Length; ++i)
		{
			SpriteObjects[i].gameObject.SetActive(true);
		}

		Indicators[0].enabled = true;
		Indicators[1].enabled = true;
		Indicators[2].enabled = true;
		Indicators[3].enabled = true;

		Links[0].GetComponent<MeshRenderer>().enabled = true;
		Links[1].GetComponent<MeshRenderer>().enabled = true;
		Links[2].GetComponent<MeshRenderer>().enabled = true;
		Links[3].GetComponent<MeshRenderer>().enabled = true;
		SynchronizeBackgroundObjects();
	}

	/// <summary>
	/// Levels eight to ten change only step, hints and info text. Tiles, indicators and links keep
	/// the active states left by the previous Generate call.
	/// </summary>
	public void GenerateEightthLevel()
	{
		RestorePositionAndScale(true);

		time = 0.0f;
		currentStep = Step.EightthLevelPlay;
		HintTutorialScript.GenerateEightthLevel();

		Info.text = Localization.Instance().GetText(Localization.TextID.TutorialLevel7);
		SynchronizeBackgroundObjects();
	}

	public void GenerateNinthLevel()
	{
		RestorePositionAndScale(true);

		time = 0.0f;
		currentStep = Step.NinthLevelPlay;
		HintTutorialScript.GenerateNinthLevel();

		Info.text = Localization.Instance().GetText(Localization.TextID.TutorialLevel8);
		SynchronizeBackgroundObjects();
	}

	public void GenerateTenthLevel()
	{
		RestorePositionAndScale(true);

		time = 0.0f;
		currentStep = Step.TenthLevelPlay;
		HintTutorialScript.GenerateTenthLevel();

		Info.text = Localization.Instance().GetText(Localization.TextID.TutorialLevel9);
		SynchronizeBackgroundObjects();
	}

	/// <summary>
	/// Plays on every call. Used for the slower typing steps.
	/// </summary>
	private void PlayTyping()
	{
		Audio.Instance().OnTyping();
	}

	private void PlayRapidTyping()
	{
		// Each call site changes currentStep just before calling, so the sound plays once on
		// entering a step, never twice for the same step.
		if (lastStepForSounds != currentStep)
		{
			Audio.Instance().OnTyping();
			lastStepForSounds = currentStep;
		}
	}

	void Update()
	{
		// The title is rebuilt each frame so the achievement notification check can decorate it.
		Title.text = AchievementsMenu.CheckAndUpdateNotification(Localization.Instance().GetText(Localization.TextID.GameTitle));

		if (Input.GetKeyUp(KeyCode.Escape))
		{
			Main.Instance().OnPlayConfigMenu();
		}

		int newRefresh = Logic.Instance().GetRefreshCounter();
		// Redraws indicators, tiles and hint sprites only when Logic has changed since the last
		// draw.
		if (newRefresh != lastRefresh)
		{
			lastRefresh = newRefresh;
			UpdateIndicators();
			UpdateObjects();
			HintTutorialScript.SetSprites();
		}

		if (Logic.Instance().IsCompleted())
		{
			Completed();
		}
		else
		{
			// Corner colours fade in as the hint tutorial time runs from 0.5 to 1.5. A tutorial
			// time of 1.0 gives half alpha, and anything at or below 0.5 hides them.
			float fade = HintTutorialScript.GetTutorialTime() - 0.5f;
			fade = Mathf.Clamp(fade, 0.0f, 1.0f);

			for (int i = 0; i < Indicators.Length; ++i)
			{
				Color color = Logic.Instance().SameCorner(i) ? Resources.Instance().LinksColors[1] : Resources.Instance().LinksColors[0];
				color.a *= fade;
				colorsCorners[i] = color;
			}
		}

		// Thresholds are in these scaled units. A step waiting for 2.0 lasts about 1.33 s, and one
		// waiting for 0.5 about 0.33 s.
		time += Time.deltaTime * 1.5f;

		float fastLerp = 6.0f * Time.deltaTime;
		// Remembered so the timer can be reset after the switch if any case changed the step.
		Step stepLast = currentStep;

		// Intro steps fade the help text toward opaque white. Play steps fade it toward half
		// alpha. Every other step fades it out six times faster.
		if ((currentStep >= Step.FirstLevel0 && currentStep < Step.FirstLevelPlay) ||
			(currentStep >= Step.SecondLevel0 && currentStep < Step.SecondLevelPlay))
		{
			HelpText.color = Color.Lerp(HelpText.color, Color.white, Time.deltaTime);
		}
		else if (currentStep == Step.FirstLevelPlay ||
			currentStep == Step.SecondLevelPlay ||
			currentStep == Step.ThirdLevelPlay ||
			currentStep == Step.FourthLevelPlay ||
			currentStep == Step.FifthLevelPlay ||
			currentStep == Step.SixthLevelPlay ||
			currentStep == Step.SeventhLevelPlay ||
			currentStep == Step.EightthLevelPlay ||
			currentStep == Step.NinthLevelPlay ||
			currentStep == Step.TenthLevelPlay)
		{
			HelpText.color = Color.Lerp(HelpText.color, new Color(1.0f, 1.0f, 1.0f, 0.5f), Time.deltaTime);
		}
		else
		{
			HelpText.color = Color.Lerp(HelpText.color, Color.clear, fastLerp);
		}


		switch (currentStep)
		{
			case Step.FirstLevel0:
				{
					// Eases tiles back to their recorded layout while the intro pauses for 2.5
					// units.
					RestorePositionAndScale(false);

					if (time > 2.5f)
					{
						currentStep = Step.FirstLevel1;
					}
				}
				break;
			case Step.FirstLevel1:
				{
					if (time > 2.0f)
					{
						currentStep = Step.FirstLevel2;
						// Steps 2 to 4 show the hint tiles one at a time and type out their
						// running sum: 0, then 0+1, then 0+1+0.
						HintTutorialScript.Objects[1].sprite = Resources.Instance().HintSpritesG(1);
						Indicators[0].text = "0";
						PlayTyping();
					}
				}
				break;
			case Step.FirstLevel2:
				{
					if (time > 2.0f)
					{
						currentStep = Step.FirstLevel3;
						HintTutorialScript.Objects[0].sprite = Resources.Instance().HintSpritesG(2);
						Indicators[0].text = "0+1";
						PlayTyping();
					}
				}
				break;
			case Step.FirstLevel3:
				{
					if (time > 2.0f)
					{
						currentStep = Step.FirstLevel4;
						HintTutorialScript.Objects[2].sprite = Resources.Instance().HintSpritesG(1);
						Indicators[0].text = "0+1+0";
						PlayTyping();
					}
				}
				break;
			case Step.FirstLevel4:
				{
					if (time > 2.0f)
					{
						currentStep = Step.FirstLevel4a;
					}
				}
				break;
			case Step.FirstLevel4a:
				{
					if (time > 0.5f)
					{
						// Steps 4a to 4f collapse the sum at rapid-typing pace to 1, then type
						// empty braces after it.
						currentStep = Step.FirstLevel4b;
						Indicators[0].text = "0+1";
						PlayRapidTyping();
					}
				}
				break;
			case Step.FirstLevel4b:
				{
					if (time > 0.5f)
					{
						currentStep = Step.FirstLevel4c;
						Indicators[0].text = "1";
						PlayRapidTyping();
					}
				}
				break;
			case Step.FirstLevel4c:
				{
					if (time > 0.5f)
					{
						currentStep = Step.FirstLevel4d;
						Indicators[0].text = "1 {";
						PlayRapidTyping();
					}
				}
				break;
			case Step.FirstLevel4d:
				{
					if (time > 0.5f)
					{
						currentStep = Step.FirstLevel4e;
						Indicators[0].text = "1 { ";
						PlayRapidTyping();
					}
				}
				break;
			case Step.FirstLevel4e:
				{
					if (time > 0.5f)
					{
						currentStep = Step.FirstLevel4f;
						Indicators[0].text = "1 { }";
						PlayRapidTyping();
					}
				}
				break;
			case Step.FirstLevel4f:
				{
					if (time > 0.5f)
					{
						currentStep = Step.FirstLevel5;
					}
				}
				break;
			case Step.FirstLevel5:
				{
					if (time > 2.0f)
					{
						currentStep = Step.FirstLevel5a;
						// Steps 5 to 5c repeat the sum inside the braces while revealing tiles 1,
						// 0 and 3 and link 0. Steps 5d and 5e collapse it to the matching total.
						SpriteObjects[1].gameObject.SetActive(true);
						Indicators[0].text = "1 {0}";
						PlayRapidTyping();
					}
				}
				break;
			case Step.FirstLevel5a:
				{
					if (time > 2.0f)
					{
						currentStep = Step.FirstLevel5b;
						SpriteObjects[0].gameObject.SetActive(true);
						Indicators[0].text = "1 {0+1}";
						PlayRapidTyping();
					}
				}
				break;
			case Step.FirstLevel5b:
				{
					if (time > 2.0f)
					{
						currentStep = Step.FirstLevel5c;
						Links[0].GetComponent<MeshRenderer>().enabled = true;
						SpriteObjects[3].gameObject.SetActive(true);
						Indicators[0].text = "1 {0+1+0}";
						PlayRapidTyping();
					}
				}
				break;
			case Step.FirstLevel5c:
				{
					if (time > 2.0f)
					{
						currentStep = Step.FirstLevel5d;
						Indicators[0].text = "1 {0+1}";
						PlayRapidTyping();
					}
				}
				break;
			case Step.FirstLevel5d:
				{
					if (time > 0.5f)
					{
						currentStep = Step.FirstLevel5e;
						Indicators[0].text = "1 {1}";
						PlayRapidTyping();
					}
				}
				break;
			case Step.FirstLevel5e:
				{
					if (time > 2.0f)
					{
						currentStep = Step.FirstLevel5f;
						Indicators[0].text = "1 {\uF00C}";
						PlayRapidTyping();
					}
				}
				break;
			case Step.FirstLevel5f:
				{
					if (time > 2.0f)
					{
						// From 2.0 units on, tile 4 is activated every frame. Its renderer reports
						// visible once drawn, so the switch sound plays only on the frame or
						// frames before that.
						if (!SpriteObjects[4].isVisible)
						{
							Audio.Instance().OnSwitchItem();
						}
						SpriteObjects[4].gameObject.SetActive(true);
					}
					if (time > 4.0f)
					{
						currentStep = Step.FirstLevel5g;
					}
				}
				break;
			case Step.FirstLevel5g:
				{
					// Slides tile 0 toward tile 4 a fraction of 6·deltaTime per frame, ahead of
					// the real swap.
					SpriteObjects[0].transform.position = Vector3.Lerp(SpriteObjects[0].transform.position, SpriteObjects[4].transform.position, fastLerp);

					if (time > 2.0f)
					{
						HelpText.text = "∑ {∆}\n1 {0-1}\n";
						HelpText.color = Color.clear;
						currentStep = Step.FirstLevelPlay;

						// Hands the demonstrated swap to Logic. Its refresh counter change then
						// redraws tiles and indicators.
						Logic.Instance().RequestSwitch(0, 4);

						Audio.Instance().OnSwitchItem();
					}
				}
				break;
			case Step.FirstLevelPlay:
				{
					// Tile 0 pulses about its recorded scale. Tile 1 pulses about tile 2's
					// recorded scale and tile 3 about its own, at half amplitude.
					float add = Mathf.Sin(Time.timeSinceLevelLoad * 8.0f) * 0.08f;
					Vector3 addScale = new Vector3(add, add, 1.0f);
					SpriteObjects[0].transform.localScale = GetOriginalScaleObjects()[0] + addScale;
					SpriteObjects[1].transform.localScale = GetOriginalScaleObjects()[2] + addScale * 0.5f;
					SpriteObjects[3].transform.localScale = GetOriginalScaleObjects()[3] + addScale * 0.5f;

					// Tiles holding value 1 pulse in opposite phase, shifted by pi. Other tiles
					// except 0 ease back to their recorded scale, overriding the pulse just set on
					// tiles 1 and 3. Logic.NbrObjects must not exceed the tile count.
					for (int i = 0; i < Logic.NbrObjects; ++i)
					{
						if (Logic.Instance().GetTable()[i] != 1)
						{
							if (i != 0)
							{
								SpriteObjects[i].transform.localScale = Vector3.Lerp(SpriteObjects[i].transform.localScale, GetOriginalScaleObjects()[i], 4.0f * Time.deltaTime);
							}
						}
						else
						{
							add = Mathf.Sin(Time.timeSinceLevelLoad * 8.0f + Mathf.PI) * 0.08f;
							addScale = new Vector3(add, add, 1.0f);
							SpriteObjects[i].transform.localScale = GetOriginalScaleObjects()[i] + addScale;
						}
					}

					if (Logic.Instance().IsCompleted())
					{
						currentStep = Step.FirstLevelFinished;
					}

					// The helper's alpha swings between 0.05 and 0.25 with |sin(time)|. Its scale
					// grows to 0.75 over the first time unit and then stays there.
					float alpha = Mathf.Abs(Mathf.Sin(time));
					Level0Helper.color = Color.Lerp(new Color(1.0f, 1.0f, 1.0f, 0.05f), new Color(1.0f, 1.0f, 1.0f, 0.25f), alpha);
					float scale = Mathf.Clamp01(time) * 0.75f;
					Level0Helper.transform.localScale = new Vector3(scale, scale, 1.0f);
				}
				break;
			case Step.FirstLevelFinished:
				{
					// Hides the level-one helper every frame once the level is done.
					HideLevelHelpers();
				}
				break;
			case Step.SecondLevel0:
				{
					RestorePositionAndScale(false);
					if (time > 2.0f)
					{
						currentStep = Step.SecondLevel1;
					}
				}
				break;
			case Step.SecondLevel1:
				{
					if (time > 2.0f)
					{
						currentStep = Step.SecondLevel2;
						// Level two's intro mirrors level one with values 2, summing 2+2+2 into 6
						// and then matching it.
						HintTutorialScript.Objects[1].sprite = Resources.Instance().HintSpritesG(3);
						Indicators[0].text = "2";
						PlayTyping();
					}
				}
				break;
			case Step.SecondLevel2:
				{
					if (time > 2.0f)
					{
						currentStep = Step.SecondLevel3;
						HintTutorialScript.Objects[0].sprite = Resources.Instance().HintSpritesG(3);
						Indicators[0].text = "2+2";
						PlayTyping();
					}
				}
				break;
			case Step.SecondLevel3:
				{
					if (time > 2.0f)
					{
						currentStep = Step.SecondLevel4;
						HintTutorialScript.Objects[2].sprite = Resources.Instance().HintSpritesG(3);
						Indicators[0].text = "2+2+2";
						PlayTyping();
					}
				}
				break;
			case Step.SecondLevel4:
				{
					if (time > 2.0f)
					{
						currentStep = Step.SecondLevel4a;
					}
				}
				break;
			case Step.SecondLevel4a:
				{
					if (time > 0.5f)
					{
						currentStep = Step.SecondLevel4b;
						Indicators[0].text = "2+4";
						PlayRapidTyping();
					}
				}
				break;
			case Step.SecondLevel4b:
				{
					if (time > 0.5f)
					{
						currentStep = Step.SecondLevel4c;
						Indicators[0].text = "6";
						PlayRapidTyping();
					}
				}
				break;
			case Step.SecondLevel4c:
				{
					if (time > 0.5f)
					{
						currentStep = Step.SecondLevel4d;
						Indicators[0].text = "6 {";
						PlayRapidTyping();
					}
				}
				break;
			case Step.SecondLevel4d:
				{
					if (time > 0.5f)
					{
						currentStep = Step.SecondLevel4e;
						Indicators[0].text = "6 { ";
						PlayRapidTyping();
					}
				}
				break;
			case Step.SecondLevel4e:
				{
					if (time > 0.5f)
					{
						currentStep = Step.SecondLevel4f;
						Indicators[0].text = "6 { }";
						PlayRapidTyping();
					}
				}
				break;
			case Step.SecondLevel4f:
				{
					if (time > 0.5f)
					{
						currentStep = Step.SecondLevel5;
					}
				}
				break;
			case Step.SecondLevel5:
				{
					if (time > 2.0f)
					{
						currentStep = Step.SecondLevel5a;
						SpriteObjects[1].gameObject.SetActive(true);
						Indicators[0].text = "6 {2}";
						PlayRapidTyping();
					}
				}
				break;
			case Step.SecondLevel5a:
				{
					if (time > 2.0f)
					{
						currentStep = Step.SecondLevel5b;
						SpriteObjects[0].gameObject.SetActive(true);
						Indicators[0].text = "6 {2+2}";
						PlayRapidTyping();
					}
				}
				break;
			case Step.SecondLevel5b:
				{
					if (time > 2.0f)
					{
						currentStep = Step.SecondLevel5c;
						Links[0].GetComponent<MeshRenderer>().enabled = true;
						SpriteObjects[3].gameObject.SetActive(true);
						Indicators[0].text = "6 {2+2+2}";
						PlayRapidTyping();
					}
				}
				break;
			case Step.SecondLevel5c:
				{
					if (time > 2.0f)
					{
						currentStep = Step.SecondLevel5d;
						Indicators[0].text = "6 {2+4}";
						PlayRapidTyping();
					}
				}
				break;
			case Step.SecondLevel5d:
				{
					if (time > 0.5f)
					{
						currentStep = Step.SecondLevel5e;
						Indicators[0].text = "6 {6}";
						PlayRapidTyping();
					}
				}
				break;
			case Step.SecondLevel5e:
				{
					if (time > 2.0f)
					{
						currentStep = Step.SecondLevel5f;
						Indicators[0].text = "6 {\uF00C}";
						PlayRapidTyping();
					}
				}
				break;
			case Step.SecondLevel5f:
				{
					if (time > 2.0f)
					{
						if (!SpriteObjects[4].isVisible)
						{
							Audio.Instance().OnSwitchItem();
						}
						SpriteObjects[4].gameObject.SetActive(true);
					}
					if (time > 4.0f)
					{
						currentStep = Step.SecondLevel5g;
					}
				}
				break;
			case Step.SecondLevel5g:
				{
					// Here tile 1, not tile 0, slides toward tile 4, and the swap below uses the
					// same pair.
					SpriteObjects[1].transform.position = Vector3.Lerp(SpriteObjects[1].transform.position, SpriteObjects[4].transform.position, fastLerp);

					if (time > 2.0f)
					{
						HelpText.text = "∑ {∆}\n6 {7-6}\n";
						HelpText.color = Color.clear;
						currentStep = Step.SecondLevelPlay;

						Logic.Instance().RequestSwitch(1, 4);

						Audio.Instance().OnSwitchItem();

					}
				}
				break;
			case Step.SecondLevelPlay:
				{
					// Same pulse as level one: only tiles holding value 1 get the opposite-phase
					// pulse.
					float add = Mathf.Sin(Time.timeSinceLevelLoad * 8.0f) * 0.08f;
					Vector3 addScale = new Vector3(add, add, 1.0f);
					SpriteObjects[0].transform.localScale = GetOriginalScaleObjects()[0] + addScale;
					SpriteObjects[1].transform.localScale = GetOriginalScaleObjects()[2] + addScale * 0.5f;
					SpriteObjects[3].transform.localScale = GetOriginalScaleObjects()[3] + addScale * 0.5f;

					for (int i = 0; i < Logic.NbrObjects; ++i)
					{
						if (Logic.Instance().GetTable()[i] != 1)
						{
							if (i != 0)
							{
								SpriteObjects[i].transform.localScale = Vector3.Lerp(SpriteObjects[i].transform.localScale, GetOriginalScaleObjects()[i], 4.0f * Time.deltaTime);
							}
						}
						else
						{
							add = Mathf.Sin(Time.timeSinceLevelLoad * 8.0f + Mathf.PI) * 0.08f;
							addScale = new Vector3(add, add, 1.0f);
							SpriteObjects[i].transform.localScale = GetOriginalScaleObjects()[i] + addScale;
						}
					}
					if (Logic.Instance().IsCompleted())
					{
						currentStep = Step.SecondLevelFinished;
					}
				}
				break;
			case Step.SecondLevelFinished:
				{
					HideLevelHelpers();
				}
				break;
			case Step.ThirdLevelPlay:
				{
					// Rebuilds the help line from corner 0 each frame. Target 5 with current 8
					// gives a second line of "5 {8-5}".
					HelpText.text = string.Format("∑ {{∆}}\n{0} {{{1}-{2}}}\n", Logic.Instance().GetOriginalCorner(0), Logic.Instance().GetCorner(0), Logic.Instance().GetOriginalCorner(0));

					if (Logic.Instance().IsCompleted())
					{
						currentStep = Step.ThirdLevelFinished;
					}
				}
				break;
			case Step.ThirdLevelFinished:
				{
					// Sets help text clear at once. The fade above already drives it toward clear
					// as well.
					HelpText.color = Color.clear;
				}
				break;
			case Step.FourthLevelPlay:
				{

					if (Logic.Instance().IsCompleted())
					{
						currentStep = Step.FourthLevelFinished;
					}
				}
				break;
			case Step.FifthLevelPlay:
				{
					if (Logic.Instance().IsCompleted())
					{
						currentStep = Step.FifthLevelFinished;
					}
				}
				break;
			case Step.SixthLevelPlay:
				{
					float add = Mathf.Sin(Time.timeSinceLevelLoad * 8.0f) * 0.08f;
					Vector3 addScale = new Vector3(add, add, 1.0f);

					for (int i = 0; i < Logic.NbrObjects; ++i)
					{
						// Tiles holding 7, and tile 6 whatever it holds, pulse in opposite phase.
						// The rest except tile 0 ease back to scale. The first add and addScale
						// values are overwritten before use.
						if (Logic.Instance().GetTable()[i] != 7 && i != 6)
						{
							if (i != 0)
							{
								SpriteObjects[i].transform.localScale = Vector3.Lerp(SpriteObjects[i].transform.localScale, GetOriginalScaleObjects()[i], 4.0f * Time.deltaTime);
							}
						}
						else
						{
							add = Mathf.Sin(Time.timeSinceLevelLoad * 8.0f + Mathf.PI) * 0.08f;
							addScale = new Vector3(add, add, 1.0f);
							SpriteObjects[i].transform.localScale = GetOriginalScaleObjects()[i] + addScale;
						}
					}
					if (Logic.Instance().IsCompleted())
					{
						currentStep = Step.SixthLevelFinished;
					}
				}
				break;
			case Step.SixthLevelFinished:
				{
					HideLevelHelpers();
				}
				break;
			case Step.SeventhLevelPlay:
				{
					// Each later Play step only watches for completion. Finished steps without a
					// case leave the switch without doing anything.
					if (Logic.Instance().IsCompleted())
					{
						currentStep = Step.SeventhLevelFinished;
					}
				}
				break;
			case Step.EightthLevelPlay:
				{
					if (Logic.Instance().IsCompleted())
					{
						currentStep = Step.EightthLevelFinished;
					}
				}
				break;
			case Step.NinthLevelPlay:
				{
					if (Logic.Instance().IsCompleted())
					{
						currentStep = Step.NinthLevelFinished;
					}
				}
				break;
			case Step.TenthLevelPlay:
				{
					if (Logic.Instance().IsCompleted())
					{
						currentStep = Step.TenthLevelFinished;
					}
				}
				break;
			case Step.TenthLevelFinished:
				{
				}
				break;
		}

		// A step that just changed starts its own timer from zero, so the next threshold counts
		// from this frame.
		if (stepLast != currentStep)
		{
			time = 0.0f;
		}
		// Runs last so background tiles match any activation or movement made by this frame's
		// step.
		SynchronizeBackgroundObjects();
	}

}
