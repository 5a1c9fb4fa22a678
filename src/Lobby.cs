/*
 * Runs the lobby screen: the gold labels, the countdown to the next ad reward, scene changes and
 * click sounds. The Select methods switch on fade-in objects. The matching FinishStart methods
 * save Animals.instance.playID as "SelectAnimal" and then load a scene. ADGIFT runs waitAD, which
 * waits for Google sign-in when that option is on, then polls for a Unity ad and shows it.
 * HandleShowResult gives coins and resets the timer for a finished ad, and it may also schedule a
 * local reminder through the native notification plugin.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;
using VoxelBusters.NativePlugins;
using System.Collections.Generic;
using System;
public class Lobby : MonoBehaviour {
	public static Lobby instance;

	public GameObject fadeOut;
	public GameObject fadeInBeach;
	public GameObject fadeInStadium;
	public GameObject fadeInStadiumBaseBall;
	public GameObject fadeInGolf;

	public GameObject fadeInExit;
	public GameObject Waiting;
	public UILabel[] labelGold;
	public UILabel labelRemainTime;

	public UISprite missionNews;
	public AudioSource BGMSource;
	public GameObject ADNow;
	public GameObject FBManagerObj;


	/// <summary>
	/// sec of 0 or less shows "NOW!" with the ADNow marker. Otherwise it shows hours:minutes, with
	/// seconds dropped. For example 3725 gives hour 1 and min 2, and the label reads "01:02".
	/// </summary>
	public void SetRemainTime(int sec){
		if(sec<=0){
			ADNow.SetActive(true);
			labelRemainTime.text = "NOW!";
		}else{
			ADNow.SetActive(false);
			int hour = sec/60/60;
			int min = sec%3600/60;
			labelRemainTime.text = hour.ToString("00:")+min.ToString("00");
		}
	}
	/// <summary>
	/// Every label in labelGold gets the same MissionManager total.
	/// </summary>
	public void SetGold(){
		for(int i=0;i<labelGold.Length;i++){
			labelGold[i].text = MissionManager.instance.totalGold.ToString();
		}
	}
	// Use this for initialization
	void Start () {
		// FBManagerObj is turned off even when this instance is not the one kept.
		FBManagerObj.SetActive(false);
		if(instance==null){
			instance = this;
			StartCoroutine(postStart());
		}
	}
	IEnumerator postStart(){
		// Waits five frames before checking login, giving other objects' Start methods time to
		// run.
		for(int i=0;i<5;i++){
			yield return null;
		}
		if(!PlayService.instance.Login){
			PlayService.instance.FirstSetup();
		}

	}
	public void FinishAppear(){
		fadeOut.SetActive(false);
	}
	public void SelectBeach(){
		fadeInBeach.SetActive(true);
	}
	public void SelectStadium(){
		fadeInStadium.SetActive(true);
	}
	public void SelectStadiumBaseball(){
		fadeInStadiumBaseBall.SetActive(true);
	}
	public void SelectGolf(){
		fadeInGolf.SetActive(true);
	}
	/// <summary>
	/// The fade-in objects call these when they finish. The selection is saved before the scene
	/// loads so the next scene can read it.
	/// </summary>
	public void FinishStartBeach(){
		PlayerPrefs.SetInt("SelectAnimal",Animals.instance.playID);
		Application.LoadLevel("Basic");
	}
	public void FinishStartStadium(){
		PlayerPrefs.SetInt("SelectAnimal",Animals.instance.playID);
		Application.LoadLevel("Stadium");
	}
	public void FinishStartStadiumBaseBall(){
		PlayerPrefs.SetInt("SelectAnimal",Animals.instance.playID);
		Application.LoadLevel("Stadium_Baseball");
	}
	public void FinishStartGolf(){
		
		PlayerPrefs.SetInt("SelectAnimal",Animals.instance.playID);
		Application.LoadLevel("Golf Field");
	}
	public void StartExit(){
		PlayerPrefs.SetInt("SelectAnimal",Animals.instance.playID);
		fadeInExit.SetActive(true);
	}
	/// <summary>
	/// Sends the carousel back to the last unlocked animal before opening the stage selector.
	/// </summary>
	public void StartBTN(){
		Animals.instance.preMovePlay();
		LobbyPopup.instance.OpenStageSelector();
	}


	public void ADGIFT(){
		// The coroutine starts only when MissionManager says an ad refill is available.
		if(MissionManager.instance.CheckADRefill()){

			StartCoroutine(waitAD());
		}
	}
	IEnumerator waitAD(){
		Waiting.SetActive(true);
		// With "GoogleService" at 0 the first loop ends after one half-second wait. With 1 it
		// waits up to ten half-seconds for login, plus three more seconds once logged in.
		int google = PlayerPrefs.GetInt("GoogleService",0);
		for(int i=0;i<10;i++){
			yield return new WaitForSeconds(0.5f);
			if(google==1 && PlayService.instance.Login){
				yield return new WaitForSeconds(3.0f);
				break;
			}
			if(google==0){
				break;
			}
		}
		// Polls ad readiness up to ten times, half a second apart. If no ad is ready, Waiting is
		// hidden and nothing is shown.
		for(int i=0;i<10;i++){
			yield return new WaitForSeconds(0.5f);
			if(Advertisement.IsReady()){
				ShowOptions options= new ShowOptions();
				options.resultCallback = HandleShowResult;

				Advertisement.Show("",options);
				break;
			}
		}
		Waiting.SetActive(false);
	}

	/// <summary>
	/// Waiting is shown again while results are handled and hidden half a second later by
	/// waitClose, whatever the result. Only Finished grants a reward.
	/// </summary>
	private void HandleShowResult(ShowResult result){
		Waiting.SetActive(true);
		switch(result){
		case ShowResult.Finished:
			Debug.Log("The ad was successfully shown.");
			MissionManager.instance.SetNextAD();
			// The integer overload excludes its maximum, so the gift is 50 to 119 coins.
			int value = UnityEngine.Random.Range(50,120);
			LobbyPopup.instance.OpenCoinGift(value);
			instance.SetRemainTime(MissionManager.instance.GetRemainADTimeSEC());
			SetGold();
			if(LobbyPopup.instance.PUSH){
				// Schedules a reminder 32400 seconds ahead, only when the PUSH setting in
				// LobbyPopup is on.
				ScheduleNotification(32400);
			}
			MissionManager.instance.UpdateGameInfo();
			break;
		case ShowResult.Skipped:
			Debug.Log("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError("The ad failed to be shown.");
			break;
		}
		StartCoroutine(waitClose());
	}
	IEnumerator waitClose(){
		yield return new WaitForSeconds(0.5f);
		Waiting.SetActive(false);
	}

	/// <summary>
	/// Clears the shared reference without checking which object owns it.
	/// </summary>
	public void OnDestroy(){
		instance =null;
	}

	// Update is called once per frame
	void Update () {
		// A click on a UI object plays the object sound; any other click plays the plain click.
		if(Input.GetMouseButtonDown(0) && UICamera.Raycast(Input.mousePosition)){
			SoundManager.instance.MakeOBJClick();
		}else if(Input.GetMouseButtonDown(0)){
			SoundManager.instance.MakeClick();
		}
	}
	#region NativePluginsDemo

	/// <summary>
	/// Fire time is the current time plus _fireAfterSec. The title and ticker text come from
	/// entries 82 and 81 in TextContainer.
	/// </summary>
	private void ScheduleNotification(long _fireAfterSec)
	{
		IDictionary _userInfo	= new Dictionary<string, string>();
		_userInfo["data"]		= "custom data";
		
		// Setup iOS properties.
		CrossPlatformNotification.iOSSpecificProperties _iOSProperties = new CrossPlatformNotification.iOSSpecificProperties();
		{
			_iOSProperties.HasAction		= true;
			_iOSProperties.AlertAction		= "alert action";
		}
		
		// Setup android properties.
		CrossPlatformNotification.AndroidSpecificProperties _androidProperties = new CrossPlatformNotification.AndroidSpecificProperties();
		{
			_androidProperties.ContentTitle		= TextContainer.instance.GetString(82);
			_androidProperties.TickerText		= TextContainer.instance.GetString(81);
			_androidProperties.LargeIcon		= "NativePlugins.png";

		}
		
		// Create notification.
		CrossPlatformNotification _notification = new CrossPlatformNotification();
		{
			_notification.AlertBody			= TextContainer.instance.GetString(81);
			_notification.FireDate			= System.DateTime.Now.AddSeconds(_fireAfterSec);
			_notification.RepeatInterval	= eNotificationRepeatInterval.NONE;
			_notification.SoundName			= "Notification.mp3";
			_notification.UserInfo			= _userInfo;
			
			// Set platform specifc properties.
			_notification.iOSProperties		= _iOSProperties;
			_notification.AndroidProperties	= _androidProperties;
		}


		// Clear badge count and cancel existing local notifications.
		NPBinding.NotificationService.ClearNotifications();
		NPBinding.NotificationService.CancelAllLocalNotification();
		NPBinding.NotificationService.ScheduleLocalNotification(_notification);
	}
	
	/// <summary>
	/// These empty handlers exist so OnEnable and OnDisable have something to subscribe.
	/// </summary>
	private void DidLaunchWithLocalNotificationEvent(CrossPlatformNotification _notification)
	{
	}
	
	private void DidLaunchWithRemoteNotificationEvent(CrossPlatformNotification _notification)
	{
	}
	
	private void DidReceiveLocalNotificationEvent(CrossPlatformNotification _notification)
	{
	}
	
	private void DidReceiveRemoteNotificationEvent(CrossPlatformNotification _notification)
	{
	}

	private void DidFinishRegisterForRemoteNotificationEvent (string _deviceToken, string _error)
	{
	}
	#endregion

	#region Mono Behaviour
	
	/// <summary>
	/// Handlers are added here and removed in OnDisable, so the static events drop this object
	/// whenever it is disabled or destroyed.
	/// </summary>
	protected void OnEnable ()
	{
		// Register notification request callbacks.
		NotificationService.DidFinishRegisterForRemoteNotificationEvent	+= DidFinishRegisterForRemoteNotificationEvent;
		NotificationService.DidLaunchWithLocalNotificationEvent			+= DidLaunchWithLocalNotificationEvent;
		NotificationService.DidLaunchWithRemoteNotificationEvent		+= DidLaunchWithRemoteNotificationEvent;
		NotificationService.DidReceiveLocalNotificationEvent			+= DidReceiveLocalNotificationEvent;
		NotificationService.DidReceiveRemoteNotificationEvent			+= DidReceiveRemoteNotificationEvent;
	}
	
	protected void OnDisable ()
	{
		// De-register notification request callbacks.
		NotificationService.DidFinishRegisterForRemoteNotificationEvent	-= DidFinishRegisterForRemoteNotificationEvent;
		NotificationService.DidLaunchWithLocalNotificationEvent			-= DidLaunchWithLocalNotificationEvent;
		NotificationService.DidLaunchWithRemoteNotificationEvent		-= DidLaunchWithRemoteNotificationEvent;
		NotificationService.DidReceiveLocalNotificationEvent			-= DidReceiveLocalNotificationEvent;
		NotificationService.DidReceiveRemoteNotificationEvent			-= DidReceiveRemoteNotificationEvent;
	}
	#endregion
}
