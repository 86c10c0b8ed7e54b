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
        GameCtrl.gameLevel = level;
        GameCtrl.initHintCount = 1;
        PlayerPrefs.SetInt("PLAY_COUNT_1", firstPlay ? 0 : 1);
        PlayerPrefs.SetInt("SMALL_LETTER", 0);
        Program.Start();
    }

    private static void Run(params string[] commands)
    {
        foreach (string command in commands) Program.Command(command);
    }

    private static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

    private static bool Shown(string name) => GameObject.Find(name) != null;

    private static string Letter(int row, int column) => BoardCtrl.board[row, column].GetComponent<LetterCtrl>().letter;

    /// <summary>The first and last cell of the word on a straight line of the board, or null.</summary>
    private static int[] Locate(string word)
    {
        int side = BoardCtrl.board.GetLength(0), last = word.Length - 1;
        for (int r = 0; r < side; r++)
            for (int c = 0; c < side; c++)
                for (int dr = -1; dr <= 1; dr++)
                    for (int dc = -1; dc <= 1; dc++)
                    {
                        int er = r + dr * last, ec = c + dc * last;
                        if ((dr != 0 || dc != 0) && er >= 0 && ec >= 0 && er < side && ec < side
                            && Enumerable.Range(0, word.Length).All(i => Letter(r + dr * i, c + dc * i) == word[i].ToString()))
                            return new[] { r, c, er, ec };
                    }
        return null;
    }

    private static void Find(string word)
    {
        int[] cells = Locate(word);
        Run($"drag {cells[0]} {cells[1]} {cells[2]} {cells[3]}");
    }

    private static string[] Words => BoardCtrl.gameWords.Cast<string>().ToArray();

    [Fact]
    public void StartLevel_OneHasAFiveByFiveBoardAndSixWordsOnIt()
    {
        Play(1);
        Assert.Equal(new[] { 5, 5 }, new[] { BoardCtrl.board.GetLength(0), BoardCtrl.board.GetLength(1) });
        Assert.All(BoardCtrl.board.Cast<GameObject>(), cell => Assert.Matches("^[A-Z]$", cell.GetComponent<LetterCtrl>().letter));
        Assert.Equal(6, Words.Length);
        Assert.All(Words, word => Assert.InRange(word.Length, 3, 5));
        Assert.All(Words, word => Assert.NotNull(Locate(word)));
        Assert.Equal(string.Join("  ", Words) + "  ", Text("WordText"));
        Assert.Equal("0 / 6", Text("TxtCount"));
        Assert.Equal("1", Text("TxtLevel"));
    }

    [Fact]
    public void BoardRule_SideCountLengthsLinesAndNoWordInsideAnother_AtEveryLevel()
    {
        int[] count = { 0, 6, 8, 10, 12, 14, 16, 18, 20, 24 }, min = { 0, 3, 3, 4, 5, 5, 6, 6, 6, 6 };
        for (int level = 1; level <= 9; level++)
        {
            Play(level);
            Assert.Equal(level + 4, BoardCtrl.board.GetLength(0));
            Assert.Equal(count[level], Words.Distinct().Count());
            Assert.All(Words, word => Assert.InRange(word.Length, min[level], level + 4));
            Assert.All(Words, word => Assert.NotNull(Locate(word)));
            Assert.All(Words, word => Assert.Single(Words, other => other.Contains(word)));
        }
    }
}
