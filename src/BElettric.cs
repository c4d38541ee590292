/*
 * Swings a bell clapper by rotating this object about a fixed pivot near it, driven by a state
 * machine that Update advances each frame. Public methods set the state, the direction and the
 * target angle. moveBell is the shared motion step: it eases one rotation of a given size over
 * several frames and reports when that rotation is done. Positioning moves invoke IsRunPosiz at
 * their start and end. During play the clapper alternates swings with a pause between them, and
 * contact with a collider named "Batoc" plays the loaded note.
 */
using UnityEngine;

public class BElettric : MonoBehaviour {
	enum Direzione{
		sx,dx
	}
	enum Stato{
		/// <summary>
		/// Update acts only on play, posizionaOff, posizionaStart, moveStep and setPos; the other
		/// values hold the clapper still and only tell the run and play methods where they were
		/// called from.
		/// </summary>
		off,stop,setPos,play,pause,pauseOnLplay,posizionaOff, posizionaStart, moveStep
	}
	/// <summary>
	/// Fixed speed for positioning moves; a speed of 0.5 makes each eased move last about two
	/// seconds.
	/// </summary>
	float velocityStartStop=0.5f;
	float velocityOrig;
	float velocity;
	float pauseTime;//tempo di delay tra stop e reverse
	Vector3 centerRotation;
	float maxAngleOrig;
	float maxAngleOrigMem;
	float memPauseTime;
	AudioSource as_bang;
	bool inPauseTime=true;
	/// <summary>
	/// step runs from 0 past 1 during one move, and lastStep keeps the previous eased value, so
	/// each frame rotates only by the difference.
	/// </summary>
	float step;
	float lastStep;
	float smoothStep;
	int indexBell;

	bool isAuto=true;//pausa automatica tra nota e nota

	public bool isMoveRun;
	Stato stato;
	bool isInStatoStart;
	Direzione direz;
	Direzione direzMem;
    public delegate void IsRunPosizEventDelegate(int indexBell, bool isStart);
    public event IsRunPosizEventDelegate IsRunPosiz;

    void Awake() {

		as_bang = gameObject.AddComponent<AudioSource>();

	}
	// Use this for initialization
	void Start () {
		// Takes the bell index from the last two characters of the object name, so "bell07" gives
		// 7. A shorter or non-numeric suffix throws.
		indexBell = System.Convert.ToInt16(name.Substring(name.Length-2, 2));

		// The pivot is taken once in world space, so RotateAround moving the transform does not
		// shift it later.
		centerRotation = new Vector3(transform.position.x+0.05f, transform.position.y + 0.45f, transform.position.z);
		stato=Stato.stop;
		direz=Direzione.sx;
		inPauseTime=true;
	}

	// Update is called once per frame
	void Update () {
		if (stato==Stato.play){

			if (inPauseTime==false){
				// One play swing is twice the amplitude, from one side to the other. With an
				// amplitude of 30 the swing covers 60 degrees.
				if (direz==Direzione.sx && moveBell(Direzione.sx,maxAngleOrig*2) ){
					direz=Direzione.dx;
					memPauseTime=Time.time;
					inPauseTime=true;
				}
				else if (direz==Direzione.dx && moveBell(Direzione.dx,maxAngleOrig*2) ){
					direz=Direzione.sx;
					memPauseTime=Time.time;
					inPauseTime=true;
				}
			}else{
				// With isAuto off the pause never ends here and only Go restarts the swing.
				if (isAuto ==true && (Time.time - memPauseTime) >= pauseTime) {
					inPauseTime=false;
				}
			}
		}

		switch (stato) {
		case Stato.posizionaOff:
			if (moveBell(direz, maxAngleOrig)){
				isMoveRun=false;
                IsRunPosiz(indexBell, false);
                stato = Stato.off;
			}
			break;
		case Stato.posizionaStart:
			if (moveBell(direz, maxAngleOrig)){
				isMoveRun=false;
                IsRunPosiz(indexBell, false);
                stato = Stato.pause;
				// The arrival direction is inverted so the first play swing heads back the other
				// way.
				direz = invDirez();
			}
			break;
		case Stato.moveStep:
			if (moveBell(direz, 2)){
				isMoveRun=false;
                IsRunPosiz(indexBell, false);
                stato = Stato.pause;
				direz = invDirez();
			}
			break;
		case Stato.setPos:
			// Rotates at 20 degrees per second with no end point, until MoveStop or another call
			// changes the state.
			posizionaBell(direz);
			break;
		}
	}

