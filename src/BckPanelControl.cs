/*
 * Strikes a clock chime from the system time. Each frame Update checks whether the chosen interval
 * has come round. It then strikes the hour bell once per hour on a 12-hour dial, followed by the
 * quarter bell once per completed quarter. Each strike fires pointer down, then pointer up, on a
 * UI button. timeLeft spaces the strikes and timeLeftHammerDw holds each hammer down. The same
 * component cycles the interval button, toggles cameras and panels, slides the command panel and
 * starts BckCamera tours.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BckPanelControl : MonoBehaviour {

	const int numBells=3;
	GameObject[] bells = new GameObject[numBells];
	Button[] btnNote = new Button[numBells];
	/// <summary>
	/// Seconds of wait between strikes; it counts only while no hammer is down.
	/// </summary>
	float wait=1;
	float waitHammerDw=0.5f;
	bool autoPlay=true;//timer è in funzione
	Image btnEvery;
	/// <summary>
	/// playeveryIndex cycles 1–6 and chooses the interval in minutes stored in playevery.
	/// </summary>
	int playeveryIndex=1;
	int playevery=1;

	int ore;
	int qua;
	bool isRun;
	bool hIsDw;
	bool qIsDw;
	float timeLeft;
	float timeLeftHammerDw;
	Tuner tuner;
	bool playNow;//suona subito
	int tour;//1, 2, 3 tour da visualizzare
	Sprite sprite01m, sprite05m, sprite15m, sprite30m, sprite60m, sprite00m;
	bool tourIsRun;
	public Camera CameraClock;
	public Camera CameraBell;
	public GameObject pnl_Camera;
	BckCamera cameraScript;
	bool pnlCommandIsVisible=true;

	int mm;
	int ss;

	bool panelCameraVisible;

	void Start () {
		tuner = new Tuner();
		pnl_button = GameObject.Find("Panel_button");
		// Each bell is reached by its scene path; a missing path leaves Find returning null and
		// the chained call throws.
		bells[0] = GameObject.Find("/Tower002/Bells/BellH/bell01").transform.Find("hammer").gameObject;
		bells[1] = GameObject.Find("/Tower002/Bells/BellQ/bell01").transform.Find("hammer").gameObject;
		bells[2] = GameObject.Find("/Tower002/Bells/Bell5m/bell01").transform.Find("hammer").gameObject;
		btnNote[0] = GameObject.Find("/Canvas/Panel_button").transform.Find("btnh").GetComponent<Button>();
		btnNote[1] = GameObject.Find("/Canvas/Panel_button").transform.Find("btnq").GetComponent<Button>();
		cameraScript  = GameObject.Find("Main Camera").GetComponent<BckCamera>();
		SetNote();
		btnEvery = GameObject.Find("/Canvas/Panel_button").transform.Find("btnEvery").GetComponent<Image>();

		sprite01m =  Resources.Load<Sprite>("clock/clkeverymin01");
		sprite05m =  Resources.Load<Sprite>("clock/clkeverymin05");
		sprite15m =  Resources.Load<Sprite>("clock/clkeverymin15");
		sprite30m =  Resources.Load<Sprite>("clock/clkeverymin30");
		sprite60m =  Resources.Load<Sprite>("clock/clkeverymin60");
		sprite01m =  Resources.Load<Sprite>("clock/clkeverymin01");
		sprite00m =  Resources.Load<Sprite>("clock/clkeverymin00");
		btnEvery.overrideSprite=sprite01m;
		CameraClock.enabled=false;
		CameraBell.enabled=false;

		pnl_Camera.SetActive(panelCameraVisible);
		// The command panel's starting local position is the reference for movePanelCommand in
		// both directions.
		pnlCommandOrigPosiz = pnl_button.transform.localPosition;


	}
	public void  SetNote() {
		bscr = bells[0].GetComponent<BckHammer>();
		bscr.setNote("sounds/"+ tuner.getNote(0,4,0,0));
		bscr = bells[1].GetComponent<BckHammer>();
		bscr.setNote("sounds/"+ tuner.getNote(0,4,0,1));
		bscr = bells[2].GetComponent<BckHammer>();
		bscr.setNote("sounds/"+ tuner.getNote(0,4,0,2));
	}



	// Update is called once per frame
	void Update () {
		if (pnlCommandIsRunMoving){
			pnlCommandIsRunMoving=movePanelCommand();
		}
		if (autoPlay==true){
			mm = System.DateTime.Now.Minute;
			ss = System.DateTime.Now.Second;
			// Indexes 1–4 fire when the minute divides by the interval at second 0, and index 5
			// fires only at minute 0. The isRun guard keeps a running sequence from restarting.
			if ((mm % playevery==0 && ss==0 & playeveryIndex<5&& isRun==false)||(mm==0 & ss==0 & playeveryIndex ==5 && isRun==false)||(playNow==true && isRun==false)){
				ore =System.DateTime.Now.Hour;
				// 10:47 gives 10 hour strikes and then 3 quarter strikes.
				qua =  System.DateTime.Now.Minute / 15;
				// A 12-hour dial: 13 becomes 1, and 0 at midnight strikes twelve.
				if(ore>12){
					ore-=12;
				}
				if(ore==0){
					ore=12;
				}
				isRun=true;
				// A zero countdown makes the first hour strike fire on the first running frame.
				timeLeft=0;
			}
			if (isRun==true){
				playNow=false;
				if (ore>0 & hIsDw==false){
					timeLeft-= Time.deltaTime;
				}
				if (ore>0 & timeLeft <=0 & hIsDw==false){
					PlayHDw();
					ore--;

					// Because the countdown pauses while the hammer is down, strikes come 1.5 s
					// apart: a 0.5 s hold plus a 1 s wait.
					timeLeft=wait;
					hIsDw=true;
					timeLeftHammerDw = waitHammerDw;
				}
				if (hIsDw==true){
					timeLeftHammerDw-= Time.deltaTime;
					if (timeLeftHammerDw<=0){
						PlayHUp();
						hIsDw=false;
						if (ore==0){
							timeLeft=wait;

						}
					}

				}
				// Quarters start only after the last hour strike has lifted.
				if (ore==0 & hIsDw==false){//aspetto fino a fine ore
					//qua
					if(qIsDw==false){
							timeLeft-= Time.deltaTime;
					}
					if (qua>0 & timeLeft <=0 & qIsDw==false){//qui suona il quarto
						PlayQDw();
						qua--;

						timeLeft=wait;
						qIsDw=true;
						timeLeftHammerDw = waitHammerDw;
					}
					if (qIsDw==true){
						timeLeftHammerDw-= Time.deltaTime;
						if (timeLeftHammerDw<=0){
							PlayQUp();
							qIsDw=false;
						}
					}
					// At the hour qua is 0, so only hours sound before the sequence ends.
					if (qua==0 & qIsDw==false){
						isRun=false;
					}
				}
			}
		}

	}
	/// <summary>
	/// Fires the hour button's pointer-down handlers as if it were pressed; the matching Up method
	/// releases it.
	/// </summary>
	public void PlayHDw() {
		ExecuteEvents.Execute<IPointerDownHandler>(btnNote[0].gameObject,
		new PointerEventData(EventSystem.current), ExecuteEvents.pointerDownHandler);
	}
	public void PlayHUp() {
		ExecuteEvents.Execute<IPointerUpHandler>(btnNote[0].gameObject,
		new PointerEventData(EventSystem.current), ExecuteEvents.pointerUpHandler);
	}
	public void PlayQDw() {
		ExecuteEvents.Execute<IPointerDownHandler>(btnNote[1].gameObject,
		new PointerEventData(EventSystem.current), ExecuteEvents.pointerDownHandler);
	}
	public void PlayQUp() {
		ExecuteEvents.Execute<IPointerUpHandler>(btnNote[1].gameObject,
		new PointerEventData(EventSystem.current), ExecuteEvents.pointerUpHandler);
	}
	public void Play5m() {

	}

	public void AutoPlayOn(){
		autoPlay = !autoPlay;
		isRun=false;
	}

	/// <summary>
	/// Cycles 1, 5, 15, 30 minutes, hourly, then off, and wraps back to 1. Every step sets autoPlay
	/// to true, so leaving off turns the clock on again. At index 5 the trigger ignores playevery.
	/// </summary>
	public void SetPlayEvery(){
		playeveryIndex++;
		if (playeveryIndex>6){
			playeveryIndex=1;
		}
		autoPlay=true;

		switch (playeveryIndex) {
		case 1:
			btnEvery.overrideSprite=sprite01m;
			playevery=1;
			break;
		case 2:
			btnEvery.overrideSprite=sprite05m;
			playevery=5;
			break;
		case 3:
			btnEvery.overrideSprite=sprite15m;
			playevery=15;
			break;
		case 4:
			btnEvery.overrideSprite=sprite30m;
			playevery=30;
			break;
		case 5:
			btnEvery.overrideSprite=sprite60m;
			playevery=59;
			break;
		case 6:
			btnEvery.overrideSprite=sprite00m;
			autoPlay=false;
			isRun=false;
			break;
		default:
			btnEvery.overrideSprite=sprite01m;
			break;
		}
	}

	public void ShowClock() {
		CameraClock.enabled = !CameraClock.enabled ;
	}
	public void ShowBell() {
		CameraBell.enabled = !CameraBell.enabled ;
	}

	/// <summary>
	/// The request is read only while autoPlay is on.
	/// </summary>
	public void PlayNow() {
		playNow=true;
	}

	//==================================
	// pannello camera

	public void showHideCameraPanel(){
		panelCameraVisible=!panelCameraVisible;
		pnl_Camera.SetActive(panelCameraVisible);
	}

	//==================================
	//Fa arretrare o avanzare il pannello di comando

	public void ShowHide(){
		pnlCommandIsRunMoving= true;
		if (pnlCommandIsHide==true){
			pnl_CommandMovIn=true;
			GameObject.Find("btn_hide").transform.Rotate(new Vector3(0, 0, 180));
		}else{
			pnl_CommandMovIn=false;
			GameObject.Find("btn_hide").transform.Rotate(new Vector3(0, 0, 180));
		}
		pnlCommandIsHide=!pnlCommandIsHide;
	}

	bool pnlCommandIsRunMoving;
	bool pnl_CommandMovIn;
	bool pnlCommandIsHide;
	Vector3 pnlCommandOrigPosiz;
	Vector3 pnlButtonOrigPosiz;
	GameObject pnl_button;
	BckHammer bscr;

	/// <summary>
	/// Returns true while the panel is still sliding, so Update keeps calling it. Moving in stops
	/// once y reaches the starting height.
	/// </summary>
	bool movePanelCommand(){
		if (pnl_CommandMovIn){
			if (pnl_button.transform.localPosition.y < pnlCommandOrigPosiz.y){
				Vector3 target = new Vector3(pnlCommandOrigPosiz.x, pnlCommandOrigPosiz.y, pnlCommandOrigPosiz.z);
				pnl_button.transform.localPosition =Vector3.Lerp(pnl_button.transform.localPosition, target, Time.deltaTime * 2);
				return true;
			}else{
				return false;
			}
		}else{
			// Lerp targets 500 below the origin, and the move ends within one unit of it.
			if (pnl_button.transform.localPosition.y > pnlCommandOrigPosiz.y - 499){
				Vector3 target = new Vector3(pnlCommandOrigPosiz.x, pnlCommandOrigPosiz.y -500, pnlCommandOrigPosiz.z);
				pnl_button.transform.localPosition =Vector3.Lerp(pnl_button.transform.localPosition, target, Time.deltaTime * 2);
				return true;
			}else{
				return false;
			}
		}
	}

	/*
    ************************************************
    Controllo della camera
    ************************************************
     */

	public void CameraStartTour(int tour){
		// All tour buttons are cleared first, so at most one stays coloured.
		setButtonTour(-1, 0);
		if (tourIsRun==true){
			cameraScript.stopTour();
			setButtonTour(tour, 2);
		}else{
			setButtonTour( tour, 1);

			if (tour==0){
				cameraScript.startTour01();
			}
			if (tour==1){
				cameraScript.startTour02();
			}
			if (tour==2){
				cameraScript.startTour03();
			}
		}
		// Any tour call while a tour runs stops it and marks that button yellow.
		tourIsRun = !tourIsRun ;

	}

	/// <summary>
	/// tour is zero-based and the button names are one-based, so 0 gives "btn_tour_01". State 0
	/// only clears the buttons.
	/// </summary>
	private void setButtonTour(int tour, int stato){
		tour++;
		string btnName = "btn_tour_0"+tour.ToString();
		GameObject.Find("btn_tour_01").GetComponent<Image>().color=Color.clear;
		GameObject.Find("btn_tour_02").GetComponent<Image>().color=Color.clear;
		GameObject.Find("btn_tour_03").GetComponent<Image>().color=Color.clear;
		if (stato==1){//start
			GameObject.Find(btnName).GetComponent<Image>().color=Color.green;
		}
		if (stato==2){//stop
			GameObject.Find(btnName).GetComponent<Image>().color=Color.yellow;
		}
	}

	/// <summary>
	/// Clears the tour buttons, restores the camera and hides the camera panel.
	/// </summary>
	public void CameraGoToHome(){
		setButtonTour( 0, 0);
		cameraScript.goToHome();
		tourIsRun=false;
		panelCameraVisible=false;
		pnl_Camera.SetActive(panelCameraVisible);
	}




// fine classe
}
