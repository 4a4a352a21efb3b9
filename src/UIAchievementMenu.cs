/*
 * Runs the achievement screen. In the Achievement game state it shows its camera container, plays
 * the shop music, sets the ending button, gold text and scroll position, and asks
 * AchievementMenuItems to refresh its rows; any other state hides the container. Gesture drag
 * events move scrollMenu directly while the finger is down, and once it is released Update keeps
 * applying the last drag step as slowing inertia. The vertical position is clamped to 681–4578
 * after each move, and a scroll bar appears on drag start and hides 1.2 seconds later.
 */
using UnityEngine;

public class UIAchievementMenu : MonoBehaviour
{
	
	const string _pathContainer = "UICamera";
	const string _backButtonPressedPath = "UICamera/Container/background/ButtonBack/ButtonBackPressed";
	
	GameObject _container;
	GameObject _backButtonPressed;
	[HideInInspector]
	public float		_maxPageScroll = 2090;
	
	private Camera	_camera;
	
	private static UIAchievementMenu _instance;
	/// <summary>
	/// Static and starting true, so IsReleased is shared by all instances. Drag start and drag
	/// events clear it, and drag end sets it.
	/// </summary>
	private static bool _IsReleased = true;
	
	private int currentDragIndex1 = -1;
	private int currentDragIndex2 = -1;
	/// <summary>
	/// Largest movement, in world units, that one drag event may apply.
	/// </summary>
	private float _dragLimit = 30;
	
	public GameObject _uiIntro;
	
	//New Stuff
	public GameObject _frameEnding;
	public GameObject _txtInfo;
	public GameObject _txtTitle;
	
	
	//Scroll Bar
	public GameObject _scrollBarBase;
	public GameObject _scrollBarValue;

	/// <summary>
	/// Seconds the scroll bar stays visible after ShowScrollBar resets the countdown.
	/// </summary>
	private float _scrollBarTime = 1.2f;
	private float _scrollBarCounter = 1.2f;

	public static UIAchievementMenu Instance() {
		return _instance;
	}
	
	

	void Awake()
	{
		_instance = this;
		_container = transform.FindChild(_pathContainer).gameObject;
		_backButtonPressed = transform.FindChild(_backButtonPressedPath).gameObject;
		
		_camera			= transform.FindChild(_pathContainer).gameObject.GetComponent<Camera>();
	}
	
	// Use this for initialization
	void Start ()
	{
		UpdateGold(PlayerInfo.Instance.gold);
		
		//Set Max Screen Tap
		_maxPageScroll  = 2090;
	}
	
	
	void OnEnable()
	{
		Gesture.onLongTapE += OnLongTap;
		
		Gesture.onDraggingStartE += OnDraggingStart;
		Gesture.onDraggingE += OnDragging;
		Gesture.onDraggingEndE += OnDraggingEnd;
		
		EventsManager.onChangeGameStateEvent += HandleonChangeGameStateEvent;
	}

	void OnDisable()
	{
		Gesture.onLongTapE -= OnLongTap;
		
		Gesture.onDraggingStartE -= OnDraggingStart;
		Gesture.onDraggingE -= OnDragging;
		Gesture.onDraggingEndE -= OnDraggingEnd;
		
		EventsManager.onChangeGameStateEvent -= HandleonChangeGameStateEvent;
	}


	// New STUFF
	void EnableEndingButton()
	{
		// The unlock flag is saved here, while DisableEndingButton only changes visuals, so a flag
		// once saved keeps OnEndingClick working.
		PlayerInfo.Instance._endingEnable = 1;
		_frameEnding.GetComponent<tk2dSprite>().SetSprite(36);
		_frameEnding.GetComponent<tk2dSprite>().color = new Color(1,1,1);
		_txtInfo.GetComponent<MeshRenderer>().enabled = false;
		_txtTitle.GetComponent<MeshRenderer>().enabled = true;
		PlayerInfo.Instance.SaveData();
	}

	void DisableEndingButton()
	{
		_frameEnding.GetComponent<tk2dSprite>().SetSprite(35);
		_frameEnding.GetComponent<tk2dSprite>().color = new Color(174/255f,0,133/255f);
		_txtInfo.GetComponent<MeshRenderer>().enabled = true;
		_txtTitle.GetComponent<MeshRenderer>().enabled = false;
	}