	Direzione invDirez(){
		if(direz==Direzione.sx)	return Direzione.dx;
		else					return Direzione.sx;
	}

	void posizionaBell(Direzione direz){
		// posiziona rapidamente la batoc alla pos. zero x uso iniziale
		int d;
		if(direz==Direzione.sx) 	d=-1;
		else 						d=1;
		transform.RotateAround (centerRotation, new Vector3 (0, 0, d), Time.deltaTime * 20);
	}

	/// <summary>
	/// Adds deltaTime times velocity to step, so a move lasts about 1/velocity seconds. SmoothStep
	/// clamps at 1, so the increments add up to exactly gradi. A velocity of 0 never finishes the
	/// move.
	/// </summary>
	bool moveBell(Direzione direz, float gradi){
		//mette in movimento la batoc

		int d;
		if(direz==Direzione.sx) 	d=-1;
		else 						d=1;

		step+=Time.deltaTime * velocity;
		smoothStep=Mathf.SmoothStep(0, 1,step);
		transform.RotateAround (centerRotation, new Vector3 (0, 0, 1), gradi * (smoothStep-lastStep)*d);

		lastStep = smoothStep;
		if (step>1){
			resetMoveBell();
			return true;
		}
		return false;
	}

	protected void resetMoveBell(){
		//setta la posizione di start del vettore di movimento della batoc
		step=0;
		lastStep=0;
	}

	public void MoveSx(){
		direz=Direzione.sx;
		stato=Stato.setPos;
	}

	public void MoveSxStep(){
		velocity=velocityStartStop;
		direz=Direzione.sx;
		stato=Stato.moveStep;
	}

	public void MoveDxStep(){
		velocity=velocityStartStop;
		direz=Direzione.dx;
		stato=Stato.moveStep;
	}


	public void MoveDx(){
		direz=Direzione.dx;
		stato=Stato.setPos;
	}

	/// <summary>
	/// Ends manual positioning and stores the current z angle as the amplitude. Angles up to 180
	/// count as the sx side, so an angle of 330 becomes dx with an amplitude of 30.
	/// </summary>
	public void MoveStop(){
		resetMoveBell();
		stato=Stato.pause;
		calcolaDirezione(transform.eulerAngles.z, false);
		if (direz==Direzione.sx){
			maxAngleOrig = transform.eulerAngles.z;
		}else{
			maxAngleOrig = 360 - transform.eulerAngles.z;
		}
		direzMem=direz;
		maxAngleOrigMem=transform.eulerAngles.z;
	}

	/// <summary>
	/// Toggles the clapper: during play it returns to rest, from pause it starts swinging at once,
	/// and in any other state the call does nothing.
	/// </summary>
	public void Play(){
		if (stato==Stato.play){
			posizionaToOff();
		}else{
			if (stato==Stato.pause){
				stato=Stato.play;
				inPauseTime=false;
			}
		}
	}

	/// <summary>
	/// Resuming from a pause recomputes velocity from the stored amplitude. Any other state starts
	/// swinging at once without recomputing it.
	/// </summary>
	public void runPlay(){
		//setta la batoc per il playlist
		if (stato==Stato.pause || stato==Stato.pauseOnLplay){
			calcolaVelocity();
			stato=Stato.play;
		}else{
			stato=Stato.play;
			isInStatoStart=false;
			inPauseTime=false;

		}
	}

	/// <summary>
	/// From pause the clapper enters play but waits for pauseTime or Go. From pauseOnLplay it
	/// resumes immediately.
	/// </summary>
	public void runPlayManual(){
		//setta la batoc per il playlist
		if (stato==Stato.pause){
			calcolaVelocity();
			inPauseTime=true;
			stato=Stato.play;
		}
		else if (stato==Stato.play){
			stato=Stato.play;
			isInStatoStart=false;
			inPauseTime=true;
		}
		else if (stato==Stato.pauseOnLplay){
			inPauseTime=false;
			stato=Stato.play;
		}
	}


	/// <summary>
	/// step is not reset, so a later resume continues the interrupted move.
	/// </summary>
	public void runPause(){
		stato=Stato.pauseOnLplay;

	}

