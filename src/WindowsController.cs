/*
 * Drives every full-screen transition through a fade. StartFadeTo records NextState and fades the
 * Fade overlay in. ShowFadeComplete, the tween callback, destroys the current screen and game
 * scene, loads the prefab for NextState and moves State to LOADING_OBJECTS. Update then fades the
 * overlay out with HideFadeComplete as the callback, which starts play or the win counters.
 * Startup follows the same path without the fade-in: SETUP loads globals and INITIALIZING calls
 * ShowFadeComplete directly for the main screen. Instance is set in Awake, so other scripts can
 * reach it from their Start.
 */
using UnityEngine;

public class WindowsController : MonoBehaviour
{
		public static WindowsController Instance;
		/// <summary>
		/// GameState is the screen currently shown and NextState is the one a pending fade will
		/// load; GameState changes only in ShowFadeComplete.
		/// </summary>
		[SerializeField]
		private EGameState GameState;
		[SerializeField]
		private EGameState NextState;
		[SerializeField]
		private EState State;
	
		public GameObject GUIPanel;
		public GameObject TopGUIPanel;

		public GameObject UIRoot;
		public GameObject UIAnchor;
		
		public Camera GUICamera;
	
		public GameObject Fade;
		public TweenAlpha FadeTween;
		
		public GameObject ActiveScreen;
		public GameObject GameScene;
	
		/// <summary>
		/// WinScreen increments this each time it starts and tests it modulo 5; it is held only in
		/// memory.
		/// </summary>
		public int winLoseShows;
	
		void Awake()
		{
			Instance = this;
			if (Application.platform == RuntimePlatform.Android) {
				InitPlugins();
			}
		}
		
		void Start()
		{
			State = EState.SETUP;
			NextState = EGameState.MAIN_SCREEN;
			FlurryAndroid.logEvent("StartGame");
			
			AdBuddizBinding.SetAndroidPublisherKey ("YOUR_ADBUDDIZ_PUBLISHER_KEY");
			AdBuddizBinding.CacheAds ();
			
			int isShowAD = ConfigManager.Instance.GetParameterAsInt ("isShowAD", 1);
			int counter = ConfigManager.Instance.GetParameterAsInt("adCounter",1);
			// On each launch with isShowAD at 1, one interstitial is shown: Chartboost for even
			// adCounter values and AdBuddiz for odd ones.
			if (isShowAD == 1) {
				if(counter % 2 ==0) {
				    IWChartboostManager.Instance.ShowInterstitial();
				} else {
					AdBuddizBinding.ShowAd();
				}
				ConfigManager.Instance.SetParameterAsInt("adCounter",counter + 1);
			}
			IWAchivementManager.Instance.UpdateAchive ("achive_player",1);
			IWAchivementManager.Instance.UpdateAchive ("achive_fanat",1);
		}

	void InitPlugins () {

		FlurryAndroid.onStartSession ("YOUR_FLURRY_API_KEY", false ,false ,false);
		
		string[] productsName = {"iap_coins_1", "iap_coins_2", "iap_coins_3","iap_diamonds_1", "iap_diamonds_2", "iap_diamonds_3"};
		IWIAPManager.Instance.Init(productsName, "YOUR_GOOGLE_PLAY_LICENSE_KEY");
			
		// Store purchases arrive as a product id, which InstanceOnOnPurchaseItem maps to an
		// internal sku through a config parameter named after that id.
		IWIAPManager.Instance.OnPurchaseItem += InstanceOnOnPurchaseItem;

			IWFacebookApiManager.Instance.Init ();
		IWTwitterApiManager.Instance.Init ();
			
		IWChartboostManager.Instance.Init ("YOUR_CHARTBOOST_APP_ID", "YOUR_CHARTBOOST_APP_SIGNATURE");

		PlayGameServices.setAchievementToastSettings(GPGToastPlacement.BOTTOM_CENTER, 50);

		if(PlayGameServices.isSignedIn())
		{
			Debug.Log("update achive");
			System.Collections.Generic.List<GPGAchievementMetadata> achives = PlayGameServices.getAllAchievementMetadata();
			foreach(GPGAchievementMetadata item in achives)
			{
				IWAchive achive = IWAchivementManager.Instance.GetAchiveByID(item.achievementId);
				Debug.Log(item.progress.ToString());
			}
		}

		IWAchivementManager.Instance.Init ();
		// Each achievement progress update is mirrored to Google Play Games through its "gp"
		// remote id.
		IWAchivementManager.Instance.AchiveUpdateEvent += InstanceOnAchiveUpdateEvent;
	}
	
	void InstanceOnAchiveUpdateEvent (IWAchive achive, int points) {
		PlayGameServices.incrementAchievement (achive.RemoteId["gp"], points);
	}
	
	void InstanceOnOnPurchaseItem(string remoteid) {
		string sku = ConfigManager.Instance.GetParameterAsString (remoteid);
		ShopRealElement.PurchaseSuccess (sku);
	}
	void InstanceOnOnPurchaseItem (AmazonReceipt receipt) {
		Debug.Log ("purchased amazon");
		string sku = ConfigManager.Instance.GetParameterAsString (receipt.sku);
		ShopRealElement.PurchaseSuccess (sku);
	}

		public void HideFadeComplete()
		{
				// This runs as the fade-out tween's callback, so gameplay and the win screen
				// counters start only once the overlay is fully transparent.
				Fade.SetActiveRecursively(false);
				switch(GameState)
				{
				case EGameState.GAME:
						MusicController.Instance.StartBattleSound();
						Generator.Instance.RefreshEnemiesForLevel();
						Generator.Instance.StartGenerate();
						// Launch is invoked one second later, after the enemy set is refreshed and
						// generation has started.
						Generator.Instance.Invoke("Launch",1.0f);
						break;
				case EGameState.END_SCREEN:
						ActiveScreen.GetComponent<WinScreen>().Set();
						break;
				}
		}

