/*
 * Records timed bell actions into a fixed table, plays them back through events and stores them
 * with the bell parameters in text files. startRec clears the table and starts the clock,
 * recordButton appends rows only while recording, and stopRec fixes the row count and end time
 * used by playback and Save. Playback and the recording limit advance only when update is called.
 * Load replays file rows through recordButton between startRec and stopRec.
 */
using UnityEngine;
using System;
using System.IO;

public static class RopeRecorder
{
    private const int maxIndex = 10000;
    private const float maxTimeRec = 300;
    /// <summary>
    /// Each row holds bell index, action (0 Up, 1 Down) and seconds since the take started; rows
    /// past LastRecIndex are zero because startRec clears the whole table.
    /// </summary>
    private static float[,] rec = new float[maxIndex, 3];

    public static bool isInStartMode = false;

    private static int index = 0;
    public static int LastRecIndex = 0;
    private static float endTime = 0;
    private static bool isInRecording = false;

    public enum Azione
    {
        Up, Down
    }
    private static int indexPlay = 0;
    private static bool isInPlaing = false;
    private static float memStartTimeRec = 0;
    private static float playPerc = 0;
    private static bool playLoop = false;

    /// <summary>
    /// Events are raised without a null check, so playEvent, endPlayEvent, endRecordEvent and
    /// GoToInStartModeEvent each need a subscriber before the methods raising them run, or the call
    /// throws NullReferenceException.
    /// </summary>
    public delegate void PlayDelegate(int indexBell, int upDw);
    public static event PlayDelegate playEvent;

    public delegate void EndPlayDelegate();
    public static event EndPlayDelegate endPlayEvent;

    public delegate void EndLoadDelegate(int tonalita, int ottava, int scala, float[,] parametri);
    public static event EndLoadDelegate endLoadEvent;

    public delegate void EndRecordDelegate();
    public static event EndRecordDelegate endRecordEvent;

    public delegate void GoToInStartModeDelegate();
    public static event GoToInStartModeDelegate GoToInStartModeEvent;

    public static void init() {
        isInRecording = false;
        isInPlaing = false;
        index = 0;
        indexPlay = 0;
        memStartTimeRec = 0;
        playPerc = 0;
        playLoop = false;
        LastRecIndex = 0;
        endTime = 0;
    }

    public static bool isInRec() {
        return isInRecording;
    }

    public static bool isInPlay() {
        return isInPlaing;
    }

    public static void stopRec() {
        isInRecording = false;
        LastRecIndex = index;

        // endTime is the last row's time, or 0 for an empty take; playback ends once it has
        // passed.
        endTime = (index > 0 ? rec[index - 1, 2] : 0);
    }

    public static void startRec()
    {
        GoToInStartModeEvent();

        for (int i = 0;i<maxIndex;i++){
            rec[i, 0] = 0;
            rec[i, 1] = 0;
            rec[i, 2] = 0;
        }
        index = 0;
        memStartTimeRec = Time.time;
        isInRecording = true;
    }

    public static void recordButton(int indexBell, Azione updw) {
        recordButton(indexBell, updw, Time.time - memStartTimeRec);
    }
    /// <summary>
    /// Rows are ignored unless recording, which is why Load wraps the replay in startRec and
    /// stopRec; the explicit time keeps saved timestamps.
    /// </summary>
    private static void recordButton(int indexBell, Azione updw, float time)
    {
        if (!isInRecording) { 
            return;
        }

        rec[index, 0] = indexBell;
        rec[index, 1] = (int)updw;
        rec[index, 2] = time;
        index++;
    }

    public static void startPlay()
    {
        // With nothing recorded, stopPlay still raises endPlayEvent, so listeners get an end
        // signal instead of a start.
        if (LastRecIndex>0) { 
            indexPlay = 0;
            memStartTimeRec = Time.time;
            isInPlaing = true;
            GoToInStartModeEvent();
        }
        else {
            stopPlay();
        }
    }

    public static void stopPlay() {
        isInPlaing = false;
        endPlayEvent();
    }

