/*
 * Runs one round of a Unity word-search game. It turns a touch drag from one letter cell to
 * another into a straight run of cells in one of eight directions, then checks the spelled string
 * against BoardCtrl.gameWords. Level, hint counts and the ad timer are static so they survive
 * scene reloads, and every level change just edits gameLevel and reloads MainScene, after which
 * Start rebuilds the round from those statics. Update reads BoardCtrl.board, so the board must be
 * filled before the first touch. The timer and all touch handling stop while isPause is set, which
 * popups, the guide coroutine and the level-clear coroutine all do.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameCtrl : MonoBehaviour
{

	/// <summary>
	/// Static so it carries across reloads; it indexes LINE_WIDTH and fixes the grid side at
	/// gameLevel+4 in the drag walk, and the level buttons keep it within 1..maxLevel.
	/// </summary>
	public static int gameLevel = 1;
	public static int maxLevel = 9;
	/// <summary>
	/// hintCount is reset to initHintCount on every Start; initHintCount only grows, in adComplate,
	/// up to 3.
	/// </summary>
	public static int hintCount = 1;
	public static int initHintCount = 1;

	/// <summary>
	/// Letter GameObjects in the order they were walked from the start cell; joining their letters
	/// gives the candidate word.
	/// </summary>
	public ArrayList selectedObject;		// 선택된 Letter Objects

	public GameObject nextLevel;
	public GameObject pauseScreen;
	/// <summary>
	/// Screen position of the touch-down, used only to get the drag angle, while startPos is the
	/// board coordinate of the first letter taken from LetterCtrl.pos.
	/// </summary>
	private Vector2 startPoint;
	public LineRenderer lineRenderer;
	/// <summary>
	/// Line for the current drag; it is left on the board when the word is correct and destroyed
	/// when it is not.
	/// </summary>
	private LineRenderer line;
	private Vector2 startPos;
	private Vector2 endPos;

	/// <summary>
	/// Entry 0 is padding so the index equals the level; higher levels have more cells and get
	/// thinner lines, e.g. level 3 reads 0.56.
	/// </summary>
	private float[] LINE_WIDTH = {0,0.7f,0.63f,0.56f,0.48f,0.42f,0.39f,0.35f,0.33f,0.30f};
	private float startTime;
	/// <summary>
	/// Grows by Time.deltaTime only while not paused, so time spent in popups is not counted toward
	/// the record.
	/// </summary>
	private float spendTime;
	private float bestSpendTime;

	private bool dragging = false;

	private Text txtLevel;
	public static Text txtCount;
	public static Text txtTimer;

	public Sprite imagePause;
	public Sprite imageStart;
	public GameObject timer;
	public GameObject bestTimer;
	/// <summary>
	/// Checked in Update after the Escape test, so Escape still leaves the scene while paused.
	/// </summary>
	private bool isPause;
	public GameObject selectingChar;
	public GameObject newImage;
	public GameObject guide;

	public static Text txtHintCount;
	public GameObject moreHintPopup;
	public GameObject messagePopup;
	public Text messageText;

	public GameObject selectLevelPopup;

	/// <summary>
	/// Palette for the drag lines; the alpha of 100 stored here is replaced by 0.4 in the gradient
	/// built in Update.
	/// </summary>
	private Color32[] randomColor = {
		new Color32(102 , 102 , 0 , 100 ) , new Color32(153 , 153 , 0 , 100 ) , new Color32(204 , 204 , 0 , 100 ) , new Color32(255 , 255 , 0 , 100 ) , new Color32(0 , 0 , 102 , 100 ) , 
		new Color32(102 , 102 , 51 , 100 ) , new Color32(153 , 153 , 51 , 100 ) , new Color32(204 , 204 , 51 , 100 ) , new Color32(255 , 255 , 51 , 100 ) , new Color32(51 , 51 , 153 , 100 ) , 
		new Color32(102 , 102 , 153 , 100 ) , new Color32(153 , 153 , 102 , 100 ) , new Color32(204 , 204 , 102 , 100 ) , new Color32(255 , 255 , 102 , 100 ) , new Color32(0 , 0 , 204 , 100 ) , 
		new Color32(51 , 51 , 204 , 100 ) , new Color32(102 , 102 , 204 , 100 ) , new Color32(153 , 153 , 204 , 100 ) , new Color32(204 , 204 , 153 , 100 ) , new Color32(0 , 0 , 255 , 100 ) , 
		new Color32(51 , 51 , 255 , 100 ) , new Color32(102 , 102 , 255 , 100 ) , new Color32(153 , 153 , 255 , 100 ) , new Color32(204 , 204 , 255 , 100 ) , new Color32(51 , 102 , 51 , 100 ) , 
		new Color32(102 , 153 , 102 , 100 ) , new Color32(153 , 204 , 153 , 100 ) , new Color32(204 , 255 , 204 , 100 ) , new Color32(255 , 0 , 255 , 100 ) , new Color32(0 , 102 , 0 , 100 ) , 
		new Color32(51 , 153 , 51 , 100 ) , new Color32(102 , 204 , 102 , 100 ) , new Color32(153 , 255 , 153 , 100 ) , new Color32(204 , 0 , 204 , 100 ) , new Color32(255 , 51 , 255 , 100 ) , 
		new Color32(0 , 153 , 0 , 100 ) , new Color32(51 , 204 , 51 , 100 ) , new Color32(102 , 255 , 102 , 100 ) , new Color32(153 , 0 , 153 , 100 ) , new Color32(204 , 51 , 204 , 100 ) , 
		new Color32(255 , 102 , 255 , 100 ) , new Color32(0 , 204 , 0 , 100 ) , new Color32(51 , 255 , 51 , 100 ) , new Color32(102 , 0 , 102 , 100 ) , new Color32(153 , 51 , 153 , 100 ) , 
		new Color32(204 , 102 , 204 , 100 ) , new Color32(0 , 255 , 0 , 100 ) , new Color32(102 , 51 , 102 , 100 ) , new Color32(153 , 102 , 153 , 100 ) , new Color32(204 , 153 , 204 , 100 ) , 
		new Color32(0 , 255 , 51 , 100 ) , new Color32(51 , 0 , 102 , 100 ) , new Color32(102 , 51 , 153 , 100 ) , new Color32(153 , 102 , 204 , 100 ) , new Color32(255 , 204 , 0 , 100 ) , 
		new Color32(0 , 255 , 102 , 100 ) , new Color32(51 , 0 , 153 , 100 ) , new Color32(102 , 51 , 204 , 100 ) , new Color32(153 , 102 , 255 , 100 ) , new Color32(204 , 153 , 0 , 100 ) , 
		new Color32(255 , 204 , 51 , 100 ) , new Color32(0 , 255 , 153 , 100 ) , new Color32(51 , 0 , 204 , 100 ) , new Color32(102 , 51 , 255 , 100 ) , new Color32(153 , 102 , 0 , 100 ) , 
		new Color32(204 , 153 , 51 , 100 ) , new Color32(255 , 204 , 102 , 100 ) , new Color32(0 , 255 , 204 , 100 ) , new Color32(51 , 0 , 255 , 100 ) , new Color32(102 , 51 , 0 , 100 ) , 
		new Color32(153 , 102 , 51 , 100 ) , new Color32(204 , 153 , 102 , 100 ) , new Color32(255 , 204 , 153 , 100 ) , new Color32(0 , 255 , 255 , 100 ) , new Color32(153 , 102 , 102 , 100 ) , 
		new Color32(204 , 153 , 153 , 100 ) , new Color32(0 , 204 , 204 , 100 ) , new Color32(51 , 255 , 255 , 100 ) , new Color32(102 , 0 , 0 , 100 ) , new Color32(153 , 51 , 51 , 100 ) , 
		new Color32(204 , 102 , 102 , 100 ) , new Color32(255 , 153 , 153 , 100 ) , new Color32(0 , 153 , 153 , 100 ) , new Color32(51 , 204 , 204 , 100 ) , new Color32(102 , 255 , 255 , 100 ) , 
		new Color32(153 , 0 , 0 , 100 ) , new Color32(204 , 51 , 51 , 100 ) , new Color32(255 , 102 , 102 , 100 ) , new Color32(0 , 102 , 102 , 100 ) , new Color32(51 , 153 , 153 , 100 ) , 
		new Color32(102 , 204 , 204 , 100 ) , new Color32(153 , 255 , 255 , 100 ) , new Color32(204 , 0 , 0 , 100 ) , new Color32(255 , 51 , 51 , 100 ) , new Color32(51 , 102 , 102 , 100 ) , 
		new Color32(102 , 153 , 153 , 100 ) , new Color32(153 , 204 , 204 , 100 ) , new Color32(255 , 0 , 0 , 100 ) , new Color32(51 , 102 , 153 , 100 ) , new Color32(102 , 153 , 204 , 100 ) , 
		new Color32(153 , 204 , 255 , 100 ) , new Color32(204 , 255 , 0 , 100 ) , new Color32(255 , 0 , 51 , 100 ) , new Color32(0 , 51 , 153 , 100 ) , new Color32(51 , 102 , 204 , 100 ) , 
		new Color32(102 , 153 , 255 , 100 ) , new Color32(153 , 204 , 0 , 100 ) , new Color32(204 , 255 , 51 , 100 ) , new Color32(255 , 0 , 102 , 100 ) , new Color32(0 , 51 , 204 , 100 ) , 
		new Color32(51 , 102 , 255 , 100 ) , new Color32(102 , 153 , 0 , 100 ) , new Color32(153 , 204 , 51 , 100 ) , new Color32(204 , 255 , 102 , 100 ) , new Color32(255 , 0 , 153 , 100 ) , 
		new Color32(0 , 51 , 255 , 100 ) , new Color32(51 , 102 , 255 , 100 ) , new Color32(102 , 153 , 51 , 100 ) , new Color32(153 , 204 , 102 , 100 ) , new Color32(204 , 255 , 153 , 100 ) , 
		new Color32(255 , 0 , 204 , 100 ) , new Color32(0 , 102 , 255 , 100 ) , new Color32(51 , 153 , 0 , 100 ) , new Color32(102 , 204 , 51 , 100 ) , new Color32(153 , 255 , 102 , 100 ) , 
		new Color32(204 , 0 , 153 , 100 ) , new Color32(255 , 51 , 204 , 100 ) , new Color32(0 , 153 , 255 , 100 ) , new Color32(51 , 204 , 0 , 100 ) , new Color32(102 , 255 , 51 , 100 ) , 
		new Color32(153 , 0 , 102 , 100 ) , new Color32(204 , 51 , 153 , 100 ) , new Color32(255 , 102 , 204 , 100 ) , new Color32(0 , 204 , 255 , 100 ) , new Color32(51 , 255 , 0 , 100 ) , 
		new Color32(102 , 0 , 51 , 100 ) , new Color32(153 , 51 , 102 , 100 ) , new Color32(204 , 102 , 153 , 100 ) , new Color32(0 , 204 , 51 , 100 ) , new Color32(51 , 255 , 102 , 100 ) , 
		new Color32(102 , 0 , 153 , 100 ) , new Color32(153 , 51 , 204 , 100 ) , new Color32(204 , 102 , 255 , 100 ) , new Color32(255 , 153 , 0 , 100 ) , new Color32(0 , 204 , 102 , 100 ) , 
		new Color32(51 , 255 , 153 , 100 ) , new Color32(102 , 0 , 204 , 100 ) , new Color32(153 , 51 , 255 , 100 ) , new Color32(204 , 102 , 0 , 100 ) , new Color32(255 , 153 , 51 , 100 ) , 
		new Color32(255 , 204 , 153 , 100 ) , new Color32(51 , 255 , 204 , 100 ) , new Color32(102 , 0 , 255 , 100 ) , new Color32(153 , 51 , 0 , 100 ) , new Color32(204 , 102 , 51 , 100 ) , 
		new Color32(255 , 153 , 102 , 100 ) , new Color32(0 , 153 , 51 , 100 ) , new Color32(51 , 204 , 102 , 100 ) , new Color32(102 , 255 , 153 , 100 ) , new Color32(153 , 0 , 204 , 100 ) , 
		new Color32(204 , 51 , 255 , 100 ) , new Color32(255 , 102 , 0 , 100 ) , new Color32(0 , 102 , 51 , 100 ) , new Color32(51 , 153 , 102 , 100 ) , new Color32(102 , 204 , 153 , 100 ) , 
		new Color32(153 , 255 , 204 , 100 ) , new Color32(204 , 0 , 255 , 100 ) , new Color32(255 , 51 , 0 , 100 ) , new Color32(0 , 153 , 102 , 100 ) , new Color32(51 , 204 , 153 , 100 ) , 
		new Color32(102 , 255 , 204 , 100 ) , new Color32(153 , 0 , 255 , 100 ) , new Color32(204 , 51 , 0 , 100 ) , new Color32(255 , 102 , 51 , 100 ) , new Color32(0 , 153 , 204 , 100 ) , 
		new Color32(51 , 204 , 255 , 100 ) , new Color32(102 , 255 , 0 , 100 ) , new Color32(153 , 0 , 51 , 100 ) , new Color32(204 , 51 , 102 , 100 ) , new Color32(255 , 102 , 153 , 100 ) , 
		new Color32(0 , 102 , 204 , 100 ) , new Color32(51 , 153 , 255 , 100 ) , new Color32(102 , 204 , 0 , 100 ) , new Color32(153 , 255 , 51 , 100 ) , new Color32(204 , 0 , 102 , 100 ) , 
		new Color32(255 , 51 , 153 , 100 ) , new Color32(0 , 102 , 153 , 100 ) , new Color32(51 , 153 , 204 , 100 ) , new Color32(102 , 204 , 255 , 100 ) , new Color32(153 , 255 , 0 , 100 ) , 
		new Color32(204 , 0 , 51 , 100 ) , new Color32(255 , 51 , 102 , 100 )
	};

	/// <summary>
	/// Working copy of the palette; colours are removed as they are used and the list is refilled
	/// when fewer than two remain.
	/// </summary>
	private ArrayList colorlist;
	private float lineWidth;

	/// <summary>
	/// An instance field, so it returns to 0 on each scene reload; after one reward, moreHintShow
	/// refuses further hints for that load.
	/// </summary>
	public int moreHintCount = 0;
	/// <summary>
	/// Seconds of accumulated play, 420 being seven minutes, before a restart shows a full-screen
	/// ad; timeToAd is static so it sums across reloads.
	/// </summary>
	private const float ADTIME = 420;
	private static float timeToAd = 0.0f;

	// Use this for initialization
	void Awake () 
	{
		// Keeps the device awake during play and forces a fixed 720x1280 full-screen resolution.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Screen.SetResolution(720,1280, true);
	}
	
	// Use this for initialization
	void Start () 
	{
		// A copy, so removing used colours never changes randomColor itself.
		colorlist = new ArrayList(randomColor);

		nextLevel.SetActive(false);
		pauseScreen.SetActive(false);

		selectedObject = new ArrayList();
		startTime = Time.time;

		txtLevel = GameObject.Find("TxtLevel").GetComponent<Text>();
		txtLevel.text = gameLevel.ToString();
		txtCount = GameObject.Find("TxtCount").GetComponent<Text>();
		txtTimer = GameObject.Find("TxtTimer").GetComponent<Text>();
		
		hintCount = initHintCount;
		moreHintPopup.SetActive(false);
		messagePopup.SetActive(false);
		selectLevelPopup.SetActive(false);
		guide.SetActive(false);

		// PLAY_COUNT_1 is only incremented when level 1 is cleared, so the guide appears on levels
		// 1 and 2 until that first clear, and guideEnd pauses play for its three seconds.
		if(  ( PlayerPrefs.GetInt("PLAY_COUNT_1" , 0) == 0 ) && gameLevel < 3 )			// First Play...
		{
			guide.SetActive(true);
			StartCoroutine( guideEnd() );
		}
		else
		{
			isPause = false;
		}

		txtHintCount = GameObject.Find("HintCount").GetComponent<Text>();
		txtHintCount.text = hintCount.ToString();
		
		// Read once per scene; gameLevel must be within 0..9 here or the lookup throws.
		lineWidth = LINE_WIDTH[gameLevel];
	}
	
	// Update is called once per frame
	void Update() 
	{
		
		if (Input.GetKeyDown (KeyCode.Escape))
		{ 
			SceneManager.LoadScene("IntroScene");
		}

		if(isPause)	return;

		// The float is cast before dividing, e.g. 125.7 seconds gives 125 / 60 = 2 and 125 % 60 =
		// 5, shown as "02:05".
		spendTime += Time.deltaTime;
		int minute = (int)spendTime / 60;
        int second = (int)spendTime % 60;
        txtTimer.GetComponent<Text>().text = string.Format("{0:D2}", minute) + ":" + string.Format("{0:D2}", second);


		// Only the first touch is read; further fingers are ignored.
		if (Input.touchCount > 0 )
		{
			Touch theTouch = Input.GetTouch (0);
			Vector2 touchPos = Camera.main.ScreenToWorldPoint(theTouch.position);
			// A raycast with a zero direction acts as a point test at the touch; any collider hit
			// is expected to carry a LetterCtrl.
			RaycastHit2D hit = Physics2D.Raycast(touchPos, Vector2.zero);


			switch (theTouch.phase) 
			{
				// A drag starts only if the touch lands on a letter; that letter is selected and a
				// new line is spawned with a fixed width and a fresh colour.
				case TouchPhase.Began:
				{
					if(hit.collider!=null)
					{
						dragging = true;
						hit.collider.GetComponent<LetterCtrl>().selected = true;
						selectedObject.Add( hit.collider.gameObject );
						startPoint = theTouch.position;
						startPos = hit.collider.GetComponent<LetterCtrl>().pos;
						line = Instantiate(lineRenderer);

						AnimationCurve curve = new AnimationCurve();
						curve.AddKey(0,lineWidth);
						curve.AddKey(1,lineWidth);
						line.widthCurve = curve;

						if(colorlist.Count < 2)	colorlist = new ArrayList(randomColor);
						int rColor = Random.Range(0, colorlist.Count);
						Color32 color32 = (Color32)colorlist[rColor];
						Color normColor = color32;
						Debug.Log(colorlist.Count.ToString() + "}}}}}}}}}}}}" + ((Color32)colorlist[rColor]).ToString()  );
						
						// Removing the picked colour keeps it from repeating until the list is
						// refilled.
						colorlist.RemoveAt(rColor);

						// Two identical keys give a solid colour at alpha 0.4 along the whole
						// line.
						Gradient gradient = new Gradient();
						gradient.SetKeys(
							new GradientColorKey[] { new	GradientColorKey(normColor, 0.4f), new	GradientColorKey(normColor, 0.4f) },
							new GradientAlphaKey[] { new	GradientAlphaKey(0.4f, 0.4f), new	GradientAlphaKey(0.4f, 0.4f) }
						);
						line.colorGradient = gradient;

						// Both ends start on the first letter at z -1, in front of the letters;
						// the Moved phase stretches point 1 to the end cell.
						line.SetPosition(0, new Vector3(hit.collider.transform.position.x, hit.collider.transform.position.y, -1));
						line.SetPosition(1, new Vector3(hit.collider.transform.position.x, hit.collider.transform.position.y, -1));
					}
					break;
				}
				case TouchPhase.Moved:
				{
					if( dragging)
					{
						if(hit.collider!=null)
						{
							endPos = hit.collider.GetComponent<LetterCtrl>().pos;

							// Angle from touch-down to the current touch in screen space, shifted
							// into 0..360; e.g. dragDir (50,50) gives 45 and falls in the
							// 22.5..67.5 sector.
							Vector3 dragDir = theTouch.position - startPoint;
							float dragAngle = Mathf.Atan2(dragDir.y, dragDir.x) * Mathf.Rad2Deg;
							if (dragAngle < 0)
							{
								dragAngle += 360;
							}
							// An angle near 0 steps the column up and near 90 steps the row up, so
							// the path follows the finger only if columns grow rightward and rows
							// grow upward on screen.
							int currRow = (int)startPos.x;
							int currCol = (int)startPos.y;
							GameObject foundGO = null;
							ArrayList wordObject = new ArrayList();
							// Walks from the start cell one step at a time in the chosen 45-degree
							// sector, adding each cell before comparing it with the touched cell;
							// the postfix ++/-- compares the current cell, then steps. E.g. start
							// (2,2), angle 45, touched (4,4): (2,2) and (3,3) miss, (4,4) matches,
							// giving three cells. The walk ends when the touched cell is reached
							// or the next index leaves the gameLevel+4 square grid, which is 5x5
							// on level 1.
							do
							{
								wordObject.Add( BoardCtrl.board[currRow, currCol].gameObject );
								if (dragAngle > 337.5 || dragAngle <= 22.5)
								{
									if( BoardCtrl.board[currRow, currCol++].gameObject == hit.collider.gameObject)
										foundGO = hit.collider.gameObject ;
								}
								else if (dragAngle > 22.5 && dragAngle <= 67.5)
								{
									if( BoardCtrl.board[currRow++, currCol++].gameObject == hit.collider.gameObject)
										foundGO = hit.collider.gameObject ;
								}
								else if (dragAngle > 67.5 && dragAngle <= 112.5)
								{
									if( BoardCtrl.board[currRow++, currCol].gameObject == hit.collider.gameObject)
										foundGO = hit.collider.gameObject ;
								}
								else if (dragAngle > 112.5 && dragAngle <= 157.5)
								{
									if( BoardCtrl.board[currRow++, currCol--].gameObject == hit.collider.gameObject)
										foundGO = hit.collider.gameObject ;
								}
								else if (dragAngle > 157.5 && dragAngle <= 202.5)
								{
									if( BoardCtrl.board[currRow, currCol--].gameObject == hit.collider.gameObject)
										foundGO = hit.collider.gameObject ;
								}
								else if (dragAngle > 202.5 && dragAngle <= 247.5)
								{
									if( BoardCtrl.board[currRow--, currCol--].gameObject == hit.collider.gameObject)
										foundGO = hit.collider.gameObject ;
								}
								else if (dragAngle > 247.5 && dragAngle <= 292.5)
								{
									if( BoardCtrl.board[currRow--, currCol].gameObject == hit.collider.gameObject)
										foundGO = hit.collider.gameObject ;
								}
								else if (dragAngle > 292.5 && dragAngle <= 337.5)
								{
									if( BoardCtrl.board[currRow--, currCol++].gameObject == hit.collider.gameObject)
										foundGO = hit.collider.gameObject ;
								}
							} while (currRow >=0 && currCol >=0 && currRow < gameLevel+4 && currCol < gameLevel+4 && foundGO == null) ;



							// If the touched cell is not on the ray, foundGO stays null and the
							// previous selection and line are kept unchanged.
							if( foundGO != null )
							{
								if(line != null)
									line.SetPosition(1, new Vector3(foundGO.transform.position.x, foundGO.transform.position.y, -1));

								// Old flags are cleared before the new ones are set, so cells
								// dropped when the drag shrinks lose their highlight.
								for( int i = 0; i < selectedObject.Count; i++)
								{
									( (GameObject)selectedObject[i] ).GetComponent<LetterCtrl>().selected = false;
								}
								selectedObject.Clear();
								for (int i = 0; i < wordObject.Count; i++)
								{
									selectedObject.Add( wordObject[i] );
									( (GameObject)wordObject[i] ).GetComponent<LetterCtrl>().selected = true;
								}
								string selectText ="";
								for( int i = 0; i < selectedObject.Count; i++)
								{
									selectText += ((GameObject)selectedObject[i]).GetComponent<LetterCtrl>().letter;
								}
								Color32 sumColor = new Color32(186 , 248 , 6 , 255);
								selectingChar.transform.Find("Text").GetComponent<Text>().color = sumColor;
								selectingChar.transform.Find("Text").GetComponent<Text>().text = selectText ;
							}
						}
					}
					break;
				}
				// The string is built in walk order, from the start cell toward the end cell, so
				// the same cells dragged the other way give the reversed string.
				case TouchPhase.Ended:
				{
					if( dragging)
					{
						dragging = false;
						string selectText="";
						for( int i = 0; i < selectedObject.Count; i++)
						{
							selectText += ((GameObject)selectedObject[i]).GetComponent<LetterCtrl>().letter;
						}
						Debug.Log("string=" + selectText);
						// A word already in correctWords counts as a miss, so its line is
						// destroyed instead of being drawn twice.
						if( BoardCtrl.gameWords.Contains(selectText) && !BoardCtrl.correctWords.Contains(selectText)) 
						{
							// 1개의 맞춰진 단어가 올라갔다...
							BoardCtrl.correctWords.Add(selectText) ;
							// Shows progress such as "3 / 8".
							txtCount.text = BoardCtrl.correctWords.Count.ToString() + " / " + BoardCtrl.gameWords.Count.ToString();
							GetComponent<BoardCtrl>().displayText();
							SoundCtrl.instance.playSound("good");

							selectingChar.transform.Find("Text").GetComponent<Animation>().Play("SelectingWordAnim");
							

							// if there is no more word, then move to next level...
							if( BoardCtrl.gameWords.Count == BoardCtrl.correctWords.Count )
							{
								Debug.Log("CLEAR Level !!!");
								StartCoroutine( clearLevel() );
							}
						}
						else
						{ 
							SoundCtrl.instance.playSound("bad");
							// Only a miss destroys the line; lines of correct words stay on the
							// board.
							if(line != null)	Destroy(line.gameObject);
							selectingChar.transform.Find("Text").GetComponent<Text>().text = "";
						}

						// Runs on hit and miss alike, so no letter stays selected after the finger
						// lifts.
						for( int i = 0; i < selectedObject.Count; i++)
						{
							( (GameObject)selectedObject[i] ).GetComponent<LetterCtrl>().selected = false;
						}
						selectedObject.Clear();

					}
					break;
				}
			}
		}
	}


	/// <summary>
	/// Freezes the timer, waits 0.8 seconds, then shows the result panel with this time and the
	/// stored best for the level. A best of 0 or less means none yet and shows "~~:~~". A new best,
	/// meaning none yet or strictly faster, is saved under BEST_RECORD_ plus the level and sent as
	/// whole seconds to GooglePlayCtrl.SendBoardScore. It finally bumps the level's play count,
	/// which Start reads for level 1.
	/// </summary>
	public IEnumerator clearLevel()
	{
		isPause = true;

		// if there is no more word, then move to next level...
		yield return new WaitForSeconds(0.8f);

		// timer setup...
		nextLevel.SetActive(true);

		newImage.SetActive(false);
		Debug.Log("spendTime="+spendTime);

		int minute = (int)spendTime / 60;
        int second = (int)spendTime % 60;
        timer.GetComponent<Text>().text = string.Format("{0:D2}", minute) + ":" + string.Format("{0:D2}", second);

		bestSpendTime = PlayerPrefs.GetFloat("BEST_RECORD_" + gameLevel.ToString() , 0);
		if(bestSpendTime <= 0)
		{
			bestTimer.GetComponent<Text>().text = "~~:~~";
		}
		else
		{
			minute = (int)bestSpendTime / 60;
			second = (int)bestSpendTime % 60;
			bestTimer.GetComponent<Text>().text = string.Format("{0:D2}", minute) + ":" + string.Format("{0:D2}", second);
		}

		// Strictly greater, so matching the best time does not count as a new record.
		if(bestSpendTime <= 0 || bestSpendTime > spendTime)
		{
			// 기록 갱신....
			newImage.SetActive(true);

			bestSpendTime = spendTime;
			PlayerPrefs.SetFloat("BEST_RECORD_" + gameLevel.ToString() , bestSpendTime );
			GooglePlayCtrl.SendBoardScore( (int)bestSpendTime ,  gameLevel);
		}

		int playCnt = PlayerPrefs.GetInt("PLAY_COUNT_" + gameLevel.ToString() , 0 );
		PlayerPrefs.SetInt("PLAY_COUNT_" + gameLevel.ToString() , playCnt + 1 );
		

	}
	

	/// <summary>
	/// Advances one level, capped at maxLevel, so finishing level 9 reloads level 9.
	/// </summary>
	public void levelComplate()
	{
		if( maxLevel > gameLevel )
		gameLevel = gameLevel + 1;

		SceneManager.LoadScene("MainScene");
	}

	public void btnHomeClick()
	{
		SceneManager.LoadScene("IntroScene");		
	}

	/// <summary>
	/// Goes back one level, but never below 1.
	/// </summary>
	public void btnPrevClick()
	{
		if(gameLevel > 1)
		gameLevel = gameLevel - 1;

		SceneManager.LoadScene("MainScene");
	}

	/// <summary>
	/// Adds this round's play time to the static total; e.g. restarts after 200, 150 and 100
	/// seconds reach 450, pass 420, show the ad and reset the total to 0.
	/// </summary>
	public void btnRestartClick()
	{
		timeToAd += spendTime;										// play time
		Debug.Log("adtime=" + timeToAd.ToString());
		if( timeToAd > ADTIME )
		{
			timeToAd = 0.0f;
			Debug.Log("=== advertising ====");
			GetComponent<AdmobEntireAd>().OnBtnViewAdClicked();
		} 
		else 
		{
			Debug.Log("===No .... advertising ====" + timeToAd.ToString());
		}

		SceneManager.LoadScene("MainScene");
	}

	public void btnNextClick()
	{
		if( maxLevel > gameLevel )
		gameLevel = gameLevel + 1;
		SceneManager.LoadScene("MainScene");
	}

	/// <summary>
	/// Toggles the pause; while paused the button shows imageStart and the pause screen covers the
	/// board.
	/// </summary>
	public void pauseGame()
	{
		if(!isPause)
		{
			isPause = true;
			GameObject.Find("BtnPause").GetComponent<Image>().sprite = imageStart;
			pauseScreen.SetActive(true);
		}
		else
		{
			isPause = false;
			GameObject.Find("BtnPause").GetComponent<Image>().sprite = imagePause;
			pauseScreen.SetActive(false);
		}

	}

	public void restartGame()
	{
		SceneManager.LoadScene("MainScene");
	}
	
	/// <summary>
	/// Closes the popup and resumes play once the reward ad has been asked for.
	/// </summary>
	public void moreHintYes()
	{
		GetComponent<AdmobRewardAd>().OnBtnViewAdClicked();
		moreHintPopup.SetActive(false);
		isPause = false;
	}

	/// <summary>
	/// Raises the hint cap by one up to 3 and refills hintCount to that cap rather than adding to
	/// what remains; the cap is static, so it carries into later levels. It also bumps
	/// moreHintCount, which blocks another reward in this scene.
	/// </summary>
	public void adComplate()
	{
		if(initHintCount < 3)	initHintCount++;		// 힌트 1개 추가...
		hintCount = initHintCount;
		txtHintCount = GameObject.Find("HintCount").GetComponent<Text>();
		txtHintCount.text = hintCount.ToString();
		moreHintCount++;
	}

	public void adFail()
	{

	}

	public void moreHintNo()
	{
		moreHintPopup.SetActive(false);
		isPause = false;
	}

	/// <summary>
	/// Allows one reward per scene load; otherwise it offers the reward popup only if AdmobRewardAd
	/// reports ready. Every branch pauses play, and moreHintYes, moreHintNo or messagePopOk resume
	/// it.
	/// </summary>
	public void moreHintShow()
	{
		Debug.Log(" moreHintCount - " + moreHintCount);
		if( moreHintCount > 0 )
		{
			messagePopup.SetActive(true);
			messageText.text = "No more hints.";
			isPause = true;
		}
		else
		{
			if( GetComponent<AdmobRewardAd>().OnReady() )
			{
				moreHintPopup.SetActive(true);
				isPause = true;
			}
			else
			{
				messagePopup.SetActive(true);
				messageText.text = "No more ads.   Please try again.";
				isPause = true;
			}
		}
	}

	public void messagePopOk()
	{
		messagePopup.SetActive(false);
		isPause = false;
	}

	/// <summary>
	/// Pauses play while the level list is open; selectBtnNo closes it and resumes.
	/// </summary>
	public void selectLevelShow()
	{
		selectLevelPopup.SetActive(true);
		isPause = true;
	}

	/// <summary>
	/// Reloads the scene with the current gameLevel unchanged.
	/// </summary>
	public void selectBtnYes()
	{
		SceneManager.LoadScene("MainScene");
	}

	public void selectBtnNo()
	{
		selectLevelPopup.SetActive(false);
		isPause = false;
	}

	/// <summary>
	/// selectBtn1 through selectBtn9 each set gameLevel to their own number and reload MainScene,
	/// so Start rebuilds the round at that size.
	/// </summary>
	public void selectBtn1()
	{
		gameLevel = 1;
		SceneManager.LoadScene("MainScene");
	}

	public void selectBtn2()
	{
		gameLevel = 2;
		SceneManager.LoadScene("MainScene");
	}

	public void selectBtn3()
	{
		gameLevel = 3;
		SceneManager.LoadScene("MainScene");
	}

	public void selectBtn4()
	{
		gameLevel = 4;
		SceneManager.LoadScene("MainScene");
	}

	public void selectBtn5()
	{
		gameLevel = 5;
		SceneManager.LoadScene("MainScene");
	}

	public void selectBtn6()
	{
		gameLevel = 6;
		SceneManager.LoadScene("MainScene");
	}

	public void selectBtn7()
	{
		gameLevel = 7;
		SceneManager.LoadScene("MainScene");
	}

	public void selectBtn8()
	{
		gameLevel = 8;
		SceneManager.LoadScene("MainScene");
	}

	public void selectBtn9()
	{
		gameLevel = 9;
		SceneManager.LoadScene("MainScene");
	}

	/// <summary>
	/// Holds the pause for the three seconds the guide is shown, then resumes play.
	/// </summary>
	public IEnumerator guideEnd()
	{
		isPause = true;
		yield return new WaitForSeconds(3f);
		isPause = false;
	}
}
