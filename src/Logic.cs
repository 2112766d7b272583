/*
 * Runs a 3x3 number-swapping puzzle in which nine cells hold values and four corner sums each add
 * three cells; the centre cell 4 is never counted. Each generator fills the table with a solved
 * arrangement, snapshots its sums and cells through ComputeOriginalCorners, then scrambles the
 * cells and recomputes the live sums with UpdateCurrentCorners. Player swaps arrive through
 * RequestSwitch and bump a refresh counter. Update reruns the win check once per counter change
 * and, after a completion delay, calls UpdateProgression to advance the mode's level counter and
 * build the next board. Resource, message and saved daily or news levels are packed three bits per
 * cell.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

public class Logic : MonoBehaviour
{
	/// <summary>
	/// Level indices that Valid accepts in shareware builds for Easy, TopHard and HardNoDelta
	/// modes, in that order.
	/// </summary>
	private static short[] sEasyLevel = { 0, 1, 3, 7, 15, 31, 63, 127 };
	private static short[] sMediumLevel = { 0, 2, 4, 6 };
	private static short[] sHardLevel = { 0, 1, 2, 3 };

	/// <summary>
	/// Two board roots. GenerateFirstLevel enables the first and disables the second, and every
	/// non-tutorial generator does the reverse. Later tutorial levels leave both as they are.
	/// </summary>
	public GameObject[] Games;

	private static Logic singleton;

	/// <summary>
	/// Corner 0 sums cells 0,1,3, corner 1 sums cells 1,2,5, corner 2 sums cells 3,6,7 and corner 3
	/// sums cells 5,7,8.
	/// </summary>
	public const int	NbrCorners = 4;
	public const int	NbrObjects = 9;
	public const int	NbrTutorialLevels = 10;
	public const int	NbrCustomLevels = 500;

	/// <summary>
	/// NbrDailyLevels sizes the saved daily list and the completion bits scanned in
	/// UpdateProgression. UpdateDaily adds DailyLevelsHoursRefresh hours to the current time.
	/// </summary>
	public const int	NbrDailyLevels = 24;
	public const int	DailyLevelsHoursRefresh = 20;
	public const int	VideoAdsHoursRefresh = 16;

	public const int	NbrNewsLevels = 32;
	public const int	NbrNewsHashes = 64;

	public const float	TimerLevel = 60F;

	/// <summary>
	/// nextRequested holds a finished level back only in Message and News modes. completedTime is
	/// the remaining delay in seconds before progression runs.
	/// </summary>
	private bool		nextRequested;
	private bool		completed;
	private float		completedTime;

	/// <summary>
	/// refresh changes whenever the board or the hints change. Update compares it with lastRefresh
	/// so the win check runs once per change instead of every frame.
	/// </summary>
	private int			refresh;
	private int			lastRefresh;
	/// <summary>
	/// originalCorners and originalTable hold the solved state. currentCorners and table hold the
	/// live board the player rearranges.
	/// </summary>
	private int[]		originalCorners;
	private int[]		currentCorners;
	private int[]		table;
	private int[]		originalTable;

	/// <summary>
	/// One hint flag per corner, cleared by every generator.
	/// </summary>
	private bool[]		hintsFlags;

	/// <summary>
	/// Grows by the board's cell total at each completion and is reset only by GenerateQuick.
	/// </summary>
	private int			currentScore;

	public static Logic Instance()
	{
		// Unity's overloaded bool test also treats a destroyed object as missing, so a new scene
		// search runs once the cached one is gone.
		if (!singleton)
			singleton = FindObjectOfType(typeof(Logic)) as Logic;
		
		return singleton;
	}

	public int[] GetTable()
	{
		return table;
	}

	public int[] GetOriginalTable()
	{
		return originalTable;
	}

	public int ResetLevel()
	{
		completed = false;
		nextRequested = false;
		// Returns the counter's value before the increment; the increment itself makes Update
		// rerun the win check on the next frame.
		return refresh++;
	}

	public bool IsCompleted()
	{
		return completed;
	}

	public float GetCompletedTime()
	{
		return completedTime;
	}

	void RequestComplete()
	{
		// Starts the delay that Update counts down: 1.5 s normally, 1.25 s in News and Message
		// modes. The tutorial branches in Update then multiply it by 1.5, giving 1.5 × 1.5 = 2.25
		// s. The score grows by the cell total, so cells summing to 9 add 9.
		completed = true;
		completedTime = 1.5F;

		for (int i = 0; i < table.Length; i++)
			currentScore += table[i];

		Audio.Instance().OnVictory();

		if (Main.Instance().GetMode() == Main.Mode.News || Main.Instance().GetMode() == Main.Mode.Message)
			completedTime = 1.25F;			
	}

	public void RequestNext()
	{
		nextRequested = true;
	}

	public int GetRefreshCounter()
	{
		return refresh;
	}

	public int GetCorner(int x)
	{
		return currentCorners[x];
	}

	public int GetOriginalCorner(int x)
	{
		return originalCorners[x];
	}

	public void UnlockHint(int index)
	{
		hintsFlags[index] = true;
		// Bumping refresh makes Update rerun its check on the next frame.
		refresh++;
	}

	public bool IsHintsFlags(int index)
	{
		return hintsFlags[index];
	}

	public bool SameCornerTable(int index)
	{
		// Stricter than SameCorner: each of the corner's three cells must hold its original value,
		// not merely give the same total. Index 3 and any other out-of-range index fall to the
		// last corner.
		switch (index)
		{
			case 0:
				return (table[0] == originalTable[0] && table[1] == originalTable[1] && table[3] == originalTable[3]);

			case 1:
				return (table[1] == originalTable[1] && table[2] == originalTable[2] && table[5] == originalTable[5]);

			case 2:
				return (table[3] == originalTable[3] && table[6] == originalTable[6] && table[7] == originalTable[7]);

			case 3:
			default:
				return (table[5] == originalTable[5] && table[7] == originalTable[7] && table[8] == originalTable[8]);
		}
	}

	public bool SameCorner(int index)
	{
		return (currentCorners[index] == originalCorners[index]);
	}

	public void UpdateCurrentCorners()
	{
		// Cells 1, 3, 5 and 7 each feed two corners, so moving one of them changes two sums at
		// once. In the second tutorial level, cells 0, 1 and 3 hold 2 and cell 4 holds 3, giving
		// corners 6, 2, 2 and 0.
		currentCorners[0] = table[0] + table[1] + table[3];
		currentCorners[1] = table[1] + table[2] + table[5];
		currentCorners[2] = table[3] + table[6] + table[7];
		currentCorners[3] = table[5] + table[7] + table[8];
	}

	void Show()
	{
	}

	public void RequestSwitch(int o0, int o1)
	{
		// Only swaps the cells. Corner sums are recomputed in Update once it sees the refresh
		// change.
		Utilities.Swap(ref table[o0], ref table[o1]);
		refresh++;
	}

	public void Shuffle()
	{
		// Rescrambles the current cells in place without changing their values, so the original
		// sums stay reachable. Whole four-pass shuffles repeat until at least one corner sum
		// differs from the original.
		do
		{
			// Shuffle sufficient time to avoid complete corners
			for (int n = 0; n < 4; n++)
			for (int i = 0; i < NbrObjects; i++)
			{
				// Random.value can return exactly 1, which gives 9; the % NbrObjects maps that to
				// 0 so r stays in 0..8.
				int r = (int)(UnityEngine.Random.value * NbrObjects) % NbrObjects;
				Utilities.Swap(ref table[r], ref table[i]);
			}
			UpdateCurrentCorners();
		}
		// The OR of the four differences is zero only when every difference is zero, so the loop
		// continues while all corners still match.
		while ((currentCorners[0] - originalCorners[0] | currentCorners[1] - originalCorners[1] |
				currentCorners[2] - originalCorners[2] | currentCorners[3] - originalCorners[3]) == 0);

		refresh++;

		Game.Instance().Shuffle();
	}

	public void Reload()
	{
		// Rebuilds the current tutorial level from the level counter. Counts outside 0..9 do
		// nothing.
		switch(Main.Instance().GetLevelCount())
		{
			case 0:		GenerateFirstLevel();		break;
			case 1:		GenerateSecondLevel();		break;
			case 2:		GenerateThirdLevel();		break;
			case 3:		GenerateFourthLevel();		break;
			case 4:		GenerateFifthLevel();		break;
			case 5:		GenerateSixthLevel();		break;
			case 6:		GenerateSeventhLevel();		break;
			case 7:		GenerateEightthLevel();		break;
			case 8:		GenerateNinthLevel();		break;
			case 9:		GenerateTenthLevel();		break;
		}
	}

	/// <summary>
	/// Tutorial levels share one pattern: clear the cells, place a few values, snapshot the solved
	/// state, then apply fixed swaps the player must undo. This first level applies no swap.
	/// </summary>
	public void GenerateFirstLevel()
	{
		ResetHintFlags();
		Games[0].SetActive(true);
		Games[1].SetActive(false);

		ClearTable();
		table[0] = 1;

		Show();

		// ComputeOriginalCorners has to run before any swap, because it snapshots the solved sums
		// and cells.
		ComputeOriginalCorners();
		UpdateCurrentCorners();

		GameTutorial.Instance().GenerateFirstLevel();
	}

	public void GenerateSecondLevel()
	{
		ResetHintFlags();
		ClearTable();
		table[0] = 2;
		table[1] = 2;
		table[3] = 2;
		table[4] = 3;

		Show();

		// No swap is applied, so the corners match from the start. Completion still waits on the
		// tutorial's CanInteract check in Update.
		ComputeOriginalCorners();

		UpdateCurrentCorners();

		GameTutorial.Instance().GenerateSecondLevel();
	}

	public void GenerateThirdLevel()
	{
		ResetHintFlags();

		ClearTable();

		table[0] = 1;
		table[1] = 2;
		table[3] = 0;
		table[4] = 4;

		Show();

		ComputeOriginalCorners();

		// Corner 0 is solved at 1+2+0 = 3. After cells 3 and 4 are swapped it reads 1+2+4 = 7,
		// because the 0 moves into the uncounted centre.
		Utilities.Swap(ref table[3], ref table[4]);

		UpdateCurrentCorners();

		GameTutorial.Instance().GenerateThirdLevel();		
	}

	public void GenerateFourthLevel()
	{
		ResetHintFlags();

		ClearTable();

		table[1] = 5;

		Show();

		ComputeOriginalCorners();

		// Moving the 5 from cell 1 into the uncounted centre lowers corners 0 and 1 by 5 each.
		Utilities.Swap(ref table[1], ref table[4]);

		UpdateCurrentCorners();

		GameTutorial.Instance().GenerateFourthLevel();		
	}

	public void GenerateFifthLevel()
	{
		ResetHintFlags();

		ClearTable();

		table[1] = 6;
		table[2] = 1;

		Show();

		ComputeOriginalCorners();

		// The first swap leaves 6 in cell 5 and 0 in cell 1. The second puts 6 in cell 2 and 1 in
		// cell 5.
		Utilities.Swap(ref table[1], ref table[5]);
		Utilities.Swap(ref table[2], ref table[5]);

		UpdateCurrentCorners();

		GameTutorial.Instance().GenerateFifthLevel();		
	}

	public void GenerateSixthLevel()
	{
		ResetHintFlags();

		ClearTable();

		table[0] = 0;
		table[1] = 0;
		table[2] = 0;

		table[3] = 0;
		table[4] = 0;
		table[5] = 0;

		table[6] = 7;
		table[7] = 0;
		table[8] = 0;

		Show();

		ComputeOriginalCorners();

		// The 7 moves from cell 6, counted by corner 2, to cell 2, counted by corner 1.
		Utilities.Swap(ref table[2], ref table[6]);
		
		UpdateCurrentCorners();

		GameTutorial.Instance().GenerateSixthLevel();		
	}

	public void GenerateSeventhLevel()
	{
		ResetHintFlags();

		ClearTable();

		table[3] = 4;
		table[8] = 5;

		Show();

		ComputeOriginalCorners();

		// After both swaps, cell 3 holds 5, cell 4 holds 4 and cell 8 holds 0.
		Utilities.Swap(ref table[3], ref table[8]);
		Utilities.Swap(ref table[8], ref table[4]);

		UpdateCurrentCorners();

		GameTutorial.Instance().GenerateSeventhLevel();		
	}

	public void GenerateEightthLevel()
	{
		ResetHintFlags();

		ClearTable();

		table[2] = 7;
		table[5] = 6;

		Show();

		ComputeOriginalCorners();

		Utilities.Swap(ref table[2], ref table[6]);

		Utilities.Swap(ref table[5], ref table[7]);


		UpdateCurrentCorners();

		GameTutorial.Instance().GenerateEightthLevel();
	}

	public void GenerateNinthLevel()
	{
		ResetHintFlags();

		ClearTable();

		table[6] = 1;
		table[7] = 1;
		table[8] = 1;

		Show();

		ComputeOriginalCorners();

		// Each 1 moves out of cells 6, 7 and 8 into cells 0, 4 and 2.
		Utilities.Swap(ref table[0], ref table[6]);

		Utilities.Swap(ref table[4], ref table[7]);

		Utilities.Swap(ref table[2], ref table[8]);


		UpdateCurrentCorners();

		GameTutorial.Instance().GenerateNinthLevel();
	}

	public void GenerateTenthLevel()
	{
		ResetHintFlags();

		ClearTable();

		table[0] = 1;
		table[2] = 2;
		table[6] = 3;
		table[8] = 4;

		Show();

		ComputeOriginalCorners();

		// Each value moves into a neighbouring cell. The corners change from 1, 2, 3, 4 to 3, 4,
		// 6, 7.
		Utilities.Swap(ref table[1], ref table[0]);

		Utilities.Swap(ref table[3], ref table[2]);

		Utilities.Swap(ref table[5], ref table[6]);

		Utilities.Swap(ref table[7], ref table[8]);


		UpdateCurrentCorners();

		GameTutorial.Instance().GenerateTenthLevel();
	}

	public int GetCurrentScore()
	{
		return currentScore;
	}

	public void GenerateForWriteMessage()
	{
		ResetHintFlags();

		// Integer Random.Range excludes its upper bound, so this yields 0..6 plus 2, which is
		// 2..8.
		GenerateMatrix(UnityEngine.Random.Range(0, 7) + 2);
	}

	public void GenerateForMessage()
	{
		// Decodes the saved message twice. The `level` field sets the target sums and
		// originalTable, and `xLevel` then becomes the starting arrangement; no shuffle follows.
		ResetHintFlags();
		Games[0].SetActive(false);
		Games[1].SetActive(true);

		// Generate the secived level deliverd by the other player
		var msg = Main.Persistent.Data.messages[Main.Instance().GetLevelCount()].level;

		for (int i = 0; i < NbrObjects; i++)
		{
			// Cell i occupies bits 3i..3i+2, so nine cells take 27 bits and each holds 0..7. For
			// example, the packed value 43 (binary 101011) gives cell 0 = 3 and cell 1 = 5.
			table[i] = (msg >> (3 * i)) & 7;
		}

		Show();

		ComputeOriginalCorners();

		// Generate the level where the other player has finish the level
		msg = Main.Persistent.Data.messages[Main.Instance().GetLevelCount()].xLevel;

		for (int i = 0; i < NbrObjects; i++)
		{
			table[i] = (msg >> (3 * i)) & 7;
		}

		UpdateCurrentCorners();

		Game.Instance().Generate();
	}

	public void GenerateQuick(int mod)
	{
		ResetHintFlags();
		currentScore = 0;
		Generate(mod);
	}

	public void GenerateEasy()
	{
		ResetHintFlags();
		Games[0].SetActive(false);
		Games[1].SetActive(true);

		int i = Main.Instance().GetLevelCount();
		// The level counter indexes the resource table directly, so it must lie within that
		// table's length.
		int msg = Resources.EasyLevels[i];

		for (i = 0; i < NbrObjects; i++)
		{
			table[i] = (msg >> (3 * i)) & 7;
		}

		Show();

		ComputeOriginalCorners();

		// Only positions are scrambled; the loaded values stay on the board across retries.
		do
		{
			// Shuffle sufficient time to avoid complete corners
			for (int n = 0; n < 4; n++)
			for (i = 0; i < NbrObjects; i++)
			{
				int r = UnityEngine.Random.Range(0, 255) % NbrObjects;
				Utilities.Swap(ref table[r], ref table[i]);
			}
			UpdateCurrentCorners();
		}
		while ((currentCorners[0] - originalCorners[0] | currentCorners[1] - originalCorners[1] |
				currentCorners[2] - originalCorners[2] | currentCorners[3] - originalCorners[3]) == 0);

		Game.Instance().Generate();
	}

	public void GenerateHard()
	{
		ResetHintFlags();
		Games[0].SetActive(false);
		Games[1].SetActive(true);

		int i = Main.Instance().GetLevelCount();
		// Same load and shuffle as GenerateEasy, reading from the hard table.
		int msg = Resources.HardLevels[i];

		for (i = 0; i < NbrObjects; i++)
		{
			table[i] = (msg >> (3 * i)) & 7;
		}

		Show();

		ComputeOriginalCorners();

		do
		{
			// Shuffle sufficient time to avoid complete corners
			for (int n = 0; n < 4; n++)
			for (i = 0; i < NbrObjects; i++)
			{
				int r = UnityEngine.Random.Range(0, 255) % NbrObjects;
				Utilities.Swap(ref table[r], ref table[i]);
			}
			UpdateCurrentCorners();
		}
		while ((currentCorners[0] - originalCorners[0] | currentCorners[1] - originalCorners[1] |
				currentCorners[2] - originalCorners[2] | currentCorners[3] - originalCorners[3]) == 0);

		Game.Instance().Generate();
	}

	public void GenerateHardcore()
	{
		ResetHintFlags();
		Games[0].SetActive(false);
		Games[1].SetActive(true);

		int i = Main.Instance().GetLevelCount();
		// Same load and shuffle as GenerateEasy, reading from the hardcore table.
		int msg = Resources.HardcoreLevels[i];

		for (i = 0; i < NbrObjects; i++)
		{
			table[i] = (msg >> (3 * i)) & 7;
		}

		Show();

		ComputeOriginalCorners();

		do
		{
			// Shuffle sufficient time to avoid complete corners
			for (int n = 0; n < 4; n++)
			for (i = 0; i < NbrObjects; i++)
			{
				int r = UnityEngine.Random.Range(0, 255) % NbrObjects;
				Utilities.Swap(ref table[r], ref table[i]);
			}
			UpdateCurrentCorners();
		}
		while ((currentCorners[0] - originalCorners[0] | currentCorners[1] - originalCorners[1] |
				currentCorners[2] - originalCorners[2] | currentCorners[3] - originalCorners[3]) == 0);

		Game.Instance().Generate();	
	}

	void PreGenerateDailyLevels()
	{
		int i;

		// Each daily entry is built from four random bytes. Only the low 27 bits are read back as 9
		// cells of 3 bits.
		for (i = 0; i < NbrDailyLevels; i++)
			Main.Persistent.Data.dailyLevels[i] = UnityEngine.Random.Range(0, 255) | (UnityEngine.Random.Range(0, 255) << 8) | (UnityEngine.Random.Range(0, 255) << 16) | (UnityEngine.Random.Range(0, 255) << 24);
	}

	public void GenerateDaily()
	{
		ResetHintFlags();
		int n = Main.Instance().GetLevelCount();
		int mod;

		// Value range grows with the level: level 0 uses 0..1, level 5 uses 0..6, and later levels
		// use 0..7.
		switch (n)
		{
			case 0:		mod = 2;	break;
			case 1:		mod = 3;	break;
			case 2:		mod = 4;	break;
			case 3:		mod = 5;	break;
			case 4:		mod = 6;	break;
			case 5:		mod = 7;	break;

			default:
				mod = 8;
				break;
		}

		Games[0].SetActive(false);
		Games[1].SetActive(true);

		// A saved value of zero is treated as having no pregenerated level, so random values are
		// drawn instead.
		int msg = Main.Persistent.Data.dailyLevels[n];
		do
		{
			// Generate Random Matrix directly or using pregeneration
			if (msg != 0)
			{
				// get from pregenerated level
				for (int i = 0; i < NbrObjects; i++)
					table[i] = ((msg >> (3 * i)) & 7) % mod;

				// Zeroing msg makes any retry, which happens when a shuffle leaves all corners
				// matching, draw fresh random values instead.
				msg = 0;
			}
			else
			{
				// generate a new level
				for (int i = 0; i < NbrObjects; i++)
				{
					table[i] = UnityEngine.Random.Range(0, 255) % mod;
				}
			}

			Show();

			ComputeOriginalCorners();

			// Shuffle sufficient time to avoid complete corners
			for (int k = 0; k < 4; k++)
			for (int i = 0; i < NbrObjects; i++)
			{
				int r = UnityEngine.Random.Range(0, 255) % NbrObjects;
				Utilities.Swap(ref table[r], ref table[i]);
			}
			UpdateCurrentCorners();
		}
		while ((currentCorners[0] - originalCorners[0] | currentCorners[1] - originalCorners[1]
				| currentCorners[2] - originalCorners[2] | currentCorners[3] - originalCorners[3]) == 0);

		Game.Instance().Generate();
	}

	public void UpdateDaily()
	{
		// Stores the current time plus DailyLevelsHoursRefresh hours, rerolls every daily level
		// and clears their completion bits. UpdateProgression pays the daily reward once per
		// lastPlayDate value, so a new date allows another reward.
		Main.Persistent.Data.lastPlayDate = System.DateTime.Now;
		Main.Persistent.Data.lastPlayDate = Main.Persistent.Data.lastPlayDate.AddHours(DailyLevelsHoursRefresh);

		PreGenerateDailyLevels();

		for (int i = 0; i < Main.Persistent.Data.DailyLevelMasks.Length; i++)
			Main.Persistent.Data.DailyLevelMasks[i] = 0;
	}

	public void GenerateNews()
	{
		ResetHintFlags();
		nextRequested = false;

		int n = Main.Instance().GetLevelCount();
		int mod;

		// Value range grows with the level: 0..1, 0..3, 0..5, 0..6, then 0..7.
		switch (n)
		{
			case 0:		mod = 2;	break;
			case 1:		mod = 4;	break;
			case 2:		mod = 6;	break;
			case 3:		mod = 7;	break;

			default:
				mod = 8;
				break;
		}

		Games[0].SetActive(false);
		Games[1].SetActive(true);

		// Generate Random Matrix directly or using pregeneration
		int msg = Main.Persistent.Data.newsLevels[n + (int)Main.Instance().GetNews() * NbrNewsLevels];

		do
		{
			if (msg != 0)
			{
				// get from pregenerated level
				for (int i = 0; i < NbrObjects; i++)
					table[i] = ((msg >> (3 * i)) & 7) % mod;

				msg = 0;
			}
			else
			{
				// generate a new level
				for (int i = 0; i < NbrObjects; i++)
				{
					table[i] = UnityEngine.Random.Range(0, 255) % mod;
				}
			}

			Show();

			ComputeOriginalCorners();

			// Shuffle sufficient time to avoid complete corners
			for (int k = 0; k < 4; k++)
			for (int i = 0; i < NbrObjects; i++)
			{
				int r = UnityEngine.Random.Range(0, 255) % NbrObjects;
				Utilities.Swap(ref table[r], ref table[i]);
			}
			UpdateCurrentCorners();
		}
		while ((currentCorners[0] - originalCorners[0] | currentCorners[1] - originalCorners[1]
				| currentCorners[2] - originalCorners[2] | currentCorners[3] - originalCorners[3]) == 0);

		Game.Instance().Generate();
	}

	void GenerateMatrix(int mod)
	{
		// Clamps mod to 2..8, so values run from 0 to at most 7 and always fit the 3-bit packing.
		if (mod < 2)
			mod = 2;
		else if (mod > 8)
			mod = 8;

		// Unlike the fixed-level generators, a retry here redraws the values as well as the
		// positions.
		do
		{
			// Generate Random Matrix
			for (int i = 0; i < NbrObjects; i++)
				table[i] = UnityEngine.Random.Range(0, 255) % mod;

			Show();

			ComputeOriginalCorners();

			// Shuffle sufficient time to avoid complete corners
			for (int n = 0; n < 4; n++)
			for (int i = 0; i < NbrObjects; i++)
			{
				int r = UnityEngine.Random.Range(0, 255) % NbrObjects;
				Utilities.Swap(ref table[r], ref table[i]);
			}
			UpdateCurrentCorners();
		}
		while ((currentCorners[0] - originalCorners[0] | currentCorners[1] - originalCorners[1] |
		        currentCorners[2] - originalCorners[2] | currentCorners[3] - originalCorners[3]) == 0);
	}

	public void GenerateForTrailer()
	{
		ResetHintFlags();

		Games[0].SetActive(false);
		Games[1].SetActive(true);

		table[0] = 0;
		table[1] = 0;
		table[2] = 1;
		table[3] = 0;
		table[4] = 0;
		table[5] = 0;
		table[6] = 0;
		table[7] = 0;
		table[8] = 0;
	
		ComputeOriginalCorners();

		// The swap moves the 1 from cell 2 into the uncounted centre, so corner 1 drops from 1 to
		// 0.
		Utilities.Swap(ref table[4], ref table[2]);

		UpdateCurrentCorners();

		Game.Instance().Generate();
	}

	public void GenerateForTrailer2()
	{
		ResetHintFlags();

		Games[0].SetActive(false);
		Games[1].SetActive(true);

		table[0] = 0;
		table[1] = 0;
		table[2] = 0;
		table[3] = 2;
		table[4] = 0;
		table[5] = 0;
		table[6] = 0;
		table[7] = 0;
		table[8] = 0;

		ComputeOriginalCorners();

		// The 2 moves from cell 3, counted by corners 0 and 2, to cell 8, counted only by corner
		// 3.
		Utilities.Swap(ref table[3], ref table[8]);

		UpdateCurrentCorners();

		Game.Instance().Generate();
	}

	/// <summary>
	/// The default mod of 8 gives cell values 0..7.
	/// </summary>
	public void Generate(int mod = 8)
	{
		ResetHintFlags();

		Games[0].SetActive(false);
		Games[1].SetActive(true);

		GenerateMatrix(mod);

		Game.Instance().Generate();
	}

	public bool IsDelta0()
	{
		// Win test for every non-tutorial board and for tutorial levels past the fifth.
		return ((currentCorners[0] - originalCorners[0] | currentCorners[1] - originalCorners[1] |
			currentCorners[2] - originalCorners[2] | currentCorners[3] - originalCorners[3]) == 0);
	}

	void ComputeOriginalCorners()
	{
		originalCorners[0] = table[0] + table[1] + table[3];
		originalCorners[1] = table[1] + table[2] + table[5];
		originalCorners[2] = table[3] + table[6] + table[7];
		originalCorners[3] = table[5] + table[7] + table[8];

		// The cell copy lets SameCornerTable compare individual cells later, not only the sums.
		table.CopyTo(originalTable, 0);
	}

	void ClearTable()
	{
		for (int i = 0; i < NbrObjects; i++)
			table[i] = 0;
	}

	/// <summary>
	/// Runs when a completion delay ends. Each branch advances the level counter through Main and
	/// either builds the next board or, when the mode's levels run out, builds a random board and
	/// switches to a menu.
	/// </summary>
	void UpdateProgression()
	{
		Main.Mode	mode = Main.Instance().GetMode();

		switch (mode)
		{
			case Main.Mode.Tutorials:
				switch (Main.Instance().IncreaseLevel())
				{
					case 0:		GenerateFirstLevel();		break;
					case 1:		GenerateSecondLevel();		break;
					case 2:		GenerateThirdLevel();		break;
					case 3:		GenerateFourthLevel();		break;
					case 4:		GenerateFifthLevel();		break;
					case 5:		GenerateSixthLevel();		break;
					case 6:		GenerateSeventhLevel();		break;
					case 7:		GenerateEightthLevel();		break;
					case 8:		GenerateNinthLevel();		break;
					case 9:
					default:	GenerateTenthLevel();		break;
				}

				// Once the counter reaches 10, the first completion of the tutorial grants a hint
				// and, in shareware builds, marks the daily, news and quick modes as tried. The
				// menu switch happens every time.
				if (Main.Instance().GetLevelCount() == NbrTutorialLevels)
				{
					if (!Main.Persistent.Data.tutorialDone)
					{
						Main.Instance().RequestHint(1);
						Main.Persistent.Data.tutorialDone = true;

						if (Main.shareware)
						{
							Main.Persistent.Data.dailyLevelTried = true;
							Main.Persistent.Data.newsLevelTried = true;
							Main.Persistent.Data.quickLevelsTried = true;
						}
					}

					Main.Instance().SelectMenu(Main.Menu.GameMode);
					Main.Instance().SetPrevMenu(Main.Menu.Main);
				}
				break;

			case Main.Mode.Easy:
				{
					// When every level is already done, completed levels are no longer skipped.
					bool cleared = Main.Instance().IsHeartLevelsCompleted();
					int n;

					do
					{
						Main.Instance().IncreaseLevel();
						n = Main.Instance().GetLevelCount();

						if (n >= NbrCustomLevels)
						{
							Generate();
							Main.Instance().SelectMenu(Main.Menu.GameLevelSelection);
							Main.Instance().SetPrevMenu(Main.Menu.Main);
							return;
						}
					}
					while ((Main.Persistent.Data.EasyLevelMasks[n >> 3] & (1 << (n & 7))) != 0 && !cleared || !Valid(n));

					GenerateEasy();
				}
				break;

			case Main.Mode.TopHard:
				{
					bool cleared = Main.Instance().IsTopHardLevelsCompleted();
					int n;

					do
					{
						Main.Instance().IncreaseLevel();
						n = Main.Instance().GetLevelCount();

						if (n >= NbrCustomLevels)
						{
							Generate();
							Main.Instance().SelectMenu(Main.Menu.GameLevelSelection);
							Main.Instance().SetPrevMenu(Main.Menu.Main);
							return;
						}
					}
					while ((Main.Persistent.Data.HardLevelMasks[n >> 3] & (1 << (n & 7))) != 0 && !cleared || !Valid(n));

					GenerateHard();
				}
				break;

			case Main.Mode.HardNoDelta:
				{
					bool cleared = Main.Instance().IsHardNoDeltaLevelsCompleted();
					int n;

					do
					{
						Main.Instance().IncreaseLevel();
						n = Main.Instance().GetLevelCount();

						if (n >= NbrCustomLevels)
						{
							Generate();
							Main.Instance().SelectMenu(Main.Menu.GameLevelSelection);
							Main.Instance().SetPrevMenu(Main.Menu.Main);
							return;
						}
					}
					while ((Main.Persistent.Data.HardcoreLevelMasks[n >> 3] & (1 << (n & 7))) != 0 && !cleared || !Valid(n));

					GenerateHardcore();
				}
				break;

			case Main.Mode.Daily:
				{
					int nbrcompleted = 0;
					// Counts completed levels from level 0 and stops at the first gap, so cleared
					// requires all 24 bits to be set.
					for (int i = 0; i < NbrDailyLevels; i++)
					{
						if ((Main.Persistent.Data.DailyLevelMasks[i >> 3] & (1 << (i & 7))) == 0)
							break;

						nbrcompleted++;
					}

					bool cleared = (nbrcompleted == NbrDailyLevels);
					int n;

					do
					{
						Main.Instance().IncreaseLevel();
						n = Main.Instance().GetLevelCount();

						if (n >= NbrDailyLevels)
						{
							Generate();
							Main.Instance().SelectMenu(Main.Menu.GameLevelSelection);
							Main.Instance().SetPrevMenu(Main.Menu.Main);

							// Comparing against rewardCompleteDate pays the reward once per
							// lastPlayDate.
							if (Main.Persistent.Data.lastPlayDate != Main.Persistent.Data.rewardCompleteDate && cleared)
							{
								Main.Persistent.Data.rewardCompleteDate = Main.Persistent.Data.lastPlayDate;
								Main.Instance().RequestHint(1);
								Main.Persistent.Data.NbrDailyCompleted++;
							}
							return;
						}
					}
					while ((Main.Persistent.Data.DailyLevelMasks[n >> 3] & (1 << (n & 7))) != 0 && !cleared);

					GenerateDaily();
				}
				break;

			case Main.Mode.News:
				{
					byte[] mask = null;

					Main.News news = Main.Instance().GetNews();
					switch (news)
					{
						case Main.News.World:			mask = Main.Persistent.Data.WorldNews.Masks;		break;
						case Main.News.Local:			mask = Main.Persistent.Data.LocalNews.Masks;		break;
						case Main.News.Business:		mask = Main.Persistent.Data.BusinessNews.Masks;		break;
						case Main.News.Technology:		mask = Main.Persistent.Data.TechnologyNews.Masks;	break;
						case Main.News.Entertainment:	mask = Main.Persistent.Data.EntertainmentNews.Masks;break;
						case Main.News.Sports:			mask = Main.Persistent.Data.SportsNews.Masks;		break;
						case Main.News.Science:			mask = Main.Persistent.Data.ScienceNews.Masks;		break;
						case Main.News.Health:			mask = Main.Persistent.Data.HealthNews.Masks;		break;
					}
					// Every category is scanned up to this shared count.
					int count = Utilities.AllNews.Count;

					int nbrcompleted = 0;
					for (int i = 0; i < count; i++)
					{
						if ((mask[i >> 3] & (1 << (i & 7))) == 0)
							break;

						nbrcompleted++;
					}

					bool cleared = (nbrcompleted == count);			

					// reward the first time the current category has been completed
					if (cleared)
					{
						news = Main.Instance().GetNews();
						switch (news)
						{
							case Main.News.World:			Main.Persistent.Data.worldNewsCompleted = true;			break;
							case Main.News.Local:			Main.Persistent.Data.localNewsCompleted = true;			break;
							case Main.News.Business:		Main.Persistent.Data.businessNewsCompleted = true;		break;
							case Main.News.Technology:		Main.Persistent.Data.technologyNewsCompleted = true;	break;
							case Main.News.Entertainment:	Main.Persistent.Data.entertainmentNewsCompleted = true;	break;
							case Main.News.Sports:			Main.Persistent.Data.sportsNewsCompleted = true;		break;
							case Main.News.Science:			Main.Persistent.Data.scienceNewsCompleted = true;		break;
							case Main.News.Health:			Main.Persistent.Data.healthNewsCompleted = true;		break;
						}
					}

					int n;

					do
					{
						Main.Instance().IncreaseLevel();
						n = Main.Instance().GetLevelCount();

						if (n >= count || cleared)
						{
							Generate();
							Main.Instance().SelectMenu(Main.Menu.GameLevelSelection);
							Main.Instance().SetPrevMenu(Main.Menu.Main);

							return;
						}
					}
					while ((mask[n >> 3] & (1 << (n & 7))) != 0 && !cleared);

					Game.Instance().SetNewsMessage();
					GenerateNews();
				}
				break;

		case Main.Mode.Quick:
		case Main.Mode.Timer:
				// Difficulty ramps with the returned level: 0 uses mod 2, 5 uses mod 7, and later
				// levels use 8.
				switch (Main.Instance().IncreaseLevel())
				{
					case 0:		Generate(2);		break;
					case 1:		Generate(3);		break;
					case 2:		Generate(4);		break;
					case 3:		Generate(5);		break;
					case 4:		Generate(6);		break;
					case 5:		Generate(7);		break;
					default:	Generate();			break;
				}
				break;

			case Main.Mode.Message:
				// Counts a finished message and returns to the message menu with a random board
				// behind it.
				Main.Instance().IncreaseLevel();
				Generate();
				Main.Instance().SelectMenu(Main.Menu.MessageMenu);
				Main.Instance().SetPrevMenu(Main.Menu.Main);

				Main.Persistent.Data.NbrMessageCompleted++;
				break;
		}
	}

	void ResetHintFlags()
	{
		for (int i = 0; i < hintsFlags.Length; i++)
			hintsFlags[i] = false;
	}

	// Use this for initialization
	void Awake ()
	{
		table = new int[NbrObjects];
		originalTable = new int[NbrObjects];
		originalCorners = new int[NbrCorners];
		currentCorners = new int[NbrCorners];

		hintsFlags = new bool[NbrCorners];
		ResetHintFlags();

		// ~(-1) is 0, so the two counters start out different and the first Update runs a check.
		refresh = -1;
		lastRefresh = ~refresh;
	}

	// Update is called once per frame
	void Update ()
	{
		if (lastRefresh != refresh)
		{
			lastRefresh = refresh;
			UpdateCurrentCorners();

			if (Main.Instance().IsTutorial())
			{
				if (Main.Instance().IsInGame())
				{
					// Tutorial levels 0..2 need only corner 0's sum. Level 3 needs the exact cells
					// of corners 0 and 1. Level 4 needs the exact cells of corner 0 and the sum of
					// corner 1. Later levels use IsDelta0.
					switch (Main.Instance().GetLevelCount())
					{
					case 0:
					case 1:
					case 2:
						if (SameCorner(0) && GameTutorial.Instance().CanInteract())
						{
							RequestComplete();
							completedTime *= 1.5F;
						}
						break;
					case 3:
						if (SameCornerTable(0) && SameCornerTable(1) && GameTutorial.Instance().CanInteract())
						{
							RequestComplete();
							completedTime *= 1.5F;
						}
						break;
					case 4:
						if (SameCornerTable(0) && SameCorner(1) && GameTutorial.Instance().CanInteract())
						{
							RequestComplete();
							completedTime *= 1.5F;
						}
						break;
					default:
						if (IsDelta0())
							RequestComplete();
						break;
					}
				}
			}
			else
			{
				if (IsDelta0())
					RequestComplete();
			}
		}

		if (completed)
		{
			// In Message and News modes the countdown waits for RequestNext; other modes count
			// down at once.
			if ((Main.Instance().GetMode() != Main.Mode.Message && Main.Instance().GetMode() != Main.Mode.News)
			    || nextRequested)
			{
				// The check comes before the decrement, so the level moves on in the first frame
				// after the delay has fallen to zero or below. Main's progression runs before this
				// class builds the next board.
				if (completedTime <= 0F)
				{
					completed = false;
					nextRequested = false;
					refresh++;

					Main.Instance().UpdateProgression();
					UpdateProgression();
				}

				completedTime -= Time.deltaTime;
			}
		}
	}

	// make play_store version offer the full experience
	public bool Valid(int x)
	{
		// Only shareware builds filter levels, and only for Easy, TopHard and HardNoDelta; every
		// other mode accepts any index.
		if (Main.shareware)
		{
			Main.Mode	mode = Main.Instance().GetMode();
			switch (mode)
			{
			case Main.Mode.Easy:
				foreach (short s in sEasyLevel)
					if (s == x)
						return true;
				return false;
			case Main.Mode.TopHard:
				foreach (short s in sMediumLevel)
					if (s == x)
						return true;
				return false;
			case Main.Mode.HardNoDelta:
				foreach (short s in sHardLevel)
					if (s == x)
						return true;
				return false;
			}
		}
		return true;
	}
}
