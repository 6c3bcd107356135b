/*
 * Runs the post-level win screen. Start resets the on-screen counters, may show an interstitial
 * ad, logs the completion and grants achievements. Set, called when the fade-in finishes, starts
 * four coroutines that count kills, coins, diamonds and experience up to the LevelStatistics
 * totals. The coin and diamond coroutines credit the full amounts to GlobalVariables as they
 * start, while experience is added to the hero tick by tick and UpdateExpBar applies level-ups. A
 * tap or Close calls FastCount, which stops the running counters and jumps each one to its final
 * value.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Locale;

public class WinScreen : BasicWindow
{
	public UILabel LevelText;
	public UILabel KillsText;
	public UILabel ExpiriensText;
	public UILabel LifeText;
	public UILabel LevelProgressText;
	public UISlider LevelProgressSlider;
	public UILabel CoinsText;
	public UILabel DiamondsText;

	public int Level = 0;
	public int Kills = 0;
	public int Expiriens = 0;
	public int Life = 0;

	public int StartProgress = 0;

	public int Coins = 0;
	public int Diamonds = 0;

	public AudioClip winSound;

	public float MaxTime = 1.0f;

	public void Start()
	{
		int isShowAD = ConfigManager.Instance.GetParameterAsInt ("isShowAD", 1);
		int counter = ConfigManager.Instance.GetParameterAsInt("adCounterWin",1);
		// An ad is offered only when winLoseShows is a multiple of five (0, 5, 10, ...).
		// adCounterWin picks the provider: even values use Chartboost and odd values use AdBuddiz,
		// and the counter advances only when an ad is shown.
		if (isShowAD == 1 && (WindowsController.Instance.winLoseShows % 5 == 0)) {
			if(counter % 2 ==0) {
				IWChartboostManager.Instance.ShowInterstitial ();
			} else {
				AdBuddizBinding.ShowAd();
			}
			ConfigManager.Instance.SetParameterAsInt("adCounterWin",counter + 1);
		}
		WindowsController.Instance.winLoseShows++;
		TutorialManager.Instance.ShowTutorial ("Tutorial_7");
		LevelStatistics.ActiveLevel++;
		Expiriens = 0;
		Kills = 0;
		Level = 0;
		StartProgress = 0;
		LevelText.text = GlobalVariables.HeroLevel.ToString ();
		ExpiriensText.text = "0";
		LevelProgressText.text = GlobalVariables.HeroExpiriens.ToString () + "/" + GlobalVariables.GetNeedExpForLvl (GlobalVariables.HeroLevel);
		CoinsText.text = "0";
		DiamondsText.text = "0";
		LevelProgressSlider.sliderValue = GlobalVariables.HeroExpiriens / GlobalVariables.GetNeedExpForLvl(GlobalVariables.HeroLevel);
		KillsText.text = Kills.ToString ();
		LifeText.text = (LevelStatistics.Life * 100.0f).ToString ("F0") + "%";

		audio.clip = winSound;
		audio.Play();
		audio.volume = 0.0f;
		iTween.AudioTo (this.gameObject, iTween.Hash("volume", 1.0f, "time", 0.5f));

		// These keys use ActiveMissionLevel minus one, in the same "LevelTry" key format that
		// WindowsController increments when a GAME screen loads.
		int gameTry = ConfigManager.Instance.GetParameterAsInt ("LevelTry" + (GlobalVariables.ActiveMissionLevel - 1).ToString (), 0);
		float money = ConfigManager.Instance.GetParameterAsFloat ("MoneyOnLevel" + (GlobalVariables.ActiveMissionLevel - 1).ToString (), 0.0f);

		Dictionary<string,string> parameters = new Dictionary<string, string> ();
		parameters.Add ("Level", (GlobalVariables.ActiveMissionLevel-1).ToString ());
		parameters.Add ("LevelTry", gameTry.ToString ());
		parameters.Add ("MoneyOnLevel", money.ToString ());
		FlurryAndroid.logEvent ("LevelComplete", parameters);

		MusicController.Instance.FaddingSound ();
		// The comparison uses 0.9999 rather than 1, so a life fraction within rounding of 1 counts
		// as full.
		if (LevelStatistics.Life >= 0.9999f) {
			IWAchivementManager.Instance.UpdateAchive("achive_defender",1);
		}
		if (GlobalVariables.HeroLevel >= 75) {
			IWAchivementManager.Instance.UpdateAchive("achive_researcher",1);
		}
	}
	
	void Update()
	{
		// Any left click or touch both finishes the tutorial shown in Start and skips the
		// count-up.
		if (Input.GetMouseButtonDown (0)) {
			TutorialManager.Instance.CompleteTutorial ("Tutorial_7");
			FastCount ();
		}
	}

	void PostFacebook () {
		IWFacebookApiManager.Instance.PostMessageWithDialog("https://store.example/apps/details?id=com.example.survivingballad", LocalizationDB.Instance.GetStringByKey("messagePostSocial"), delegate(bool b, string s) {
			// The bonus is paid once per mission level. A successful post sets
			// FreeCoinsForFacebook<level> to 1, so later posts for that level add nothing; the
			// bonus adds the level's coins and diamonds to the totals again.
			int isGift = ConfigManager.Instance.GetParameterAsInt("FreeCoinsForFacebook"+GlobalVariables.ActiveMissionLevel.ToString(),0);
			if(b && isGift == 0) {
				ConfigManager.Instance.SetParameterAsInt("FreeCoinsForFacebook"+GlobalVariables.ActiveMissionLevel.ToString(),1);
				GlobalVariables.Coins += LevelStatistics.Coins;
				GlobalVariables.Diamonds += LevelStatistics.Diamonds;
			}
			Debug.Log("post state: "+b);
		});
	}

	void PostTwitter () {
		IWTwitterApiManager.Instance.PostUpdate(LocalizationDB.Instance.GetStringByKey("messagePostSocial"),delegate(bool b) {
			Debug.Log("post state: "+b);
		});
	}
	
	public void Set()
	{
		// The coroutines are started by name so FastCount can stop them with
		// StopCoroutine(string).
		StartCoroutine("KillsCount");
		StartCoroutine("CoinsCount");
		StartCoroutine("DiamondsCount");
		StartCoroutine("ExpiriensCount");
	}
	
	public override void Close()
	{
		// Finishing the counts first applies all remaining experience and level-ups before the
		// skills screen loads.
		FastCount();
		WindowsController.Instance.StartFadeTo(EGameState.SKILLS);
	}
	private void FastCount()
	{
		// Only the display needs updating for coins and diamonds here, because their coroutines
		// add the full totals to GlobalVariables as they start.
		if (Coins != LevelStatistics.Coins) {
			StopCoroutine ("CoinsCount");
			Coins = LevelStatistics.Coins;
			CoinsText.text = Coins.ToString ();
			
		}
		if (Kills != LevelStatistics.Kills) {
			StopCoroutine ("KillsCount");
			Kills = LevelStatistics.Kills;
			KillsText.text = Kills.ToString ();
		}
		if (Diamonds != LevelStatistics.Diamonds) {
			StopCoroutine ("DiamondsCount");
			Diamonds = LevelStatistics.Diamonds;
			DiamondsText.text = Diamonds.ToString ();
		}
		if (Expiriens != LevelStatistics.Expiriens) {
			StopCoroutine("ExpiriensCount");
			// Adds the experience not yet counted; level-ups applied so far have already reduced
			// the hero experience.
			GlobalVariables.HeroExpiriens += LevelStatistics.Expiriens - Expiriens;
			Expiriens = LevelStatistics.Expiriens;
			UpdateExpBar();
			ExpiriensText.text = Expiriens.ToString ();
		}
	}
	
	IEnumerator KillsCount()
	{
		// The count is spread over about MaxTime seconds. With MaxTime 1 and 200 kills, _tick is
		// 0.005 s and step rounds 0.02/0.005 to 4, so each pass adds 4. With 30 kills, step rounds
		// 0.6 to 1, so kills rise by one every 0.033 s. A zero total gives an infinite _tick and a
		// step of 0, and the loop never runs.
		float _tick = MaxTime / LevelStatistics.Kills;
		int step = Mathf.RoundToInt(0.02f / _tick);
		while(Kills < LevelStatistics.Kills)
		{
			if(step > 1) {
				Kills += Mathf.Min(step, LevelStatistics.Kills - Kills);
			}else {
				Kills++;
			}
			KillsText.text = Kills.ToString();
			yield return new WaitForSeconds(_tick);
		}
	}
	
	IEnumerator CoinsCount()
	{
		float _tick = MaxTime / LevelStatistics.Coins;
		// The whole coin reward is credited before any counting, so stopping the coroutine early
		// leaves the balance complete.
		GlobalVariables.Coins += LevelStatistics.Coins;
		int step = Mathf.RoundToInt (0.02f / _tick);
		while(Coins < LevelStatistics.Coins)
		{
			if(step > 1) {
				Coins += Mathf.Min(step, LevelStatistics.Coins - Coins);
			}else {
				Coins++;
			}
			CoinsText.text = Coins.ToString();

			yield return new WaitForSeconds(_tick);
		}
	}
	IEnumerator DiamondsCount()
	{
		float _tick = MaxTime / LevelStatistics.Diamonds;
		int step = Mathf.RoundToInt (0.02f / _tick);
		GlobalVariables.Diamonds += LevelStatistics.Diamonds;
		while(Diamonds < LevelStatistics.Diamonds)
		{
			if(step > 1) {
				Diamonds += Mathf.Min(step, LevelStatistics.Diamonds - Diamonds);
			} else { 
				Diamonds++;
			}
			DiamondsText.text = Diamonds.ToString();
			// Each pass waits a fixed 0.02 s rather than _tick; _tick only sets the step size.
			yield return new WaitForSeconds(0.02f);
		}
	}
	IEnumerator ExpiriensCount()
	{
		float _tick = MaxTime / LevelStatistics.Expiriens;
		int step = Mathf.RoundToInt(0.02f / _tick);
		Debug.Log(MaxTime+" / "+LevelStatistics.Expiriens);
		Debug.Log ("TICK: " + (_tick*100000.0f));
		Debug.Log ("STEP: " + step);
		while(Expiriens < LevelStatistics.Expiriens)
		{
			if(step > 1) {
				// Clamping step to what remains makes the last pass land exactly on the total; the
				// reassigned step matters only on that pass, after which the loop ends.
				step = Mathf.Min(step, LevelStatistics.Expiriens - Expiriens);
				Expiriens += step;
				GlobalVariables.HeroExpiriens += step;
			} else {
				Expiriens++;
				GlobalVariables.HeroExpiriens++;
			}
			ExpiriensText.text = Expiriens.ToString();
			// Experience goes into GlobalVariables.HeroExpiriens as it counts, and UpdateExpBar
			// turns any surplus into levels on each pass.
			UpdateExpBar();
			yield return new WaitForSeconds(0.02f);
		}
	}
	
	/// <summary>
	/// Applies every level-up that the hero experience covers, so a skip past several levels
	/// applies them all.
	/// </summary>
	void UpdateExpBar()
	{
		while (GlobalVariables.HeroExpiriens >= GlobalVariables.GetNeedExpForLvl (GlobalVariables.HeroLevel)) {
			GlobalVariables.HeroExpiriens -= GlobalVariables.GetNeedExpForLvl (GlobalVariables.HeroLevel);
			GlobalVariables.HeroLevel ++;
			LevelText.text = GlobalVariables.HeroLevel.ToString();
			animation.Play("LevelUp");
		}
		LevelProgressText.text = GlobalVariables.HeroExpiriens.ToString () + "/" + GlobalVariables.GetNeedExpForLvl (GlobalVariables.HeroLevel);
		LevelProgressSlider.sliderValue = GlobalVariables.HeroExpiriens / GlobalVariables.GetNeedExpForLvl(GlobalVariables.HeroLevel);
	}
}
