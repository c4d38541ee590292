/*
 * Runs a Unity bell scene: a clock whose hands follow system time, a camera that plays animated
 * tours, a UI panel with a 24-key keyboard, bells that swing and sound when pressed, and a static
 * two-track recorder. Bell presses call BcRecorder.recordButton, which stores the bell number, the
 * action and the time while a take is running. BcPanel ticks the recorder from FixedUpdate. During
 * playback the recorder raises playEvent, which BcPanel turns into pointer events on the keyboard
 * buttons. While recording, the recorder replays the other track through playNoRecEvent straight
 * to the bells, and takes are saved and loaded as delimited text files under persistentDataPath.
 */
using System;
using System.Runtime.InteropServices;
using AOT;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Accepts a Type argument and keeps nothing from it.
/// </summary>
public sealed class MonoPInvokeCallbackAttribute : System.Attribute { public MonoPInvokeCallbackAttribute(Type type) { } }

public class BckClock:MonoBehaviour {

	
	/// <summary>
	/// These start at -1, which no DateTime field can hold, so the first Update sees every field as
	/// changed and places all hands.
	/// </summary>
	int Secondi=-1;
	int Minuti=-1;
	int Ore=-1;

	Transform tr_centro;

	Transform sp_sec;
	Transform sp_min;
	Transform sp_ore;

	// Use this for initialization
	void Start () {
		// Every hand rotates around this child's position, so all four children must exist or
		// Update fails on a null Transform.
		tr_centro=transform.Find("centro");

		sp_min=transform.Find("sp_min");
		sp_ore=transform.Find("sp_ore");
		sp_sec=transform.Find("sp_sec");
	}



	// Update is called once per frame
	void Update () {
		// Only caches the hour here; the hour hand is turned in the minute branch below using this
		// cached value.
		if(Ore!=DateTime.Now.Hour){
			Ore=DateTime.Now.Hour;
		}
		if(Secondi!=DateTime.Now.Second){
			Secondi=DateTime.Now.Second;
			// Worked example: at 15 s with z at 300, CalcRotate gives 90 - 60 = 30, and rotating
			// 30 about Vector3.back leaves z at 270.
			sp_sec.RotateAround(tr_centro.position, Vector3.back,CalcRotate(Secondi,sp_sec.eulerAngles.z));
		}
		if(Minuti!=DateTime.Now.Minute){
			Minuti=DateTime.Now.Minute;
			sp_min.RotateAround(tr_centro.position, Vector3.back,CalcRotate(Minuti,sp_min.eulerAngles.z));
			// The hour hand moves once per minute change, so it advances in half-degree steps
			// between whole hours.
			sp_ore.RotateAround(tr_centro.position, Vector3.back,CalcRotateOre(Minuti,Ore,sp_ore.eulerAngles.z));
		}
	}

	/// <summary>
	/// Calculals the rotate grad.
	/// </summary>
	/// <returns>The rotate grad.</returns>
	/// <param name="time">Time.</param>
	/// <param name="ActualAngle">Actual angle.</param>
	private float CalcRotate (int time, float ActualAngle){
		// Rotating about Vector3.back subtracts the result from the z angle, so the hand lands at
		// z = 360 - time*6 whatever its starting angle; each unit is 6 degrees of a 60-step dial.
		return ((time*6)-(360-ActualAngle));
	}
	/// <summary>
	/// Calculals the rotate grad.
	/// </summary>
	/// <returns>The rotate grad.</returns>
	/// <param name="timeMinuti">Minutes.</param>
	/// <param name="timeOre">Hours.</param>
	/// <param name="ActualAngle">Actual angle.</param>
	private float CalcRotateOre (int timeMinuti, int timeOre, float ActualAngle){
		// Uses the same absolute placement with 30 degrees per hour plus 0.5 per minute. At 15:30
		// the amount is 450 + 15 = 465, which points the same way as 105, so 24-hour values need
		// no reduction.
		return ((timeOre*30)+(timeMinuti*0.5f)-(360-ActualAngle));
	}

}

/// <summary>
/// Shows press state by flipping a child Image about its x axis.
/// </summary>
public class BcButton:MonoBehaviour {

	[SerializeField] Image img;
	Sprite imgOn ;
	Sprite imgOff ;

