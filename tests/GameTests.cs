/*
 * Drives the word-search game through Program's text commands and checks board building, word
 * finding, timing, pausing, hints, letter case, level buttons, ads, the guide and leaderboards. It
 * reads results from UI texts, sprites, sounds, PlayerPrefs and the static BoardCtrl and GameCtrl
 * fields. Each test begins with Play, which sets the level and saved counters before
 * Program.Start. Run then feeds commands such as "drag r c r c", "click name", "wait seconds" and
 * "key escape" in order. Locate and Find turn a word into a drag by scanning the board for it.
 * Screen captures what commands print to the console.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game keeps statics, as Unity does, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>A new start of the game at the level, past the first-play guide unless asked.</summary>
    private static void Play(int level, bool firstPlay = false)
    {
        // gameLevel has to be set before Program.Start, which builds the board for it. With
        // initHintCount 1, one hint brings HintCount to "0".
        GameCtrl.gameLevel = level;
        GameCtrl.initHintCount = 1;
        // A PLAY_COUNT_1 of 0 means level one was never cleared, which makes the guide appear on
        // levels one and two. Clearing level one raises the count from 1 to 2.
        PlayerPrefs.SetInt("PLAY_COUNT_1", firstPlay ? 0 : 1);
        // 0 starts the game in capitals. The letter-case choice is saved and carries into later
        // levels, so each test resets it.
        PlayerPrefs.SetInt("SMALL_LETTER", 0);
        Program.Start();
    }

    private static void Run(params string[] commands)
    {
        foreach (string command in commands) Program.Command(command);
    }

    /// <summary>
    /// Shown relies on GameObject.Find returning null for an object that is not present, so calling
    /// Text on a hidden object dereferences null and throws.
    /// </summary>
    private static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

    private static bool Shown(string name) => GameObject.Find(name) != null;

    /// <summary>
    /// The board is indexed [row, column], and each cell's LetterCtrl holds a one-character string.
    /// </summary>
    private static string Letter(int row, int column) => BoardCtrl.board[row, column].GetComponent<LetterCtrl>().letter;

    /// <summary>The first and last cell of the word on a straight line of the board, or null.</summary>
    private static int[] Locate(string word)
    {
        // The side is read from dimension 0 alone, so this assumes a square board.
        int side = BoardCtrl.board.GetLength(0), last = word.Length - 1;
        for (int r = 0; r < side; r++)
            for (int c = 0; c < side; c++)
                for (int dr = -1; dr <= 1; dr++)
                    for (int dc = -1; dc <= 1; dc++)
                    {
                        // This is the end cell for direction (dr, dc). For example, a three-letter
                        // word from (2,2) in direction (1,-1) ends at (4,0).
                        int er = r + dr * last, ec = c + dc * last;
                        // The zero direction is skipped. Checking only the end cell is enough: the
                        // start is on the board and the steps are straight, so every middle cell
                        // is on it too. The letter comparison is case-sensitive, and the first
                        // match in row, column, then direction order wins.
                        if ((dr != 0 || dc != 0) && er >= 0 && ec >= 0 && er < side && ec < side
                            && Enumerable.Range(0, word.Length).All(i => Letter(r + dr * i, c + dc * i) == word[i].ToString()))
                            return new[] { r, c, er, ec };
                    }
        // A word not on the board gives null, and Find would then fail on cells[0].
        return null;
    }

    private static void Find(string word)
    {
        int[] cells = Locate(word);
        // The drag arguments are start row, start column, end row and end column.
        Run($"drag {cells[0]} {cells[1]} {cells[2]} {cells[3]}");
    }

    /// <summary>
    /// Cast&lt;string&gt; reads gameWords in list order, so Words[0] is the first listed word.
    /// </summary>
    private static string[] Words => BoardCtrl.gameWords.Cast<string>().ToArray();

    /// <summary>
    /// This is the name of the clip last played on the main object, such as "good" or "bad".
    /// </summary>
    private static string Sound => Program.main.GetComponent<AudioSource>().played.name;

    /// <summary>
    /// This Text shows the word just found and is emptied by a bad drag.
    /// </summary>
    private static GameObject SelectingText => GameObject.Find("SelectingChar").transform.Find("Text").gameObject;

    /// <summary>
    /// Found words keep their line, so this counts lines left on the board.
    /// </summary>
    private static int Lines => Engine.objects.Count(o => o.GetComponent<LineRenderer>() != null);

    private static string Sprite(string button) => GameObject.Find(button).GetComponent<Image>().sprite.name;

    /// <summary>What the commands print on the screen.</summary>
    private static string Screen(params string[] commands)
    {
        TextWriter screen = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            Run(commands);
        }
        finally
        {
            // Restoring in finally keeps a failing command from leaving the console redirected for
            // later tests.
            Console.SetOut(screen);
        }
        return output.ToString();
    }

    [Fact]
    public void StartLevel_OneHasAFiveByFiveBoardAndSixWordsOnIt()
    {
        Play(1);
        Assert.Equal(new[] { 5, 5 }, new[] { BoardCtrl.board.GetLength(0), BoardCtrl.board.GetLength(1) });
        Assert.All(BoardCtrl.board.Cast<GameObject>(), cell => Assert.Matches("^[A-Z]$", cell.GetComponent<LetterCtrl>().letter));
        Assert.Equal(6, Words.Length);
        Assert.All(Words, word => Assert.InRange(word.Length, 3, 5));
        Assert.All(Words, word => Assert.NotNull(Locate(word)));
        // Every word, the last one included, is followed by two spaces.
        Assert.Equal(string.Join("  ", Words) + "  ", Text("WordText"));
        Assert.Equal("0 / 6", Text("TxtCount"));
        Assert.Equal("1", Text("TxtLevel"));
    }

    [Fact]
    public void BoardRule_SideCountLengthsLinesAndNoWordInsideAnother_AtEveryLevel()
    {
        // Both tables are indexed by level, and slot 0 is unused. For example, level 4 expects 12
        // words of length 5 to 8 on an 8-by-8 board.
        int[] count = { 0, 6, 8, 10, 12, 14, 16, 18, 20, 24 }, min = { 0, 3, 3, 4, 5, 5, 6, 6, 6, 6 };
        for (int level = 1; level <= 9; level++)
        {
            Play(level);
            Assert.Equal(level + 4, BoardCtrl.board.GetLength(0));
            Assert.Equal(count[level], Words.Distinct().Count());
            Assert.All(Words, word => Assert.InRange(word.Length, min[level], level + 4));
            Assert.All(Words, word => Assert.NotNull(Locate(word)));
            // Single requires that each word is contained only in itself. This rules out
            // duplicates and words hidden inside longer ones.
            Assert.All(Words, word => Assert.Single(Words, other => other.Contains(word)));
        }
    }

    [Fact]
    public void FindWord_GoodCountsGreysAndKeepsItsLine_AgainOrOffTheListIsBad()
    {
        Play(1);
        string word = Words[0];
        Find(word);
        Assert.Equal("1 / 6", Text("TxtCount"));
        // A found word is wrapped in a grey color tag in the list.
        Assert.Contains("<color='#808080ff'>" + word + "  </color>", Text("WordText"));
        Assert.Equal("good", Sound);
        Assert.Equal("SelectingWordAnim", SelectingText.GetComponent<Animation>().played);
        Assert.Equal(word, SelectingText.GetComponent<Text>().text);
        Assert.Equal(1, Lines);

        // Dragging an already found word again and dragging a single cell at (0,0) both count as
        // bad. The count, the selecting text and the line count stay unchanged.
        foreach (string again in new[] { "find", "drag 0 0 0 0" })
        {
            if (again == "find") Find(word);
            else Run(again);
            Assert.Equal("bad", Sound);
            Assert.Equal("1 / 6", Text("TxtCount"));
            Assert.Equal("", SelectingText.GetComponent<Text>().text);
            Assert.Equal(1, Lines);
        }
    }

    [Fact]
    public void Drag_FromTheMiddleFindsALineInEachOfTheEightDirections()
    {
        Play(1);
        for (int dr = -1; dr <= 1; dr++)
            for (int dc = -1; dc <= 1; dc++)
            {
                if (dr == 0 && dc == 0) continue;
                // Three cells from the centre, stepping by at most 2, stay within rows and columns
                // 0 to 4.
                string line = Letter(2, 2) + Letter(2 + dr, 2 + dc) + Letter(2 + 2 * dr, 2 + 2 * dc);
                BoardCtrl.gameWords.Clear();
                BoardCtrl.correctWords.Clear();
                BoardCtrl.gameWords.AddRange(new[] { line, "UNPLACED" });
                Run($"drag 2 2 {2 + 2 * dr} {2 + 2 * dc}");
                // Only the line itself should be recorded, which shows the drag read cells in
                // direction (dr, dc).
                Assert.Equal(new object[] { line }, BoardCtrl.correctWords.ToArray());
            }
    }

    [Fact]
    public void ClearLevel_ShowsTimeAndNoBestYet_SavesTheRecordAndSendsItToTheLeaderboard()
    {
        Play(1);
        PlayerPrefs.SetFloat("BEST_RECORD_1", 0);
        Run("wait 2");
        foreach (string word in Words) Find(word);
        Assert.False(Shown("nextLevel"));
        // The result screen waits 0.8 seconds after the last find instead of appearing at once.
        Run("wait 0.8");
        Assert.True(Shown("nextLevel"));
        Assert.True(Shown("newImage"));
        Assert.Equal("00:03", Text("timer"));
        // "~~:~~" is shown when the saved best is 0.
        Assert.Equal("~~:~~", Text("bestTimer"));
        Assert.InRange(PlayerPrefs.GetFloat("BEST_RECORD_1", 0), 3.7f, 3.9f);
        Assert.Equal(2, PlayerPrefs.GetInt("PLAY_COUNT_1", 0));
        Assert.Contains("YOUR_LEADERBOARD_ID_1 3", Screen("click SpecialShowLeaderBoard 1"));
    }

    [Fact]
    public void BestTime_ASlowerClearIsNoRecord_AFasterOneIs()
    {
        // A best of 2 is faster than this run, so it is kept and "newImage" stays hidden. A best
        // of 100 is slower, so the run replaces it, and 100 seconds formats as "01:40".
        foreach (float best in new[] { 2f, 100f })
        {
            Play(1);
            PlayerPrefs.SetFloat("BEST_RECORD_1", best);
            Run("wait 1");
            foreach (string word in Words) Find(word);
            Run("wait 0.8");
            Assert.Equal(best == 2f ? "00:02" : "01:40", Text("bestTimer"));
            Assert.Equal(best == 100f, Shown("newImage"));
            Assert.Equal(best == 2f ? 2f : 2.8f, PlayerPrefs.GetFloat("BEST_RECORD_1", 0), 0.01f);
        }
    }

    [Fact]
    public void TimerAndPause_PauseStopsTimeAndDrags_PressingAgainResumes()
    {
        Play(1);
        // Whole seconds are shown, so 5.5 seconds reads "00:05".
        Run("wait 5.5");
        Assert.Equal("00:05", Text("TxtTimer"));
        Run("click pauseGame", "wait 10");
        Assert.True(Shown("pauseScreen"));
        Assert.Equal("imageStart", Sprite("BtnPause"));
        Find(Words[0]);
        Assert.Equal("00:05", Text("TxtTimer"));
        Assert.Equal("0 / 6", Text("TxtCount"));
        Run("click pauseGame", "wait 1");
        Assert.False(Shown("pauseScreen"));
        Assert.Equal("imagePause", Sprite("BtnPause"));
        // 5.5 plus 1 gives "00:06"; the 10 seconds spent paused do not count.
        Assert.Equal("00:06", Text("TxtTimer"));
        Find(Words[0]);
        Assert.Equal("1 / 6", Text("TxtCount"));
    }

    [Fact]
    public void Hint_MarksTheFirstLetterOfTheFirstUnfoundWord_WithNoneLeftOffersMore()
    {
        Play(1);
        Find(Words[0]);
        Run("click hint");
        // Exactly one cell must have played LetterAnimation.
        GameObject marked = Assert.Single(BoardCtrl.board.Cast<GameObject>(), c => c.GetComponent<Animation>().played == "LetterAnimation");
        // Words[0] is already found, so the hint goes to Words[1].
        Assert.Equal(Words[1][0].ToString(), marked.GetComponent<LetterCtrl>().letter);
        Assert.Equal("0", Text("HintCount"));
        Run("click hint");
        Assert.True(Shown("moreHintPopup"));
        Run("click moreHintNo");
        Assert.False(Shown("moreHintPopup"));
    }

    [Fact]
    public void MoreHints_OneWatchedAdAfterALevelChangeGivesOneHint_ThenNoMoreInThatLevel()
    {
        Play(1);
        // After a level change, two hints open the popup and watching the ad leaves HintCount at
        // "2". A second ad request on the same level is refused.
        Run("click btnNextClick", "click hint", "click hint", "click moreHintYes");
        Assert.Equal("2", Text("HintCount"));
        Run("click moreHintShow");
        Assert.Equal("No more hints.", Text("messageText"));
        Run("click messagePopOk");
        Assert.False(Shown("messagePopup"));
        Run("click btnNextClick");
        Assert.Equal("2", Text("HintCount"));

        // With initHintCount raised to 3, another yes on the same level shows "3".
        GameCtrl.initHintCount = 3;
        Run("click moreHintYes");
        Assert.Equal("3", Text("HintCount"));
    }

    [Fact]
    public void MoreHints_WithNoAdLoaded_SaysSo()
    {
        // AD_TEST is read while the game starts. Clearing it in finally keeps other tests on the
        // default.
        Environment.SetEnvironmentVariable("AD_TEST", "0");
        try
        {
            Play(1);
        }
        finally
        {
            Environment.SetEnvironmentVariable("AD_TEST", null);
        }
        Run("click hint", "click hint");
        Assert.Equal("No more ads.   Please try again.", Text("messageText"));
        Assert.False(Shown("moreHintPopup"));
    }

    [Fact]
    public void LetterCase_SwitchesBoardListAndFoundWords_AndStaysForTheNextLevel()
    {
        Play(1);
        string word = Words[0];
        Find(word);
        Run("click changeLetter");
        Assert.All(BoardCtrl.board.Cast<GameObject>(), cell => Assert.Matches("^[a-z]$", cell.GetComponent<LetterCtrl>().letter));
        Assert.StartsWith("<color='#808080ff'>" + word.ToLower() + "  </color>", Text("WordText"));
        Assert.Equal(1, PlayerPrefs.GetInt("SMALL_LETTER", 0));
        Assert.Equal("imageBigLetter", Sprite("BtnLetter"));
        Find(Words[1]);
        Assert.Equal("2 / 6", Text("TxtCount"));
        Run("click btnNextClick");
        Assert.All(Words, w => Assert.Equal(w.ToLower(), w));
        Assert.Equal(BoardCtrl.board[0, 0].GetComponent<LetterCtrl>().letter.ToLower(), BoardCtrl.board[0, 0].GetComponent<LetterCtrl>().letter);
    }

    [Fact]
    public void Levels_EachButtonLoadsItsLevelWithinOneToNine()
    {
        (int from, string click, int to)[] presses =
        {
            (3, "btnNextClick", 4), (9, "btnNextClick", 9), (2, "levelComplate", 3), (9, "levelComplate", 9),
            (4, "btnPrevClick", 3), (1, "btnPrevClick", 1), (5, "restartGame", 5), (5, "selectBtnYes", 5),
            (1, "selectBtn9", 9),
        };
        // The expected levels show Next and Complete stopping at 9, Previous stopping at 1, and
        // restart or yes keeping the level.
        foreach ((int from, string click, int to) in presses)
        {
            Play(from);
            Run("click " + click);
            Assert.Equal(to.ToString(), Text("TxtLevel"));
            Assert.Equal(to + 4, BoardCtrl.board.GetLength(0));
        }
        Run("click selectLevelShow");
        Assert.True(Shown("selectLevelPopup"));
        Run("click selectBtnNo");
        Assert.False(Shown("selectLevelPopup"));
    }

    [Fact]
    public void RestartAd_PlayTimeAddsUpOverRestarts_PastFourHundredTwentySecondsTheAdShows()
    {
        Play(1);
        // 421 seconds passes the 420 limit. The following 400 does not show the ad, so the total
        // starts over after an ad, and 30 more reaches 430.
        Assert.Contains("[InterstitialAd", Screen("wait 421", "click btnRestartClick"));
        Assert.DoesNotContain("[InterstitialAd", Screen("wait 200", "click btnRestartClick", "wait 200", "click btnRestartClick"));
        Assert.Contains("[InterstitialAd", Screen("wait 30", "click btnRestartClick"));
    }

    [Fact]
    public void HomeAndBackKey_LoadTheIntroScene_EvenWhilePaused()
    {
        Play(1);
        Run("click btnHomeClick");
        // Program.scene holds the scene loaded at the end of the frame.
        Assert.Equal("IntroScene", Program.scene);
        Play(1);
        Run("click pauseGame", "key escape");
        Assert.Equal("IntroScene", Program.scene);
    }

    [Fact]
    public void Guide_OnLevelsOneAndTwoUntilLevelOneIsCleared_HoldsTimerAndDragsThreeSeconds()
    {
        Play(1, firstPlay: true);
        Assert.True(Shown("guide"));
        // For about three seconds, the guide holds the timer and ignores drags. A find at 2.9
        // seconds is dropped, while one a second later counts.
        Run("wait 2.9");
        Find(Words[0]);
        Assert.Equal("0 / 6", Text("TxtCount"));
        Assert.Equal("00:00", Text("TxtTimer"));
        Run("wait 1");
        Find(Words[0]);
        Assert.Equal("1 / 6", Text("TxtCount"));

        // The guide appears on level 2 before level one is cleared. It does not appear on level 3,
        // or on level one once cleared.
        foreach ((int level, bool firstPlay, bool guide) in new[] { (2, true, true), (3, true, false), (1, false, false) })
        {
            Play(level, firstPlay);
            Assert.Equal(guide, Shown("guide"));
        }
    }

    [Fact]
    public void Leaderboards_SendSignsInWhenSignedOut_ShowOneOrAll_SignOut()
    {
        Play(1);
        Run("click SignOut");
        Assert.False(Social.localUser.authenticated);
        // Sending a score while signed out signs the user in first.
        Run("click SendBoardScore 77 5");
        Assert.True(Social.localUser.authenticated);
        Assert.Contains("YOUR_LEADERBOARD_ID_5 77", Screen("click SpecialShowLeaderBoard 5"));
        Run("click SignOut");
        Assert.Contains("YOUR_LEADERBOARD_ID_5 77", Screen("click ShowLeaderBoard"));
        Run("click SignOut", "click loginGoogle");
        Assert.True(Social.localUser.authenticated);
    }
}