	void HandleonUpdateCoinShopMenuEvent ()
	{
		UpdateGold(PlayerInfo.Instance.gold);
	}
	
	void HandleonChangeGameStateEvent (GameController.GameState state)
	{
		switch (state)
		{
		case GameController.GameState.Achievement:
			_container.SetActive(true);
			GameController.PlayMusic("shop");
			CheckAllAchievement();
			LoadData();
			scrollMenu.SetActive(true);
			// Each visit resets the list to its lower limit and stops any leftover inertia.
			scrollMenu.transform.position = new Vector3(scrollMenu.transform.position.x, 681,scrollMenu.transform.position.z );
			scrollVelocity.y = 0;
			AchievementMenuItems.Instance.ReloadData();
			break;

		default:
			_container.SetActive(false);
			break;
		}
	}


	public void CheckAllAchievement()
	{
		if(AchievementManager.Instance.IsAllAchievementUnlock())
		{
			//Unlock Ending
			EnableEndingButton();
		}
		else
		{
			DisableEndingButton();
		}
	}

	void OnLongTap (Tap tap)
	{
		scrollVelocity = new Vector3(0,0,0);
	}
	
	void OnDraggingStart (DragInfo dragInfo)
	{		
		// The screen point is converted through the UI camera so drag distances are in world
		// units, the same units as the scroll limits.
		Vector3 mouse =  _camera.ScreenToWorldPoint(new Vector3(dragInfo.pos.x, dragInfo.pos.y, 0));
		
		// Both readings start equal so the first drag event measures only the movement since the
		// press.
		fdrag = mouse.y; //Drag Start
		fdragb = mouse.y;
		
		scrollVelocity = new Vector3(0,0,0);
		
		_IsReleased = false;

		ShowScrollBar();
	}
	
	
	void OnDragging (DragInfo dragInfo)
	{
		fdragb = fdrag; //Position before moving
		
		Vector3 mouse =  _camera.ScreenToWorldPoint(new Vector3(dragInfo.pos.x, dragInfo.pos.y, 0));
		fdrag = mouse.y; //Position now;
		
		
		//Distance moved
		fmove = fdrag-fdragb;
		
		// Per-event movement is clamped to ±30, so a jump of 45 becomes 30 and one of -50 becomes
		// -30.
		if(Mathf.Abs(fmove) > _dragLimit)
		{
			if(fmove > 0)
			{
				fmove = _dragLimit;
			}
			else
			{
				fmove = _dragLimit * -1;
			}
		}
		
		_IsReleased = false;
		
		// Stored as velocity so the last drag step is what Update keeps applying after release.
		scrollVelocity = new Vector3(0, fmove,0);
		
		scrollMenu.transform.position += scrollVelocity; 
		
		checkScrollMenuLimit();
	}
	
	void Obj1ToCursor (DragInfo dragInfo)
	{		
		Vector3 mouse =  _camera.ScreenToWorldPoint(new Vector3(dragInfo.pos.x, dragInfo.pos.y, 0));
		mouse.z = -1;
		mouse.x = 300;
		// Adding the difference places the menu exactly at the pointer's world point, with x fixed
		// at 300 and z at -1.
		scrollMenu.transform.position += mouse - scrollMenu.transform.position;
	}
	
	
	void OnDraggingEnd (DragInfo dragInfo)
	{
		_IsReleased = true;
		// One extra step is applied on release, and after that Update takes over the inertia.
		scrollMenu.transform.position += scrollVelocity;
		checkScrollMenuLimit();
	}
	
	private void checkScrollMenuLimit()
	{
		// Positions at or below 680 snap to 681, and positions at or above 4579 snap to 4578.
		if(scrollMenu.transform.position.y <= 680)
		{
			scrollMenu.transform.position = new Vector3(scrollMenu.transform.position.x, 681,scrollMenu.transform.position.z );
		}
		else if(scrollMenu.transform.position.y >= 4579)
		{
			scrollMenu.transform.position = new Vector3(scrollMenu.transform.position.x, 4578,scrollMenu.transform.position.z );
		}
	}
	