	// Use this for initialization
	void Start () {
		// Overwrites the serialized img with the child named Image, so that child must exist.
		img=gameObject.transform.Find("Image").GetComponent<Image>();
		imgOn =Resources.Load("Resources/Button/pedaled01")as Sprite;
		imgOff=Resources.Load("Resources/Button/pedaled")as Sprite;
	}

	// Update is called once per frame
	void Update () {
		
	}

	// When Pointer Down
	public void Down(){
		// A 180 degree turn about x mirrors the image vertically while held; Up sets all angles
		// back to zero.
		img.transform.eulerAngles= new Vector3(180f,0f,0f);	
	}

	// When Pointer Up
	public void Up(){
		img.transform.eulerAngles= new Vector3(0f,0,0);	
	}


}




/// <summary>
/// Plays one of three Animator tours on the camera and colours the matching tour button: green
/// while running, yellow while paused, clear otherwise.
/// </summary>
public class BcCamera:MonoBehaviour {

	Vector3 origPosiz;
	Vector3 origRotat;

	Animator anm;
	bool tourPause = true;

	/// <summary>
	/// Caches the starting pose so goToHome can restore it after an animation has moved the camera.
	/// </summary>
	void Start () {
		anm=this.GetComponent<Animator>();
		origPosiz = transform.position;
		origRotat=transform.eulerAngles;
	}

	void Awake () {
	}

	/// <summary>
	/// tourPause starts true and is shared by all three tours, so the first call plays (green) and
	/// each later call flips between play and pause whichever tour ran before. StopTour and
	/// goToHome leave the flag unchanged, and the animator ends up enabled exactly when the tour is
	/// not paused.
	/// </summary>
	public void StartTour(string btnumber){
		ClearButtonTour();
		tourPause=!tourPause;
		if(tourPause){
			GameObject.Find("btn_tour_0"+btnumber).GetComponent<Image>().color=Color.yellow;
		}else{
			GameObject.Find("btn_tour_0"+btnumber).GetComponent<Image>().color=Color.green;
		}
		anm.enabled=!tourPause;

	}

	/// <summary>
	/// Play switches the state before StartTour decides whether the animator stays enabled, so a
	/// call that pauses still selects this clip.
	/// </summary>
	public void StartTour01(){
		anm.enabled=true;
		anm.Play("CarillionAnim01");
		StartTour("1");
	}
	public void StartTour02(){
		anm.enabled=true;
		anm.Play("CarillionAnim02");
		StartTour("2");
	}
	public void StartTour03(){
		anm.enabled=true;
		anm.Play("CarillionAnim03");
		StartTour("3");
	}
	
	public void StopTour(){
		ClearButtonTour();
		anm.enabled=false;
	}

	public void goToHome(){
		StopTour();
		transform.position=origPosiz;
		transform.eulerAngles=origRotat;
		anm.Rebind();
	}

	void Update () {
	}

	/// <summary>
	/// GameObject.Find only sees active objects, so all three buttons must be active when this
	/// runs.
	/// </summary>
	private void ClearButtonTour(){
		GameObject.Find("btn_tour_01").GetComponent<Image>().color=Color.clear;
		GameObject.Find("btn_tour_02").GetComponent<Image>().color=Color.clear;
		GameObject.Find("btn_tour_03").GetComponent<Image>().color=Color.clear;

	}


}

/// <summary>
/// Hosts the on-screen keyboard and record controls and connects them to the static BcRecorder.
/// </summary>
public class BcPanel:MonoBehaviour {

	

	bool cameraIsActive;

	GameObject pnl_keyb;
	Vector3 pnl_keyb_origPosiz;

	GameObject btn_record;
	GameObject[] btn_Command;

	// Use this for initialization
	void Start () {
		// Resets the recorder. Its events were already subscribed in Awake, which Unity runs
		// before Start, and init does not touch those subscriptions.
		BcRecorder.init();
		pnl_keyb=transform.Find("Keyboard").gameObject;
		pnl_keyb_origPosiz=pnl_keyb.transform.localPosition;

		btn_record=GameObject.Find("/Canvas/Panel_0/btn_record");

		// cameraIsActive is still false at this point, so the camera panel starts hidden.
		transform.Find("Panel_0/Panel_camera").gameObject.SetActive(cameraIsActive);
		transform.Find("Panel_record").gameObject.SetActive(false);
	}