		public void ShowFadeComplete()
		{
			
			// Resets the time scale so the new screen runs at normal speed, whatever scale the
			// previous screen left.
			Time.timeScale = 1.0f;
			if(ActiveScreen) Destroy(ActiveScreen);
			if(GameScene) Destroy(GameScene);
				switch(NextState)
				{
				case EGameState.GAMEOVER:
					ActiveScreen = NGUITools.AddChild(GUIPanel, (GameObject)Resources.Load("Windows/GameOverScreen", typeof(GameObject)));
						FlurryAndroid.logEvent("ShowMenu_GAMEOVERSCREEN");
						break;
				case EGameState.END_SCREEN:
						ActiveScreen = NGUITools.AddChild(GUIPanel, (GameObject)Resources.Load("Windows/WinScreen", typeof(GameObject)));
						FlurryAndroid.logEvent("ShowMenu_WINSCREEN");
						break;
				case EGameState.GAME:
						ActiveScreen = NGUITools.AddChild(GUIPanel, (GameObject)Resources.Load("Windows/InGameGUI", typeof(GameObject)));
						GameScene = (GameObject)Instantiate(Resources.Load("Windows/GameScene", typeof(GameObject)), Vector3.zero, Quaternion.identity);
						// Attempts are counted per mission under LevelTry<ActiveMissionLevel>;
						// WinScreen reads this count for its completion event.
						int counter = ConfigManager.Instance.GetParameterAsInt("LevelTry"+GlobalVariables.ActiveMissionLevel.ToString(),0);
						ConfigManager.Instance.SetParameterAsInt("LevelTry"+GlobalVariables.ActiveMissionLevel.ToString(),counter+1);
						FlurryAndroid.logEvent("OnPlayGame");
						break;
				case EGameState.SKILLS:
						MusicController.Instance.StartMenuSound();
						ActiveScreen = NGUITools.AddChild(GUIPanel, (GameObject)Resources.Load("Windows/SkillsScreen", typeof(GameObject)));
						FlurryAndroid.logEvent("ShowMenu_SKILLS");
						break;
				case EGameState.MAIN_SCREEN:
						MusicController.Instance.StartMenuSound();
						ActiveScreen = NGUITools.AddChild(GUIPanel, (GameObject)Resources.Load("Windows/MainScreen", typeof(GameObject)));
						break;
				case EGameState.FORTUNE_WHEEL:
						MusicController.Instance.StartMenuSound();
						ActiveScreen = NGUITools.AddChild(GUIPanel, (GameObject)Resources.Load("Windows/FortuneWheel", typeof(GameObject)));
						FlurryAndroid.logEvent("ShowMenu_FORTUNE_WHEEL");
						break;
				case EGameState.SHOP:
						MusicController.Instance.StartMenuSound();
						ActiveScreen = NGUITools.AddChild(GUIPanel, (GameObject)Resources.Load("Windows/Shop", typeof(GameObject)));
						FlurryAndroid.logEvent("ShowMenu_SHOP");
						break;
				}
				// Setting LOADING_OBJECTS hands control to Update, which starts the fade-out on
				// the next frame; configs are saved after every transition.
				GameState = NextState;
		State = EState.LOADING_OBJECTS;
		IWConfigManager.Instance.SaveConfigs ();
		}
		
		void Update()
		{		
			// The Escape key, which is the Android back button, opens the Chartboost more-apps
			// page from any state.
			if (Input.GetKeyDown (KeyCode.Escape)) {
				IWChartboostManager.Instance.ShowMoreApps ();
			}

			switch(State)
			{
			case EState.SETUP:
					GlobalVariables.Loading();
					Fade.SetActiveRecursively(true);
					State = EState.INITIALIZING;
					break;
			// INITIALIZING calls ShowFadeComplete, which sets LOADING_OBJECTS, so this case runs
			// only once; WORK waits for the next StartFadeTo.
			case EState.INITIALIZING:
					ShowFadeComplete();
					break;
			case EState.WORK:
					break;
			case EState.LOADING_OBJECTS:
					FadeTween = TweenAlpha.Begin(Fade, 0.5f, 0.0f);
					FadeTween.eventReceiver = gameObject;
					FadeTween.callWhenFinished = "HideFadeComplete";
					State = EState.WORK;
					break;
			}
		}

		public void ShowGameOverScreen()
		{
				StartFadeTo(EGameState.GAMEOVER);
		}
	
		public void StartFadeTo(EGameState _state)
		{
					NextState = _state;
					Fade.SetActiveRecursively(true);
					FadeTween = TweenAlpha.Begin(Fade, 0.5f, 1.0f);
					FadeTween.eventReceiver = gameObject;
					FadeTween.callWhenFinished = "ShowFadeComplete";
			// GameState still names the outgoing screen here, so the music fades when entering a
			// game or when leaving the win screen.
			if (_state == EGameState.GAME || GameState == EGameState.END_SCREEN) {
				MusicController.Instance.FaddingSound ();
			}
		}

		public void ShowPause()
		{
				// Adds the pause screen on top without changing ActiveScreen or State.
				NGUITools.AddChild(GUIPanel, (GameObject)Resources.Load("Windows/PauseScreen", typeof(GameObject)));
				FlurryAndroid.logEvent("ShowMenu_PAUSE");
		}

		public void OnApplicationQuit()
		{
				PlayerPrefs.Save();
				IWConfigManager.Instance.SaveConfigs ();
		}
	
}