    public static void update()
    {
        // In start mode the clock is pinned to now, so playback, recording time and the 300 second
        // limit stand still until the flag is cleared.
        if (isInStartMode) {
            memStartTimeRec = Time.time;
            
            return;
        }


        if (isInPlaing) {
            float time = Time.time - memStartTimeRec;

            // Example: 3 s into a take ending at 12 s gives 0.25.
            playPerc = time/endTime;
            // At most one row fires per call, so rows with equal times go out on consecutive
            // frames. After the last row, rec[indexPlay, 2] is a cleared zero, so this test stays
            // true and the end check can run.
            if (time > rec[indexPlay, 2]) {
                
                if (indexPlay < LastRecIndex) {
                    playEvent((int)rec[indexPlay, 0], (int) rec[indexPlay, 1]);
                    indexPlay++;
                }
                
                // Looping restarts through startPlay, which resets indexPlay and the clock and
                // raises the start-mode event again.
                if (time >= endTime && indexPlay >= LastRecIndex) {
                    if (playLoop)
                    {
                        startPlay();
                    }
                    else {
                        playPerc = 1;
                        endPlayEvent();
                        isInPlaing = false;
                    }
                }
            }
        }
        if (isInRecording) { 
            // playPerc is reused as the share of maxTimeRec used: 150 s gives 0.5, and at 300 s
            // the take stops and endRecordEvent is raised.
            playPerc = (Time.time - memStartTimeRec)/ maxTimeRec;
            if (playPerc >= 1) {
                stopRec();
                endRecordEvent();
            }
        }
    }

    public static float GetPlayPerc() {
        return playPerc;
    }

    public static void SetLoop() {
        playLoop = !playLoop;
    }
    public static void SetLoopOff()
    {
        playLoop = false;
    }
    public static bool GetLoop() {
        return playLoop;
    }

    public static void Save(string game, int fileIndex) {
        string file = "";

        // Records are ';'-separated fields ended by '|': three parameter records, six
        // "nt;i;note;0" records for i 1 to 6, then one "bl;bell;action;time" per row; padding
        // zeros keep four fields each.
        file += "ol;" + RopeBellParam.GetOil() + ";0;0|";
        file += "fo;" + RopeBellParam.GetForce() + ";0;0|";
        file += "fr;" + RopeBellParam.GetFriction() + ";0;0|";
        for (int i = 1;i<7;i++) {
            file += "nt;"+ i + ";"+RopeBellParam.GetIndexNote(i) +";0|";
        }
        for (int i = 0; i < LastRecIndex; i++)
        {
            file += "bl;";
            file += rec[i, 0] + ";";
            file += rec[i, 1] + ";";
            file += rec[i, 2] + "|";
        }
        // Slot 3 gives "bellrope_3.blr".
        File.WriteAllText(Path.Combine(Application.persistentDataPath, game+"_"+fileIndex+ ".blr"), file);
    }

    public static void Load(string game, int index) {
        startRec();
        loadProcess(File.ReadAllText(Path.Combine(Application.persistentDataPath, game + "_" + index + ".blr")));
        stopRec();
    }

    private static void loadProcess(string text) {
        string[] splitter = new string[] { "|" };
        // RemoveEmptyEntries drops the empty piece after the final '|'; records with an unknown
        // tag are skipped, and an action field of "0" means Up, anything else Down.
        string[] records = text.Split(splitter, System.StringSplitOptions.RemoveEmptyEntries);
        string[] splitter_d = new string[] { ";" };
        foreach (string record in records) {
            string[] dati = record.Split(splitter_d, System.StringSplitOptions.RemoveEmptyEntries);
            if (dati[0] == "ol") {
                RopeBellParam.SetOil(float.Parse(dati[1]));
            }
            if (dati[0] == "fo")
            {
                RopeBellParam.SetForce(float.Parse(dati[1]));
            }
            if (dati[0] == "fr")
            {
                RopeBellParam.SetFriction(float.Parse(dati[1]));
            }
            if (dati[0] == "nt")
            {
                RopeBellParam.SetNote(Convert.ToInt16(dati[1]), Convert.ToInt16(dati[2]), true);
            }
            if (dati[0] == "bl")
            {
                recordButton(Convert.ToInt16(dati[1]), (dati[2]=="0"? Azione.Up: Azione.Down), float.Parse(dati[3]));
            }
        }
    }

    public static string ListFile(string game) {
        string lst = "|";
        foreach (string file in Directory.GetFiles(Application.persistentDataPath,game+"_*.blr")) {
            // The character five from the end is the slot digit, since ".blr" follows it in
            // "bellrope_3.blr"; files for slots 1 and 3 give for example "|1|3|", none gives "|".
            lst += file.Substring(file.Length - 5, 1)+"|";
        }
        return lst;
    }

    public static bool therIsData() {
        return LastRecIndex > 0;
    }

    public static void SetStartMode() {
        GoToInStartModeEvent();
    }
}