	void Awake(){
		// Slot 0 stays empty. Buttons btn_01..btn_12 come from Keyboard_dw and btn_13..btn_24 from
		// Keyboard_up, with the index zero-padded to two digits (5 becomes 05).
		btn_Command= new GameObject[25];
		for(int i=1;i<13;i++){
			btn_Command[i]=GameObject.Find("/Canvas/Keyboard/Keyboard_dw/btn_"+i.ToString().PadLeft(2,'0')).gameObject;
		}
		for(int i=13;i<25;i++){
			btn_Command[i]=GameObject.Find("/Canvas/Keyboard/Keyboard_up/btn_"+i.ToString().PadLeft(2,'0')).gameObject;
		}

		// Both end events share one handler, which releases every key and resets the record icon.
		BcRecorder.playEvent+=playEvent;
		BcRecorder.endPlayEvent+=EndPlayEvent;
		BcRecorder.endRecordEvent+=EndPlayEvent;

	}
	// Update is called once per frame
	void Update () {
	}
	void FixedUpdate() 
	{ 
		// The recorder is ticked here at the fixed timestep, so event times are checked once per
		// physics step.
		BcRecorder.update();

		// The record button turns backwards with progress: at a progress of 0.25 it sits at 360 -
		// 90 = 270 degrees.
		if(BcRecorder.isInPlay()){
			btn_record.transform.eulerAngles=new Vector3(0,0,(360-(BcRecorder.GetPlayPerc()*360)));
		}
		if(BcRecorder.isInRec()){
			btn_record.transform.eulerAngles=new Vector3(0,0,(360-(BcRecorder.GetPlayPerc()*360)));
		}
		MovePanel();
	}

	bool keyboardIsActive=true;
	
	/// <summary>
	/// Shows the this panel.
	/// </summary>
	public void HideShowKeyboard(){
		// Each toggle starts a slide toward the new target; the hidden position is 750 units below
		// the stored original.
		keyboardIsActive=!keyboardIsActive;
		isRunMoveKebPanel=true;
		GameObject.Find("Panel_0/btn_hide").transform.Rotate(new Vector3(0f,0f,180f));

		if(keyboardIsActive){
			pnl_keyb_Target=new Vector3(pnl_keyb_origPosiz.x,pnl_keyb_origPosiz.y,pnl_keyb_origPosiz.z);
		}else{
			pnl_keyb_Target=new Vector3(pnl_keyb_origPosiz.x,pnl_keyb_origPosiz.y-750,pnl_keyb_origPosiz.z);
		}
	}
	/// <summary>
	/// Shows the this panel.
	/// </summary>
	public void HideShowCameraPanel(){
		cameraIsActive=!cameraIsActive;
		this.transform.Find("Panel_0/Panel_camera").gameObject.SetActive(cameraIsActive);
	}

	bool isRunMoveKebPanel = false;
	Vector3 pnl_keyb_Target;
	void MovePanel(){
		if(isRunMoveKebPanel){
			// Inside FixedUpdate, deltaTime is the fixed step, so each step closes a fixed share
			// of the remaining gap (about 4% at a 0.02 s step). The panel eases in and never
			// exactly arrives, so the checks below stop it within 1 unit of the target.
			pnl_keyb.transform.localPosition = Vector3.Lerp(pnl_keyb.transform.localPosition, pnl_keyb_Target,  Time.deltaTime * 2);
			if((pnl_keyb.transform.localPosition.y >= (pnl_keyb_origPosiz.y-1) && keyboardIsActive)||
			   (pnl_keyb.transform.localPosition.y <= (pnl_keyb_Target.y+1)&& !keyboardIsActive)){
				isRunMoveKebPanel=false;
			}
		}

	}

	/// <summary>
	/// An upDw of 1 matches BcRecorder.Azione.Down and sends pointer down; any other value sends
	/// pointer up. The slot used is indexBell + 1, so bell 0 drives btn_01 and bell 23 drives
	/// btn_24.
	/// </summary>
	public void playEvent(int indexBell,int upDw){
		if(upDw==1){
			ExecuteEvents.Execute(btn_Command[indexBell+1], new PointerEventData(EventSystem.current), ExecuteEvents.pointerDownHandler);
		}else{
			ExecuteEvents.Execute(btn_Command[indexBell+1], new PointerEventData(EventSystem.current), ExecuteEvents.pointerUpHandler);
		}
	}

