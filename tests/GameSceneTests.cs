/*
 * Loads the game scene through Play.Load into a Stage and plays it with the player's own commands,
 * "drag piece column row" and "press Panel/Button", run by stage.Run. It then checks board tiles,
 * score and best texts, panel visibility, button states and the log text that Run or Play.Log
 * returns. The helpers read the static Board and GameManager instances, so they describe whichever
 * scene was loaded last. Play.Load(freshData: false) keeps the PlayerPrefs already written, which
 * the tests of the stored best score and settings read back. The tests rely on the dealt pieces
 * having fixed sizes: piece 0 covers three tiles, piece 1 five and piece 2 four.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The game scene, loaded and driven through the player's own commands.</summary>
public class GameSceneTests
{
	/// <summary>
	/// Slots are indexed [column, row], the same order as the drag command, so "drag 0 3 3" puts
	/// the piece's anchor on Slot(3, 3).
	/// </summary>
	static BoardSlot Slot(int c, int r) => Board.boardInfo.boardSlots[c, r];
	/// <summary>
	/// Flattens the board to one tile type per slot, with -1 for empty, so two snapshots are equal
	/// only when every slot holds the same type.
	/// </summary>
	static int[] Tiles() => Board.boardInfo.boardSlots.Cast<BoardSlot>().Select(s => s.tile == null ? -1 : s.tile.tileType).ToArray();
	/// <summary>
	/// Gives the pattern index of each tray place, or -1 where that piece has been used; comparing
	/// two of these shows whether the same shapes were dealt.
	/// </summary>
	static int[] Patterns() => GameManager.Instance.pieces.Select(p => p == null ? -1 : p.patternIndex).ToArray();

	[Fact]
	public void StartLoadsAnEmptyBoardThreePiecesScoreZeroStoredBestBannerAndSignedInPlayer()
	{
		Play.FreshData();
		PlayerPrefs.SetInt(HudManager.strHighScore, 42);
		Stage stage = null;
		// freshData: false keeps the best score of 42 stored just above, so the Best text must
		// read 42.
		string log = Play.Log(() => stage = Play.Load(freshData: false));
		Assert.True(GameUI.IsVisible() && !HomeUI.Visible && !MenuUI.Visible && !GameOverUI.Visible);
		Assert.All(Tiles(), t => Assert.Equal(-1, t));
		Assert.All(GameManager.Instance.pieces, p => Assert.True(p != null));
		// Each tray tile has finished growing to its full size.
		Assert.All(GameManager.Instance.pieces.SelectMany(p => p.tiles), t => Assert.Equal(Board.Instance.GetTileSize() * 0.9f, t.transform.localScale.x, 5));
		Assert.Equal("0", stage.Texts["Game/Score"].text);
		Assert.Equal("42", stage.Texts["Game/Best"].text);
		Assert.Contains("Ads: banner shown", log);
		Assert.True(GoogleGPGS.Instance().IsUserLoggedIn());
	}

	[Fact]
	public void PlacingPutsTilesOnTheSlotsScoresATileEachAndDealsThreeMoreOnceAllAreUsed()
	{
		Stage stage = Play.Load();
		// Piece 0 covers (3,3), (4,3) and (3,2), and no line completes, so the score is one point
		// per tile: 3.
		stage.Run("drag 0 3 3");
		Assert.Equal(new[] { 0, 0, 0 }, new[] { Slot(3, 3), Slot(4, 3), Slot(3, 2) }.Select(s => s.tile.tileType));
		Assert.Equal(3, Tiles().Count(t => t != -1));
		Assert.Equal("3", stage.Texts["Game/Score"].text);
		Assert.True(GameManager.Instance.pieces[0] == null);
		// Pieces 1 and 2 add 5 + 4 = 9 tiles, giving 12 tiles and a score of 12; using the third
		// piece refills the whole tray.
		stage.Run("drag 1 2 0", "drag 2 5 6");
		Assert.Equal(12, Tiles().Count(t => t != -1));
		Assert.Equal("12", stage.Texts["Game/Score"].text);
		Assert.All(GameManager.Instance.pieces, p => Assert.True(p != null));
	}

	[Fact]
	public void DropsOffTheBoardPartlyOffItOrOverATileGoBackAndChangeNothing()
	{
		Stage stage = Play.Load();
		// Piece 1 lays five tiles, giving the board snapshot and the score of 5 that the rejected
		// drops must leave unchanged.
		stage.Run("drag 1 2 0");
		int[] board = Tiles();
		// Off the board (over the tray), partly off each edge, and over the placed line.
		stage.Run("drag 0 3 -4", "drag 2 0 3", "drag 2 7 3", "drag 2 6 0", "drag 0 3 8", "drag 2 1 1");
		Assert.Equal(board, Tiles());
		Assert.Equal("5", stage.Texts["Game/Score"].text);
		Assert.True(GameManager.Instance.pieces[0] != null && GameManager.Instance.pieces[2] != null);
		// A rejected piece must return to its own tray place, to within 0.01 world units.
		Assert.True((GameManager.Instance.pieces[2].transform.position - stage.Tray[2].transform.position).magnitude < 0.01f);
		// The same pieces fit where they touch the edges from inside.
		stage.Run("drag 2 6 1", "drag 0 0 7");
		// Piece 1 gives 5 tiles, piece 2 gives 4 and piece 0 gives 3, for 12 in all.
		Assert.Equal(5 + 4 + 3, Tiles().Count(t => t != -1));
	}

	[Fact]
	public void ARowAndAColumnClearTogetherScoringTheCrossingTileOnce()
	{
		Stage stage = Play.Load();
		// Fills row 3 except columns 3 and 4, and column 3 except rows 2 and 3, leaving exactly
		// the three slots that piece 0 covers at (3,3).
		for (int i = 0; i < 8; i++)
		{
			if (i != 3 && i != 4) Play.Fill(i, 3);
			if (i != 3 && i != 2) Play.Fill(3, i);
		}
		// The drop completes row 3 and column 3, clearing 8 + 8 - 1 = 15 tiles; with the 3 placed
		// tiles that scores 18, where counting the crossing tile twice would give 19.
		stage.Run("drag 0 3 3");
		Assert.All(Tiles(), t => Assert.Equal(-1, t));
		Assert.All(Board.boardInfo.boardSlots.Cast<BoardSlot>(), s => Assert.False(s.isMarked));
		Assert.Equal("18", stage.Texts["Game/Score"].text);
		// The clear ends only once every cleared tile has faded away.
		for (int i = 0; i < 8; i++) Play.Fill(i, 0);
		// Starts the match search directly, with no piece dropped, on a full row 0, and steps
		// frames until the coroutine reports done.
		Coroutine clear = GameManager.Instance.StartCoroutine(GameManager.Instance.TryToFindMatch());
		while (!clear.done) Frame.Run();
		Assert.All(Tiles(), t => Assert.Equal(-1, t));
	}

	[Fact]
	public void GameOverPostsScoresCountsTheGameStoresTheBestAndShowsThePanel()
	{
		Stage stage = Play.Load();
		// stage.GameOver ends a game with a score of 3, which the leaderboard post, the stored
		// best and the panel text all show.
		string log = stage.GameOver();
		Assert.Contains("score 3 submitted to LEADERBOARD_TOP_SCORER_ID", log);
		Assert.Contains("LEADERBOARD_NUMBER_OF_GAMES_ID", log);
		Assert.Equal(3, PlayerPrefs.GetInt(HudManager.strHighScore, 0));
		Assert.True(GameOverUI.Instance.IsVisible() && !GameUI.IsVisible());
		Assert.Equal("3", stage.Texts["GameOver/Score"].text);
	}

	[Fact]
	public void UndoRestoresOneMoveAndDealsTheTakenBackPiecesNext()
	{
		Stage stage = Play.Load();
		// There is nothing to undo before the first move.
		Assert.False(stage.Buttons["Menu/Undo"].interactable);
		stage.Run("drag 0 3 3", "drag 1 2 0");
		int[] board = Tiles();
		// Using the last piece deals a new tray, and dealt records its shapes.
		stage.Run("drag 2 5 6");
		int[] dealt = Patterns();
		// Undo takes back only the last move: the board and score return to 3 + 5 = 8, piece 2
		// goes back to the tray, and the used pieces 0 and 1 stay empty.
		stage.Run("press Menu/Undo");
		Assert.Equal(board, Tiles());
		Assert.Equal("8", stage.Texts["Game/Score"].text);
		Assert.True(GameManager.Instance.pieces[0] == null && GameManager.Instance.pieces[1] == null && GameManager.Instance.pieces[2] != null);
		// Only one level of undo is kept, so the button is disabled again right after use.
		Assert.False(stage.Buttons["Menu/Undo"].interactable);
		stage.Run("drag 2 5 6");
		// Replaying the same move deals the same shapes that were dealt before the undo.
		Assert.Equal(dealt, Patterns());
	}

	[Fact]
	public void TheMenuStopsBoardInputClosesWithPlayAndGoesHomeWithAnInterstitial()
	{
		Stage stage = Play.Load();
		// The drag runs while the menu is open and must place nothing; the open menu also disables
		// Undo and its own open button.
		stage.Run("press Menu/MenuOpen", "drag 0 3 3");
		Assert.True(MenuUI.IsVisible());
		Assert.False(stage.Buttons["Menu/Undo"].interactable || stage.Buttons["Menu/MenuOpen"].interactable);
		Assert.All(Tiles(), t => Assert.Equal(-1, t));
		// Once Play has closed the menu, the same drag places three tiles.
		stage.Run("press Menu/Play", "drag 0 3 3");
		Assert.False(MenuUI.Visible);
		Assert.Equal(3, Tiles().Count(t => t != -1));
		string log = stage.Run("press Menu/MenuOpen", "press Menu/Home");
		Assert.True(HomeUI.Instance.IsVisible() && !MenuUI.Visible && !GameUI.IsVisible());
		Assert.Contains("Ads: interstitial shown", log);
	}

	[Fact]
	public void HomeShowsTheBestScoreAndPlayStartsANewGame()
	{
		Stage stage = Play.Load();
		stage.GameOver();
		stage.Run("press GameOver/Home");
		Assert.Equal("3", stage.Texts["Home/Best"].text);
		stage.Run("press Home/Play");
		Assert.True(GameUI.IsVisible() && !HomeUI.Visible);
		Assert.All(Tiles(), t => Assert.Equal(-1, t));
		Assert.Equal("0", stage.Texts["Game/Score"].text);
		Assert.Equal("3", stage.Texts["Game/Best"].text);
	}

	[Fact]
	public void TheGameOverPanelRestartsOrGoesHome()
	{
		Stage stage = Play.Load();
		stage.GameOver();
		stage.Run("press GameOver/Restart");
		Assert.True(GameUI.IsVisible() && !GameOverUI.Visible && !stage.Buttons["GameOver/Restart"].gameObject.activeInHierarchy);
		Assert.All(Tiles(), t => Assert.Equal(-1, t));
		stage.GameOver();
		string log = stage.Run("press GameOver/Home");
		Assert.True(HomeUI.Instance.IsVisible() && !GameOverUI.Visible);
		Assert.Contains("Ads: interstitial shown", log);
	}

	[Fact]
	public void DayDawnAndNightSetTheLightAndTintAndShowTheNextModeInTheCycle()
	{
		Stage stage = Play.Load();
		Image holder = GameSettings.Instance.Holder.GetComponent<Image>();
		stage.Run("press Menu/MenuOpen");
		string[] modes = { "Day", "Dawn", "Night" };
		// At load only the Day button shows, not Dawn.
		Assert.True(stage.Buttons["Menu/Day"].gameObject.activeSelf && !stage.Buttons["Menu/Dawn"].gameObject.activeSelf);
		// For each mode: the light's red, its intensity, and the red of the holder's tint. Night,
		// for example, gives a red of 83/255, an intensity of 0.82 and a tint red of 0.
		var expected = new (float r, float intensity, float tint)[] { (1, 0.51f, 1), (1, 0.6f, 1), (83 / 255f, 0.82f, 0) };
		for (int i = 0; i < 3; i++)
		{
			stage.Run("press Menu/" + modes[i]);
			Assert.Equal(expected[i].r, stage.Light.color.r, 3);
			Assert.Equal(expected[i].intensity, stage.Light.intensity, 3);
			Assert.Equal(expected[i].tint, holder.color.r, 3);
			Assert.Equal(50 / 255f, holder.color.a, 3);
			// After mode i is pressed, only the button for mode (i + 1) % 3 is active, so pressing
			// Night brings back Day.
			foreach (string m in modes) Assert.Equal(m == modes[(i + 1) % 3], stage.Buttons["Menu/" + m].gameObject.activeSelf);
		}
		// The Home panel has its own mode buttons; Day there sets an intensity of 0.51 and offers
		// Dawn next.
		stage.Run("press Menu/Home", "press Home/Day");
		Assert.Equal(0.51f, stage.Light.intensity, 3);
		Assert.True(stage.Buttons["Home/Dawn"].gameObject.activeSelf);
	}

	[Fact]
	public void ShadowsTurnOffAndOnShowingOnlyTheOtherButton()
	{
		Stage stage = Play.Load();
		Assert.Equal(LightShadows.Soft, stage.Light.shadows);
		stage.Run("press Menu/MenuOpen", "press Menu/ShadowOff");
		Assert.Equal(LightShadows.None, stage.Light.shadows);
		Assert.True(stage.Buttons["Menu/ShadowOn"].gameObject.activeSelf && !stage.Buttons["Menu/ShadowOff"].gameObject.activeSelf);
		stage.Run("press Menu/ShadowOn");
		Assert.Equal(LightShadows.Soft, stage.Light.shadows);
		Assert.True(!stage.Buttons["Menu/ShadowOn"].gameObject.activeSelf && stage.Buttons["Menu/ShadowOff"].gameObject.activeSelf);
	}

	[Fact]
	public void SoundOffMutesAndDropsEffectsAndSoundOnBringsThemBack()
	{
		Stage stage = Play.Load();
		stage.Run("press Menu/MenuOpen", "press Menu/SoundOff");
		Assert.True(AudioListener.pause);
		// With sound off, playing a clip adds no entry to aWraps; after sound is turned on, one
		// play adds exactly one.
		SoundManager.Play(SoundManager.Instance.ClipPickup);
		Assert.Empty(SoundManager.Instance.aWraps);
		stage.Run("press Menu/SoundOn");
		Assert.False(AudioListener.pause);
		SoundManager.Play(SoundManager.Instance.ClipPickup);
		Assert.Single(SoundManager.Instance.aWraps);
	}

	[Fact]
	public void SettingsAndTheBestScoreOutlastARun()
	{
		Stage stage = Play.Load();
		stage.GameOver();
		stage.Run("press GameOver/Home", "press Home/Day", "press Home/ShadowOff", "press Home/SoundOff");
		// Reloading with freshData: false must read back the Day light, shadows off, sound off and
		// the best score of 3.
		stage = Play.Load(freshData: false);
		Assert.Equal(0.51f, stage.Light.intensity, 3);
		Assert.Equal(LightShadows.None, stage.Light.shadows);
		Assert.True(AudioListener.pause);
		Assert.Equal("3", stage.Texts["Game/Best"].text);
		Assert.Equal("3", stage.Texts["Home/Best"].text);
	}

	[Fact]
	public void ShareCapturesTheScreenToAFileForTheShareSheetFromHomeGameOverAndMenu()
	{
		Stage stage = Play.Load();
		// Each share writes screenshot.png under persistentDataPath; deleting the file between
		// presses shows that each press writes it again.
		string file = Path.Combine(Application.persistentDataPath, "screenshot.png");
		string log = stage.Run("press Menu/MenuOpen", "press Menu/Camera");
		Assert.Contains("Share sheet: " + file, log);
		// The first four bytes of the PNG signature show that a PNG was written.
		Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(file).Take(4));
		Assert.False(MenuUI.Visible);
		File.Delete(file);
		stage.GameOver();
		log = stage.Run("press GameOver/Share");
		Assert.True(File.Exists(file) && GameOverUI.Instance.IsVisible());
		Assert.Contains("Share sheet: " + file, log);
		File.Delete(file);
		stage.Run("press GameOver/Home", "press Home/Share");
		Assert.True(File.Exists(file));
	}

	[Fact]
	public void GamesServicesRateAndRemoveAdsButtons()
	{
		Stage stage = Play.Load();
		stage.GameOver();
		string log = stage.Run("press GameOver/Leaderboard", "press GameOver/Rate", "press GameOver/RemoveAds", "press GameOver/Home",
			"press Home/Achievement", "press Home/Highscore", "press Home/Rate", "press Home/RemoveAds");
		// Splitting on a phrase gives n + 1 parts for n matches, so each of these counts requires
		// one log line from the GameOver press and one from the Home press.
		Assert.Equal(2, log.Split("GPGS: leaderboards: [").Length - 1);
		Assert.Contains("GPGS: achievements: unlocked [", log);
		Assert.Equal(2, log.Split("OpenURL: https://app.example/rate").Length - 1);
		Assert.Equal(2, log.Split("purchase of remove_ads did not go through").Length - 1);
		Assert.True(GameSettings.EnabledAds() && stage.Buttons["Home/RemoveAds"].gameObject.activeSelf);

		// Calls the purchase callback directly; from here on the banner is hidden and ads stay
		// disabled for the rest of the test.
		log = Play.Log(() => IAP.OnPurchased("remove_ads"));
		Assert.False(AdmobAd.Instance().BannerShown || GameSettings.EnabledAds());
		log += stage.Run("press Home/Play", "press Menu/MenuOpen", "press Menu/Home", "press Home/RemoveAdsChecked");
		Assert.DoesNotContain("Ads: interstitial shown", log);
		Assert.DoesNotContain("Ads: banner shown", log);
		Assert.Contains("RemoveAdsChecked (Restore purchase) TODO", log);
		Assert.True(stage.Buttons["Home/RemoveAdsChecked"].gameObject.activeSelf && !stage.Buttons["Home/RemoveAds"].gameObject.activeSelf);
	}

	[Fact]
	public void MusicPlaysTwoClipsInTurnFadingInAndOutAndOverlappingAtTheChange()
	{
		Play.Load();
		List<string> starts = new List<string>();
		bool overlapped = false, faded = false, full = false;
		// Runs 1200 frames and records a start for each playing music source whose time is between
		// 0 and 0.02 seconds.
		for (int i = 0; i < 60 * 20; i++)
		{
			Frame.Run();
			AudioSource[] music = Frame.objects.Where(o => o.name.StartsWith("Audio: Music")).Select(o => o.GetComponent<AudioSource>()).Where(a => a.isPlaying).ToArray();
			foreach (AudioSource a in music) if (a.time > 0 && a.time < 0.02f) starts.Add(a.clip.name);
			overlapped |= music.Length == 2;
			faded |= music.Any(a => a.volume > 0 && a.volume < 0.5f);
			full |= music.Any(a => a.volume == 1);
		}
		Assert.True(overlapped && faded && full);
		// Music 2 must start first, then Music 1.
		Assert.Equal(new[] { "Music 2", "Music 1" }, starts.Take(2));
	}

	[Fact]
	public void PressesOnPanelsNotFullyShowingOrWhileAPieceIsHeldAreIgnored()
	{
		Stage stage = Play.Load();
		// Home/Play pressed while the game panel shows is ignored, so the three placed tiles stay
		// on the board.
		stage.Run("press Home/Play", "drag 0 3 3", "press Home/Play");
		Assert.Equal(3, Tiles().Count(t => t != -1));

		// Invoking onClick directly skips the settling frames, so Menu/Play reaches the menu
		// before it has fully shown; it is ignored, and the menu is still visible after settling.
		stage.Buttons["Menu/MenuOpen"].onClick.Invoke();
		stage.Buttons["Menu/Play"].onClick.Invoke();
		stage.Frames(Stage.SettleFrames);
		Assert.True(MenuUI.IsVisible());
		// No piece can be picked up while a panel is open.
		Input.SetMouse(Camera.main.WorldToScreenPoint(stage.Tray[1].transform.position), true);
		stage.Frames(2);
		Assert.True(GameManager.Instance.SelectedPiece == null);
		Input.SetMouse(Vector3.zero, false);
		stage.Run("press Menu/Play");

		// The same hold, with no panel open, does select the piece.
		Input.SetMouse(Camera.main.WorldToScreenPoint(stage.Tray[1].transform.position), true);
		stage.Frames(2);
		Assert.True(GameManager.Instance.SelectedPiece != null);
		// Opening the menu while a piece is held is ignored, even after the button is released and
		// the frames have settled.
		stage.Buttons["Menu/MenuOpen"].onClick.Invoke();
		Input.SetMouse(Vector3.zero, false);
		stage.Frames(Stage.SettleFrames);
		Assert.False(MenuUI.Visible);
	}

	[Fact]
	public void OnlyAStored1ReadsAsOn()
	{
		Play.FreshData();
		// With no stored value the default of 1 counts as on; stored values of 0, 2 and -1 all
		// read as off.
		Assert.True(GameSettings.GetEnabled(GameSettings.strSound, 1));
		foreach (int stored in new[] { 0, 2, -1 })
		{
			PlayerPrefs.SetInt(GameSettings.strSound, stored);
			Assert.False(GameSettings.EnabledSounds());
		}
		PlayerPrefs.SetInt(GameSettings.strSound, 1);
		Assert.True(GameSettings.EnabledSounds());
	}
}