	private Vector3 scrollVelocity = new Vector3 (0, 0, 0);
	private float fdrag = 0.0f;
	private float fdragb = 0.0f;
	private float fmove = 0.0f;
	
	void Update ()
	{
		if (_IsReleased == true) {
			scrollMenu.transform.position += scrollVelocity;

			if(scrollVelocity.y > 0)
			{
				// Speed drops toward zero by 40 units per second and is set to exactly zero rather
				// than crossing it. A velocity of 30 per frame stops after about 0.75 seconds.
				scrollVelocity.y -= 40 * Time.deltaTime;
				if(scrollVelocity.y <= 0)
				{
					scrollVelocity.y = 0;
				}
			}
			else if(scrollVelocity.y < 0)
			{
				scrollVelocity.y += 40 * Time.deltaTime;
				if(scrollVelocity.y >= 0)
				{
					scrollVelocity.y = 0;
				}
			}
			else
			{
				scrollVelocity.y = 0;
			}
			
			checkScrollMenuLimit();
		}


		UpdateScrollBarPosition();
	


		// Once the countdown drops below zero, the bar is hidden every frame until the next drag
		// start resets it.
		if(_scrollBarCounter < 0)
		{
			HideScrollBar();
		}
		else
		{
			_scrollBarCounter -= 1 * Time.deltaTime;
		}
	}

	void HideScrollBar()
	{
		_scrollBarValue.GetComponent<MeshRenderer>().enabled = false;
		_scrollBarBase.GetComponent<MeshRenderer>().enabled = false;
	}

	void ShowScrollBar()
	{
		_scrollBarCounter = _scrollBarTime;
		_scrollBarValue.GetComponent<MeshRenderer>().enabled = true;
		_scrollBarBase.GetComponent<MeshRenderer>().enabled = true;
	}

	public void UpdateScrollBarPosition()
	{
		Vector3 barPosition = _scrollBarValue.transform.position;
		float fPercentage = 0;
		float fMaxLimit = 0;
		
		// Calculate Limit
		fMaxLimit = 4979;
		
		// Calculate Percentage
		fPercentage = ((scrollMenu.transform.position.y - 680) * 100)/ fMaxLimit;
		
		// Update Postion
		barPosition.y = (fPercentage * -660)/100 + 2338;
		
		_scrollBarValue.transform.position = barPosition;
	}
	
	public void DragDetailScroll()
	{
		// Sets an upward push of 5 units per frame. It only moves the menu while released, then
		// slows like any drag inertia.
		scrollVelocity = new Vector3(0,5,0);
	}
	
	private void LoadData()
	{
		UpdateGold(PlayerInfo.Instance.gold);
	}
	
	public tk2dTextMesh _txtGold;
	public GameObject scrollMenu;
	public float _gold;
	private void UpdateGold(float gold)
	{
		_gold = gold;
		// The format groups thousands and drops decimals, so 12345.6 shows as 12,346.
		_txtGold.text = _gold.ToString("#,##0");
		_txtGold.Commit ();
	}
	
	void onBackButtonClick()
	{
		GameController.PlaySound("sfxButton");
		GameController.PlaySound("sfxMainMenu");
		EventsManager.ChangeGameState(GameController.GameState.TitleScreen);
	}
	
	void onBackButtonDown()
	{
		_backButtonPressed.GetComponent<MeshRenderer>().enabled = true;
	}
	
	void onBackButtonUp()
	{
		_backButtonPressed.GetComponent<MeshRenderer>().enabled = false;
	}

	void OnEndingClick()
	{
		// Clicks do nothing until the saved ending flag is at least 1.
		if(PlayerInfo.Instance._endingEnable >= 1)
		{
			_uiIntro.SetActive(true);
			AudioController.StopAll();
			GameController.PlaySound("sfxButton");
			EventsManager.ChangeGameState(GameController.GameState.Intro);
			UIIntro.Instance.PlayEnding();
		}
		else
		{

		}
	}
	
	
	public static bool IsReleased { get { return _IsReleased; } }
}