	public void EndPlayEvent(){
		for(int i=1;i<25;i++){
			ExecuteEvents.Execute(btn_Command[i], new PointerEventData(EventSystem.current), ExecuteEvents.pointerUpHandler);
		}
		GameObject.Find("/Canvas/Panel_0/btn_record").GetComponent<Image>().sprite=Resources.Load<Sprite>("icons/38-01");

	}


}

/// <summary>
/// Static two-track recorder in which each row of rec holds up to maxIndex events as (bell, action,
/// seconds from start). Recording writes track trackRec while replaying track trk through
/// playNoRecEvent. Playback raises playEvent for the tracks enabled by SetTrackPlay, and update
/// must run every tick for either mode to advance.
/// </summary>
public class BcRecorder:MonoBehaviour {
	public enum Azione {Down = 1, Up=0}
	
	public delegate void PlayDelegate(int indexBell,int upDw );
	public static event PlayDelegate playEvent;
	public delegate void PlayDelegateNoRec(int indexBell,int upDw );
	public static event PlayDelegateNoRec playNoRecEvent;
	public delegate void EndPlayDelegate();
	public static event EndPlayDelegate endPlayEvent;
	public delegate void EndLoadDelegate(int tonalita,int ottava,int scala,float[,] parametri );
	public static event EndLoadDelegate endLoadEvent;
	public delegate void EndRecordDelegate();
	public static event EndRecordDelegate endRecordEvent;

	private const int maxIndex = 10000;
	/// <summary>
	/// In seconds; update closes a take once the elapsed time reaches this value, and recording
	/// progress is measured against it.
	/// </summary>
	private const float maxTimeRec = 300;

	private static float[,,] rec= new float[2,maxIndex,3];
	private static int[] indexTrack;

	public static bool isInStartMode = false;
	
	/// <summary>
	/// Event counts per track, frozen by stopRec; playback and Save read only these leading entries
	/// of rec.
	/// </summary>
	public static int[] LastRecIndexTrack;
	private static int index=0;
	public static int LastRecIndexMax=0;

	private static float[] endTimeTrack;
	private static float endTime=0;
	private static float endTimeMax=0;

	private static int trackRec=0;
	private static int indexPlay=0;
	private static int[] indexPlayTrack;
	private static int trkStart = 0;
	private static int trkEnd = 0;

	private static bool isInRecording = false;
	private static bool isInPlaing = false;
	/// <summary>
	/// Holds Time.time at the start of the current take or playback, and both recorded times and
	/// playback offsets are measured from it.
	/// </summary>
	private static float memStartTimeRec=0;
	private static float deltatTime=0;
	private static float playPerc=0;
	private static bool playLoop = false;

	/// indicate write play track
	private static int trk=0;

	private static bool[] track_isPlay;

	/// <summary>
	/// Init the recorder.
	/// </summary>
	public static void init(){
		isInRecording=false;
		isInPlaing = false;
		index=0;indexPlay=0;
		memStartTimeRec=0;
		playPerc=0;
		playLoop=false;
		indexTrack= new int[2]{0,0};
		LastRecIndexTrack= new int[2]{0,0};
		endTimeTrack= new float[2]{0,0};
		indexPlayTrack = new int[2]{0,0};
		track_isPlay = new bool[2]{false,false};
		endTimeMax=0;
	}
	/// <summary>
	/// Is in Record .
	/// </summary>
	/// <returns></returns>
	public static bool isInRec( ){ return isInRecording;}
	/// <summary>
	/// Is in play .
	/// </summary>
	/// <returns></returns>
	public static bool isInPlay( ){ return isInPlaing;}

