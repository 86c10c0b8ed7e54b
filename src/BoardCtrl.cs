/*
 * Builds a square word-search board of (GameCtrl.gameLevel + 4) letter cells per side and hides a
 * level-dependent number of dictionary words in it. Start reads the saved letter case, creates the
 * grid (initBoard), places words (getWord) and fills every remaining empty cell with a random
 * letter (fillBoard); that order matters because fillBoard only touches cells without a sprite.
 * Word placement lets a new word cross earlier ones only where their letters agree, swapping in
 * another dictionary word that fits the letters already on the path. The public static lists and
 * board are shared with other classes, and changeLetter keeps cells, gameWords and correctWords in
 * the same case.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using UnityEngine;
using UnityEngine.UI;

public class BoardCtrl : MonoBehaviour
{
    public static ArrayList gameWords;
    public static ArrayList gameWordsObject;
    public static ArrayList correctWords;
    public static GameObject[,] board;
    public GameObject letter;
    public Text wordText;

    private int boardWidth;
    private int boardHeight;

    /// <summary>
    /// Indexed by board size (5 to 13 for levels 1 to 9), giving each cell's scale.
    /// </summary>
    private float[] LETTER_SIZE = new float[] { 0, 0, 0, 0, 0, 0.6f, 0.55f, 0.47f, 0.4f, 0.36f, 0.32f, 0.28f, 0.26f, 0.24f };
    /// <summary>
    /// MIN_LENGTH, MAX_LENGTH and WORD_COUNT are indexed by level 1 to 9; MAX_LENGTH equals the
    /// board size, so any chosen word fits along a row, column or diagonal.
    /// </summary>
    private int[] MIN_LENGTH = new int[] { 0, 3, 3, 4, 5, 5, 6, 6, 6, 6 };
    private int[] MAX_LENGTH = new int[] { 0, 5, 6, 7, 8, 9, 10, 11, 12, 13 };
    private int[] WORD_COUNT = new int[] { 0, 6, 8, 10, 12, 14, 16, 18, 20, 24 };
    public static bool smallLetter;
    public Sprite imageSmallLetter;
    public Sprite imageBigLetter;

    void Start()
    {
        smallLetter = (PlayerPrefs.GetInt("SMALL_LETTER", 0) == 1);
        ShowLetterButton();
        gameWords = new ArrayList();
        gameWordsObject = new ArrayList();
        correctWords = new ArrayList();
        boardWidth = GameCtrl.gameLevel + 4;
        boardHeight = GameCtrl.gameLevel + 4;
        initBoard();
        getWord();
        fillBoard();
    }
    private void initBoard()
    {
        // The first index i is the row and sets the y position; the second index j is the column
        // and sets x. LetterCtrl.pos stores (i, j) in that order.
        board = new GameObject[boardHeight, boardWidth];

        for (int i = 0; i < boardHeight; i++)
        {
            for (int j = 0; j < boardWidth; j++)
            {
                board[i, j] = Instantiate(letter);
                SpriteRenderer boardSprite = board[i, j].GetComponent<SpriteRenderer>();
                boardSprite.color = new Color(0.9f, 0.9f, 0.9f, 1);

                // The grid is centred on the origin; for size 5, span = 5 - 0.3 + 0 = 4.7 and step
                // = 4.7 / 4 = 1.175, so cells run from -2.35 to 2.35. For size 13, span = 5 - 0.12
                // + 0.32 = 5.2 and step is about 0.433.
                float spanWidth = (5 - LETTER_SIZE[boardWidth] / 2) + (boardWidth - 5) * 0.04f;
                float spanHeight = (5 - LETTER_SIZE[boardHeight] / 2) + (boardHeight - 5) * 0.04f;

                float betweenX = spanWidth / (boardWidth - 1);
                float betweenY = spanHeight / (boardHeight - 1);
                boardSprite.transform.position = new Vector2(spanWidth / 2 * -1 + betweenX * j, spanHeight / 2 * -1 + betweenY * i);
                boardSprite.transform.localScale = new Vector2(LETTER_SIZE[boardWidth], LETTER_SIZE[boardHeight]);

                board[i, j].GetComponent<LetterCtrl>().pos = new Vector2(i, j);
            }
        }
    }
    private void fillBoard()
    {
        for (int i = 0; i < boardHeight; i++)
        {
            for (int j = 0; j < boardWidth; j++)
            {
                if (board[i, j].GetComponent<SpriteRenderer>().sprite == null)
                {
                    // Range with ints excludes the upper bound, so target is 0 to 25; adding 65 or
                    // 97 gives 'A' to 'Z' or 'a' to 'z', e.g. target 2 gives "C" and sprite
                    // "Alphabet_2", or "c" and "Alphabet_s2".
                    int target = UnityEngine.Random.Range(0, 26);
                    board[i, j].GetComponent<LetterCtrl>().letter = Convert.ToString(Convert.ToChar(target + (smallLetter ? 97 : 65)));
                    string fileLocation = "Images/English/Alphabet_" + (smallLetter ? "s" : "") + target;
                    board[i, j].GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(fileLocation);
                }
            }
        }
    }

    /// <summary>
    /// Empties every cell so textHandle reads it as a blank and fillBoard refills it.
    /// </summary>
    private void clearBoard()
    {
        for (int i = 0; i < boardHeight; i++)
        {
            for (int j = 0; j < boardWidth; j++)
            {
                board[i, j].GetComponent<SpriteRenderer>().sprite = null;
                board[i, j].GetComponent<LetterCtrl>().letter = "";
            }
        }
    }
    private void getWord()
    {
        // Every dictionary line whose length falls within the level's range is kept in the current
        // case; at least one such word must exist, since an empty list makes the indexing below
        // throw.
        StringReader stringReader = new StringReader((Resources.Load("Data/English/Dictionary", typeof(TextAsset)) as TextAsset).text);

        int minLength = MIN_LENGTH[GameCtrl.gameLevel];
        int maxLength = MAX_LENGTH[GameCtrl.gameLevel];
        int wordCount = WORD_COUNT[GameCtrl.gameLevel];

        //파일로 부터 문제 타당성 검사하여 ArrayList에 저장
        ArrayList cutWords_Sum = new ArrayList();
        string word = null;

        do
        {
            word = stringReader.ReadLine();
            if (word != null && word.Length <= maxLength && word.Length >= minLength)
            {
                if (smallLetter) word = word.ToLower();
                else word = word.ToUpper();
                cutWords_Sum.Add(word);
            }
        } while (word != null);

        int cnt = 0;

        //퍼즐 생성
        do
        {
            // After more than 1000 attempts the board and chosen words are discarded and placement
            // starts over from an empty grid.
            if(cnt++ > 1000)
            {
                cnt = 0;
                clearBoard();
                gameWords.Clear();
                gameWordsObject.Clear();
                Debug.Log("%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%");
            }

            int random = UnityEngine.Random.Range(0, cutWords_Sum.Count);
            string pickedWord = (string)cutWords_Sum[random];

            //중복단어 skip
            if (gameWords.Contains(pickedWord)) continue;

            WordInfo palabra = new WordInfo(pickedWord);
            // WordInfo already picked a random direction and a start cell where a word of this
            // length fits; "get" reads what is on that path, with blanks as spaces.
            string pathLetters = textHandle("get", palabra);

            // When the path already holds letters, the picked word is replaced by a dictionary
            // word of the same length that agrees with them, so the start cell and direction still
            // fit; a blank path keeps the picked word.
            if (pathLetters.Trim() != "")
            {
                palabra.word = findWord(cutWords_Sum, pathLetters);
                cnt++;

                if (palabra.word == "" || gameWords.Contains(palabra.word))
                {
                    continue;
                }
            }
            bool flag = false;
            // A word is rejected when it contains, or is contained in, any word already placed.
            for (int i = 0; i < gameWords.Count; i++)
            {
                if (((string)gameWords[i]).IndexOf(palabra.word) > -1 || palabra.word.IndexOf((string)gameWords[i]) > -1)
                {
                    flag = true;
                    break;
                }
            }
            if (flag) continue;
            // Only now is the word written onto the board and recorded in both lists, keeping
            // gameWords and gameWordsObject in the same order.
            textHandle("set", palabra);
            gameWords.Add(palabra.word);
            gameWordsObject.Add(palabra);
            Debug.Log("전체 : " + cutWords_Sum.Count);
        }
        while (gameWords.Count < wordCount);

        displayText();
        GameCtrl.txtCount.text = "0 / " + gameWords.Count;
    }

    //Chat라벨에 단어 출력
    public void displayText()
    {
        string s = "";

        for (int i = 0; i < gameWords.Count; i++)
        {
            if (correctWords.Contains(gameWords[i]))
            {
                s += "<color='#808080ff'>" + gameWords[i] + "  </color>";
            }
            else
            {
                s += gameWords[i] + "  ";
            }
        }

        wordText.GetComponent<Text>().text = s;
    }

    //단어 찾기
    private string findWord(ArrayList allWords, string s)
    {
        int random = UnityEngine.Random.Range(0, allWords.Count);
        for (int i = random; i < allWords.Count; i++)
        {
            string w = (string)allWords[i];
            if (matchWord(w, s))
            {
                return w;
            }
        }
        for (int i = 0; i < random; i++)
        {
            string w = (string)allWords[i];
            if (matchWord(w, s))
            {
                return w;
            }
        }
        return "";
    }

    //일치 단어 비교[알파벳 완전일치,띄어쓰기는 예외]
    private bool matchWord(string dic, string old)
    {
        if (dic.Length == old.Length)
        {
            for (int i = 0; i < old.Length; i++)
            {
                if (old[i] != ' ' && old[i] != dic[i])
                {
                    return false;
                }
            }
            return true;
        }
        else return false;
    }

    /// <summary>
    /// 보드상에 단어 처리
    /// get:보드상 글자 리턴
    /// set:보드상에 단어 설정
    /// </summary>
    private string textHandle(string type, WordInfo wordInfo)
    {
        int direction = wordInfo.direction; int x = wordInfo.x; int y = wordInfo.y; string word = wordInfo.word;

        string pathLetters = "";
        for (int i = 0; i < word.Length; i++)
        {
            pathLetters += (board[x, y].GetComponent<LetterCtrl>().letter == "" ? " " : board[x, y].GetComponent<LetterCtrl>().letter);
            //Board에 적용
            if (type == "set")
            {
                board[x, y].GetComponent<LetterCtrl>().letter = Convert.ToString(word[i]);
                int ascii = Convert.ToInt32(word[i]);
                string fileLocation = "Images/English/Alphabet_" + (smallLetter ? "s" : "") + (ascii - (smallLetter ? 97 : 65));
                board[x, y].GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(fileLocation);
            }

            //다음 방향으로 이동
            if (direction == 1) x--;
            else if (direction == 2) { x--; y--; }
            else if (direction == 3) y--;
            else if (direction == 4) { x++; y--; }
            else if (direction == 5) x++;
            else if (direction == 6) { x++; y++; }
            else if (direction == 7) y++;
            else if (direction == 8) { x--; y++; }
        }
        return pathLetters;
    }

    //소문자,대문자 변경
    public void changeLetter()
    {
        smallLetter = !smallLetter;
        PlayerPrefs.SetInt("SMALL_LETTER", smallLetter ? 1 : 0);
        for (int i = 0; i < boardHeight; i++)
        {
            for (int j = 0; j < boardWidth; j++)
            {
                string newAlpha = Convert.ToString(Convert.ToChar(Convert.ToInt32(board[i, j].GetComponent<LetterCtrl>().letter[0]) + (smallLetter ? 32 : -32)));
                board[i, j].GetComponent<LetterCtrl>().letter = newAlpha;
                int ascii = Convert.ToInt32(newAlpha[0]);
                string fileLocation = "Images/English/Alphabet_" + (smallLetter ? "s" : "") + (ascii - (smallLetter ? 97 : 65));
                board[i, j].GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(fileLocation);
            }
        }

        // gameWordsObject is not converted, which is why hint normalizes each word's case before
        // checking correctWords.
        for (int i = 0; i < gameWords.Count; i++)
        {
            if (smallLetter)
                gameWords[i] = ((string)gameWords[i]).ToLower();
            else
                gameWords[i] = ((string)gameWords[i]).ToUpper();
        }
        for (int i = 0; i < correctWords.Count; i++)
        {
            if (smallLetter)
                correctWords[i] = ((string)correctWords[i]).ToLower();
            else
                correctWords[i] = ((string)correctWords[i]).ToUpper();
        }

        displayText();
        ShowLetterButton();
    }

    /// <summary>
    /// Shows the sprite for the other case, the one the button switches to.
    /// </summary>
    public void ShowLetterButton()
    {
        if (smallLetter)
            GameObject.Find("BtnLetter").GetComponent<Image>().sprite = imageBigLetter;
        else
            GameObject.Find("BtnLetter").GetComponent<Image>().sprite = imageSmallLetter;
    }
    /// <summary>
    /// Plays the animation on the start cell of the first placed word not yet found and spends one
    /// hint; when every word is found, nothing plays and no hint is spent. With no hints left it
    /// asks GameCtrl to offer more.
    /// </summary>
    public void hint()
    {
        if (GameCtrl.hintCount > 0)
        {
            WordInfo w = null;
            for (int i = 0; i < gameWordsObject.Count; i++)
            {
                string ww = ((WordInfo)gameWordsObject[i]).word;
                if (smallLetter) ww = ww.ToLower();
                else ww = ww.ToUpper();

                if (!correctWords.Contains(ww))
                {
                    w = (WordInfo)gameWordsObject[i];
                    break;
                }
            }
            if (w != null)
            {
                board[w.x, w.y].GetComponent<Animation>().Play("LetterAnimation");
                GameCtrl.hintCount--;
                GameCtrl.txtHintCount.text = GameCtrl.hintCount.ToString();
            }
        }
        else
        {
            GetComponent<GameCtrl>().moreHintShow();
        }
    }
    class WordInfo
    {
        public string word;        //단어
        public int direction;      //방향
        public int x;              //배치 위치
        public int y;              //배치 위치

        //랜덤한 워드 셔플링 가능하게 초기화
        public WordInfo(string s)
        {
            this.word = s;
            this.direction = UnityEngine.Random.Range(1, 9);
            int sourceX = 0; int limitX = 0;
            int sourceY = 0; int limitY = 0;

            //랜덤 방향과 진행 거리 결정
            int boardMaxLocationIndex = GameCtrl.gameLevel + 3;
            if (direction == 1)
            {
                sourceX = s.Length - 1; limitX = boardMaxLocationIndex;
                sourceY = 0; limitY = boardMaxLocationIndex;
            }
            else if (direction == 2)
            {
                sourceX = s.Length - 1; limitX = boardMaxLocationIndex;
                sourceY = s.Length - 1; limitY = boardMaxLocationIndex;
            }
            else if (direction == 3)
            {
                sourceX = 0; limitX = boardMaxLocationIndex;
                sourceY = s.Length - 1; limitY = boardMaxLocationIndex;
            }
            else if (direction == 4)
            {
                sourceX = 0; limitX = GameCtrl.gameLevel + 4 - s.Length;
                sourceY = s.Length - 1; limitY = boardMaxLocationIndex;
            }
            else if (direction == 5)
            {
                sourceX = 0; limitX = GameCtrl.gameLevel + 4 - s.Length;
                sourceY = 0; limitY = boardMaxLocationIndex;
            }
            else if (direction == 6)
            {
                sourceX = 0; limitX = GameCtrl.gameLevel + 4 - s.Length;
                sourceY = 0; limitY = GameCtrl.gameLevel + 4 - s.Length;
            }
            else if (direction == 7)
            {
                sourceX = 0; limitX = boardMaxLocationIndex;
                sourceY = 0; limitY = GameCtrl.gameLevel + 4 - s.Length;
            }
            else if (direction == 8)
            {
                sourceX = s.Length - 1; limitX = boardMaxLocationIndex;
                sourceY = 0; limitY = GameCtrl.gameLevel + 4 - s.Length;
            }
            //지정범위에서 시작위치 x,y 잡아줌
            this.x = UnityEngine.Random.Range(sourceX, limitX + 1);
            this.y = UnityEngine.Random.Range(sourceY, limitY + 1);
        }
    }
}