	/// <summary>
	/// The isInStatoStart guard stops repeated calls from restarting the approach. From rest, a
	/// stored angle of 30 moves +30 in the dx direction, and 330 moves 30 in the sx direction.
	/// </summary>
	public void posizionaToStart(){
		if (isInStatoStart==true){
			return;
		}
		//raggiunge la posizione di inizio nella direzione d'uso
		velocity = velocityStartStop;
	    isMoveRun = true;
        IsRunPosiz(indexBell, true);
        maxAngleOrig=maxAngleOrigMem;
		calcolaDirezione(maxAngleOrigMem, true);
		if (direz==Direzione.dx) {
			maxAngleOrig=maxAngleOrigMem;
		}else{
			maxAngleOrig=360-maxAngleOrigMem;
		}
		stato=Stato.posizionaStart;
		isInStatoStart=true;
	}

	/// <summary>
	/// Rotates back by the current offset, so from 30 it rotates 30 toward sx and from 330 it
	/// rotates 30 toward dx.
	/// </summary>
	public void posizionaToOff(){
		velocity = velocityStartStop;
		isInStatoStart=false;
		isMoveRun=true;
        IsRunPosiz(indexBell, true);
        //raggiunge la posizione di off da qasunque posizione
        resetMoveBell();
		calcolaDirezione(transform.eulerAngles.z, false);
		if (direz==Direzione.sx){
			maxAngleOrig = transform.eulerAngles.z;
		}else{
			maxAngleOrig = 360 - transform.eulerAngles.z;
		}
		stato=Stato.posizionaOff;
	}

	/// <summary>
	/// An angle of exactly 180 counts as the sx side.
	/// </summary>
	void calcolaDirezione(float angle, bool invertiDirez){
		//calcola la direzion di movimento x il metodo posizionaToStart
		if (angle <=180){
			direz=Direzione.sx;
		}
		if (angle >180){
			direz=Direzione.dx;
		}
		if (invertiDirez){
			direz= direz==Direzione.dx?Direzione.sx:Direzione.dx;
		}
	}

	public void onOff(){
		//imposta la batoc in configurazione x OnOff singoli click
		if (stato==Stato.off){
			posizionaToStart();
		}
	}

	/// <summary>
	/// Stores only the base speed, which takes effect the next time calcolaVelocity runs.
	/// </summary>
	public void setVelocity(float velocity){
		//setta la velocity di movimento
		velocityOrig=velocity;
	}

	/// <summary>
	/// Folds the amplitude into 0–180 and scales speed by 150/angle. With a base of 0.25 and an
	/// angle of 30, velocity is 1.25, so a 60-degree swing takes 0.8 s. An angle of 0 gives
	/// velocity 0.
	/// </summary>
	void calcolaVelocity(){
		//calcola la velocity x raggiungere la posizione in un tot. di tempo, x il metodo playlist
		float angolo = maxAngleOrigMem;
		if (angolo>180){
			angolo=((angolo - 360)*-1);
		}
		if(angolo==0){
			velocity=0;
			return;
		}
		velocity = velocityOrig * (1/angolo) * 150;
	}

	public void setPause(float pause){
		//setta il tempo di pausa tra la partenza della nota e il rewind
		pauseTime=pause;
	}

	/// <summary>
	/// Resources.Load returns null for a path it can't find, which leaves the clip empty.
	/// </summary>
	public void setNote(string note){
		//applica la nota scelta
		as_bang.clip= (AudioClip)Resources.Load(note);

	}

	public float getAngle(){
		return transform.eulerAngles.z;
	}

	public float getAngleMax(){
		return maxAngleOrigMem;
	}

	public float getAngleMaxAssoluto(){
		float angle=maxAngleOrigMem;
		if (angle>180){
			angle = 360-angle;
		}
		return angle;
	}

	public void setAngleMax(float angle){
	    maxAngleOrigMem = angle;
	}

	/// <summary>
	/// Folds the current angle to its distance from 0, so 350 reads as 10.
	/// </summary>
	public float getAngleRelative(){
		float angle=transform.eulerAngles.z;
		if (angle >180){
			angle = 360-angle;
		}

		return angle;
	}

	public float getVelocity(){
		return velocityOrig;
	}

	public float getPause(){
		return pauseTime;
	}

	void OnCollisionEnter(Collision collisionInfo) {
		if (collisionInfo.collider.name=="Batoc"){
			as_bang.Play();
		}
	}

	void OnCollisionStay(Collision collisionInfo ) {
	}

	void OnCollisionExit(Collision collisionInfo) {
	}

	public void setAuto(){
		isAuto=!isAuto;
	}

	public void setAuto(bool isAuto){
		this.isAuto=isAuto;
	}

	public bool getIsAuto(){
		return isAuto;
	}

	/// <summary>
	/// Ends the current pause; it matters only in play state.
	/// </summary>
	public void Go(){
		inPauseTime=false;
	}

}