	/// <summary>
	/// Stops the rec.
	/// </summary>
	public static void stopRec(){
		isInRecording = false;
		// Freezes each track's event count and takes the track's end time from the time stamp of
		// its last event.
		for(int i=0;i<2;i++){
			LastRecIndexTrack[i]=indexTrack[i];
			if(LastRecIndexTrack[i]>0){
				endTimeTrack[i]=rec[i,LastRecIndexTrack[i]-1,2];
			}else{
				endTimeTrack[i]=i;
			}
			
		}
		// Playback lasts until the longer track ends: track 0 ending at 12.5 s and track 1 at 8 s
		// give an endTimeMax of 12.5.
		LastRecIndexMax = LastRecIndexTrack[0] > LastRecIndexTrack[1] ? LastRecIndexTrack[0] : LastRecIndexTrack[1];
		endTimeMax = endTimeTrack[0] > endTimeTrack[1] ? endTimeTrack[0] : endTimeTrack[1];

	}
	/// <summary>
	/// Start the rec.
	/// </summary>
	public static void startRec(){
		
		// Only the track being recorded is wiped, so the other track keeps its events and can be
		// heard during the take.
		for(int i=0;i<maxIndex;i++){
			rec[trackRec,i,0]=0;
			rec[trackRec,i,1]=0;
			rec[trackRec,i,2]=0;
		}
		indexTrack[trackRec]=0;
		memStartTimeRec=Time.time;
		// trk is the opposite track, and it is rewound so update replays it from the start
		// alongside the new take.
		if(trackRec==0){
			trk=1;
		}else {
			trk=0;
		}
		indexPlayTrack[trk]=0;
		
		isInRecording=true;
	}
	/// <summary>
	/// Records the button.
	/// </summary>
	/// <param name="indexBell">Index bell.</param>
	/// <param name="updw">Down or up.</param>
	public static void recordButton(int indexBell,Azione updw){
		recordButton(indexBell, updw,(Time.time - memStartTimeRec));
	}

	private static void recordButton(int indexBell,Azione updw,float time){
		// Presses outside a take are not stored; Load depends on startRec having set this flag.
		if(!isInRecording){ return;}
		rec[trackRec,indexTrack[trackRec],0]=indexBell;
		rec[trackRec,indexTrack[trackRec],1]=(int) updw;
		rec[trackRec,indexTrack[trackRec],2]=time;
		indexTrack[trackRec]++;
	}

	/// <summary>
	/// Start the play.
	/// </summary>
	public static void startPlay(){
		// Requires a stopped take with events and at least one enabled track; otherwise play ends
		// and endPlayEvent is raised.
		if (LastRecIndexMax > 0 && (track_isPlay[0] || track_isPlay[1])) {
			indexPlayTrack[0] = indexPlayTrack[1] = 0;
			memStartTimeRec = Time.time;
			isInPlaing=true;
			if(track_isPlay[0]){ trkStart=0; } else {trkStart=1;}
			// Track playback loops over trkx from trkStart up to but not including trkEnd. Both
			// tracks on gives 0..2, only the first gives 0..1, only the second gives 1..2; with
			// neither there is no playback.
			if(track_isPlay[1]){ trkEnd=2;   } else {trkEnd=1;}
		} else {
			stopPlay();
		}
	}
	/// <summary>
	/// Stops the play.
	/// </summary>
	public static void stopPlay(){
		isInPlaing=false;

		// The event is raised with no null check, so a handler must be subscribed (BcPanel does
		// this in Awake) before this runs.
		endPlayEvent();
	}
	/// <summary>
	/// managed Update
	/// </summary>
	public static void update(){
		if(isInPlaing){
			// Progress is elapsed time over the longer track's end time, so it climbs toward 1
			// across one pass.
			deltatTime=(Time.time - memStartTimeRec);
			playPerc=deltatTime/endTimeMax;
			for(int trkx=trkStart;trkx<trkEnd;trkx++){
				// At most one event per track is sent per call, so two events 0.005 s apart go out
				// on consecutive ticks.
				if(deltatTime>rec[trkx,indexPlayTrack[trkx],2]){
					// A track's events are sent once its next event time has passed. The end check
					// below runs only inside that branch, and waits for every played track's events.
					if(indexPlayTrack[trkx]<LastRecIndexTrack[trkx]){
						playEvent((int)rec[trkx,indexPlayTrack[trkx],0],(int)rec[trkx,indexPlayTrack[trkx],1]);
						indexPlayTrack[trkx]++;
					}

					if(deltatTime>=endTimeMax && indexPlayTrack[trkStart]>=LastRecIndexTrack[trkStart] && indexPlayTrack[trkEnd-1]>=LastRecIndexTrack[trkEnd-1]){
						if(playLoop){
							// startPlay resets the clock and the play indexes, and the break skips
							// the remaining track for this call.
							startPlay();
							break;
						}else{
							playPerc=1;
							endPlayEvent();
							isInPlaing=false;
							break;
						}
					}
				}
			}
		}

		if(isInRecording){
			// The same clock drives the replay of the other track, one event per call, with
			// progress measured against maxTimeRec: 75 s elapsed gives 0.25.
			deltatTime=(Time.time - memStartTimeRec);
			playPerc=deltatTime/maxTimeRec;
			if(deltatTime>rec[trk,indexPlayTrack[trk],2] && indexPlayTrack[trk]<LastRecIndexTrack[trk]){
				playNoRecEvent((int)rec[trk,indexPlayTrack[trk],0],(int)rec[trk,indexPlayTrack[trk],1]);
				indexPlayTrack[trk]++;
			}
			if(playPerc>=1){
				// The take is closed through stopRec and endRecordEvent is raised, which also
				// needs a subscriber.
				stopRec();
				endRecordEvent();
			}
		}

	}
	/// <summary>
	/// Gets the play perc.
	/// </summary>
	/// <returns>The play perc.</returns>
	public static float GetPlayPerc(){return playPerc;}
	/// <summary>
	/// Sets the loop.
	/// </summary>
	public static void SetLoop(){
		playLoop=!playLoop;
	}
	/// <summary>
	/// Sets the loop off.
	/// </summary>
	public static void SetLoopOff(){
		playLoop=false;
	}
	/// <summary>
	/// Gets the loop.
	/// </summary>
	/// <returns><c>true</c>, if loop was gotten, <c>false</c> otherwise.</returns>
	public static bool GetLoop(){
		return playLoop;
	}
	
	/// <summary>
	/// Save the specified game and index.
	/// </summary>
	/// <param name="game">Game.</param>
	/// <param name="fileIndex">Index.</param>
	public static void Save(string game, int fileIndex){
		string ss="";
		// Writes a header item, then one item per stored event. Items end with | and fields are
		// separated by ;, and floats use the current culture's default formatting, as float.Parse
		// does on load.
		ss+="trkmax;";ss+=endTimeTrack[0]+";";ss+=endTimeTrack[1]+";";ss+=";|";
		for(int trk=0;trk<2;trk++){
			for(int i=0;i<LastRecIndexTrack[trk];i++){
				ss+="bl;";
				ss+=trk+";";
				ss+=rec[trk,i,0]+";";
				ss+=rec[trk,i,1]+";";
				ss+=rec[trk,i,2]+"|";
			}
		}
		Debug.Log(System.IO.Path.Combine (Application.persistentDataPath, game + "_" +fileIndex + ".blr"));
		System.IO.File.WriteAllText(System.IO.Path.Combine (Application.persistentDataPath, game + "_" + fileIndex + ".blr"),ss); 
	}
	/// <summary>
	/// Load the specified game and index.
	/// </summary>
	/// <param name="game">Game.</param>
	/// <param name="index">Index.</param>
	public static void Load (string game, int index){
		// Both tracks are emptied, startRec opens the current trackRec for writing, and loadProcess
		// switches trackRec per line. stopRec then recomputes counts and end times from what was loaded.
		indexTrack[0]=indexTrack[1]=0;
		Array.Clear(rec,0,rec.Length);
		startRec();
		loadProcess(System.IO.File.ReadAllText(System.IO.Path.Combine (Application.persistentDataPath, game +"_"+ index+".blr")));
		stopRec();
	}
	private static void loadProcess(string text){
		// RemoveEmptyEntries drops the empty piece after the final | and, in the header, the empty
		// field before it.
		string[] items=text.Split(new string[]{"|"},StringSplitOptions.RemoveEmptyEntries);

		foreach(string item in items){
			
			string[] p=item.Split(new string[]{";"},StringSplitOptions.RemoveEmptyEntries);
			if(p[0]=="trk") {endTimeTrack[0]=float.Parse(p[1]);endTimeTrack[1]=float.Parse(p[2]);}
			if(p[0]=="bl") {
				// Each line selects its own track, so trackRec is left at the track of the last
				// loaded event.
				trackRec=Convert.ToInt16(p[1]);
				// The stored time is reused as is; a p[3] of 0 becomes Up and any other text
				// becomes Down.
				recordButton(Convert.ToInt16(p[2]), (p[3]=="0")? Azione.Up : Azione.Down,float.Parse(p[4]));
			}
		}
	}
	/// <summary>
	/// Return the list of file saved.
	/// </summary>
	/// <param name="game">Game.</param>
	/// <returns>The file.</returns>
	public static string ListFile(string game){
		// Starts with | and adds, for each matching file, the one character just before .blr.
		// Files game_1 and game_3 give |1|3|, and an index of 10 or more shows only its last
		// digit.
		string str="|";
		foreach(string f in System.IO.Directory.GetFiles(Application.persistentDataPath,game+"_*.blr")){
			str+=f.Substring(f.Length-5,1)+"|";
		}
		return str;
	}

	/// <summary>
	/// thers the is data.
	/// </summary>
	/// <returns><c>true</c>, if is data was thered, <c>false</c> otherwise.</returns>
	public static bool therIsData(){return LastRecIndexMax>0;}

	public static void SetTrackRec(bool track1,bool track2){
		// A true track1 selects track 0 and anything else selects track 1; startRec reads this to
		// choose the track for the take.
		if(track1){ trackRec = 0; } else { trackRec = 1; }
	}

	public static void SetTrackPlay(bool track1,bool track2){ 
		// These flags choose which tracks startPlay includes.
		track_isPlay[0]=track1;
		track_isPlay[1]=track2;
	}

	public static void SetStartMode(){

	}

}


/// <summary>
/// A bell that plays its clip and pushes its clapper with torque while held, whether pressed by the
/// user (recorded) or driven by the replay of the other track during a take (not recorded).
/// </summary>
public class BellCarillion:MonoBehaviour {
	GameObject batoc;
	Rigidbody batoc_rb;
	AudioSource as_bang;
	bool btnDown;
	Tuner tuner;
	int index;
	void Start () {
		// The last two characters of the object name must be digits; they give the bell number
		// that is recorded and matched against replayed events.
		index=(int.Parse(gameObject.name.Substring(gameObject.name.Length-2)));
		batoc=gameObject.gameObject.transform.Find("bell/Batoc").gameObject;
		batoc_rb=batoc.GetComponent<Rigidbody>();
		
		tuner=new Tuner();
		as_bang=gameObject.AddComponent<AudioSource>();
		// The clip name comes from Tuner for the two characters at position 5 of the name, so
		// names need at least seven characters.
		as_bang.clip = Resources.Load("sounds/" + tuner.getNoteFormIndex(int.Parse(this.name.Substring(5,2))))as AudioClip;
		BcRecorder.playNoRecEvent+=playNoRecEvent;
		
	}


	// Update is called once per frame
	void Update () {
		
	}
	void FixedUpdate() 
	{ 
		if(btnDown){
			// Torque is added on every physics step while the bell is held, scaled by
			// fixedDeltaTime and timeScale.
			batoc_rb.AddTorque(new Vector3(0,0,135000)*(Time.fixedDeltaTime *Time.timeScale),ForceMode.Force);
		}
	}

	/// <summary>
	/// recordButton stores this press only while a take is running.
	/// </summary>
	public void btn_down(){
		BcRecorder.recordButton(index,BcRecorder.Azione.Down);
		
		btnDown=true;
		as_bang.Play(); 
	}
	
	public void btn_up(){
		BcRecorder.recordButton(index,BcRecorder.Azione.Up);
		btnDown=false;
	}

	/// <summary>
	/// Has the same effect as btn_down/btn_up but skips recordButton, so replayed notes are not
	/// written into the new take. Every bell receives each event, and only the bell whose index
	/// matches reacts.
	/// </summary>
	public void playNoRecEvent(int indexBell,int upDw){
		if(indexBell==index){
			if(upDw==1){
				btnDown=true;
				as_bang.Play(); 
			}else{
				btnDown=false;
			}
		}
	}
}
