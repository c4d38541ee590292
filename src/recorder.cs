/*
 * Records timed bell press and release events, plays them back, and saves or loads them as a text
 * file along with the bell settings. The recording, playback and settings live in static fields
 * shared by every instance. So the static calls from rec_manager and an instance's update and load
 * all act on one buffer. An instance must receive playEvent, endPlayEvent and endLoadEvent, and
 * its constructor sets the storage folder that save and ListFile need.
 */
using UnityEngine;
using System.IO;

public class recorder {

    public float playPerc;
    private const int maxIndex = 1000;
    /// <summary>
    /// Each row holds the bell number, the seconds since recording began, and 1 for a press or 0
    /// for a release, all stored as floats.
    /// </summary>
    private static float[,] rec = new float[maxIndex, 3];

    /// <summary>
    /// Start time shared by recording and playback. startPlay resets it as well.
    /// </summary>
    private static float memStartTimeRec = 0;
    private static int index = 0;
    /// <summary>
    /// Number of events in the finished recording, set by stopRec.
    /// </summary>
    private static int LastRecIndex = 0;
    /// <summary>
    /// Time of the last recorded event, used as the playback length.
    /// </summary>
    private static float endTime = 0;
    private static bool isInRecording = false;

    public delegate void PlayDelegate(int indexBell, int upDw);
    public event PlayDelegate playEvent;
    public delegate void EndPlayDelegate();
    public event EndPlayDelegate endPlayEvent;
    public delegate void EndLoadDelegate(float Oli, float force, int forceDirection, int[] note);
    public event EndLoadDelegate endLoadEvent;

    private static int indexPlay = 0;
    private static bool isInPlaing = false;

    private static float p_Force = 0;
    private static float p_CigVol = 0;
    private static int p_ForceDirection = 0;
    /// <summary>
    /// Indexed by bell number. rec_manager sets entries 1 to 4.
    /// </summary>
    private static int[] p_noteIndex = new int[16];

    private static string pathStorage;


    //======================  public method  ===========================================================

    public recorder()
    {
        pathStorage = Application.persistentDataPath;
    }

    public static void startRec() {

        // Clears every row so that events from an earlier take cannot show up in the new one.
        for (int i = 0; i < maxIndex; i++)
        {
            rec[i, 0] = 0;
            rec[i, 1] = 0;
            rec[i, 2] = 0;
        }

        index = 0;
        memStartTimeRec = Time.time;
        isInRecording = true;
    }

    public static bool isInRec() {

        return isInRecording;
    }

    public static bool isInPlay()
    {

        return isInPlaing;
    }

    public float getPlayPerc() {

        return this.playPerc;
    }

    public static void stopRec() {

        isInRecording = false;
        LastRecIndex = index;

        // An empty take gives an endTime of 0.
        if (index > 0)
        {
            endTime = rec[index - 1, 1];
        }
        else { endTime = 0; }
    }

    public static void recordButton(int indexBell, int updw)
    {

        recordButton(indexBell, updw, Time.time - memStartTimeRec);
    }

    static private void recordButton(int indexBell, int updw, float time)
    {

        if (!isInRecording) { return; }
        // Once 1000 events are stored, later ones are dropped while recording carries on.
        if (index >= maxIndex) { return; }

        rec[index, 0] = indexBell;
        rec[index, 1] = time;
        rec[index, 2] = updw;

        index++;
    }

    public static void startPlay()
    {
        indexPlay = 0;
        memStartTimeRec = Time.time;
        isInPlaing = true;
    }

    public static void stopPlay()
    {
        isInPlaing = false;
    }

    public void update() {

        if (isInPlaing)
        {
            float deltaTime = Time.time - memStartTimeRec;
            playPerc = deltaTime / endTime;
            // At most one event is sent per frame, so events that fall due together go out on
            // consecutive frames. For example, with events at 0.5 and 1.2 seconds, the first fires
            // at 0.6 seconds. At 1.25 the second fires and playback ends in the same frame.
            if (deltaTime > rec[indexPlay, 1])
            {
                if (indexPlay < LastRecIndex)
                {
                    playEvent((int)rec[indexPlay, 0], (int)rec[indexPlay, 2]);
                    indexPlay++;
                } 
                // Playback ends once the last event's time has passed and every event has been
                // sent, which raises endPlayEvent.
                if (deltaTime >= endTime && indexPlay >= LastRecIndex)
                {
                    playPerc = 1;
                    endPlayEvent();
                    isInPlaing = false;
                }
            }
        }
    }

    public static void save(string game, int  fileIndex) {

        string strRet = "";

        // The text holds ff, fd and cg entries, then nt with the notes for bells 1 to 14, then one
        // "bell;time;updw" entry per event, all separated by bars.
        strRet = "ff;" + p_Force.ToString() + ";0|";
        strRet += "fd;" + p_ForceDirection.ToString() + ";0|";
        strRet += "cg;" + p_CigVol.ToString() + ";0|";
        strRet += "nt;";
        for (int i = 1; i < 15; i++)
        {
            strRet += p_noteIndex[i].ToString() + ";";
        }
        strRet += "|";
        for (int i = 0; i < LastRecIndex; i++)
        {
            strRet += rec[i, 0] + ";";
            strRet += rec[i, 1] + ";";
            strRet += rec[i, 2] + "|";
        }
        // Slot 3 is written to "hb_3.blr".
        File.WriteAllText(Path.Combine(pathStorage , game + "_" + fileIndex + ".blr"), strRet);
    }

    public void load(string game, int index)
    {
        // startRec clears the buffer and turns recording on, so the private recordButton accepts
        // each event with its stored time. stopRec afterwards sets LastRecIndex and endTime.
        startRec();
        string mytext = File.ReadAllText(Path.Combine(pathStorage, game + "_" + index + ".blr"));
        string[] entries, fields;
        entries = mytext.Split(new string[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
        foreach (string entry in entries)
        {
            fields = entry.Split(new string[] { ";" }, System.StringSplitOptions.RemoveEmptyEntries);

            if (fields[0] == "ff")
            { p_Force = float.Parse(fields[1]); }
            else
            if (fields[0] == "fd")
            { p_ForceDirection = System.Convert.ToInt32(fields[1]); }
            else
            if (fields[0] == "cg")
            { p_CigVol = float.Parse(fields[1]); }
            else
            if (fields[0] == "nt")
            {
                int i = 1;
                // Notes go to bells 1 upward in the order they appear in the file.
                foreach (string field in fields)
                {
                    if (field != "nt")
                    {
                        setNote(i, System.Convert.ToInt16(field));
                        i++;
                    }
                }

            }
            else
            {
                // Any entry not tagged ff, fd, cg or nt is an event with bell, time and up/down in
                // that order. For example, "2;1.5;1" is a press of bell 2 at 1.5 seconds.
                recordButton(System.Convert.ToInt16(fields[0]), System.Convert.ToInt16(fields[2]), float.Parse(fields[1]));
            }
        }
        stopRec();

        // The event is raised directly, so a subscriber must be attached before load is called.
        endLoadEvent(p_CigVol, p_Force, p_ForceDirection, p_noteIndex);
    }

    public static string ListFile(string game) {
       
        string listIndex = "|";
        foreach (string s in Directory.GetFiles(pathStorage,game + "_*.blr"))
        {
            // Takes the fifth character from the end, which is the slot digit in "hb_3.blr", and
            // builds a list such as "|3|5|".
            listIndex +=  s.Substring(s.Length-5,1) + "|";
        }
        return listIndex;
    }

    public bool therIsData()
    {
        // True once stopRec or load has left at least one event.
        return LastRecIndex > 0;
    }

    public static void setForce(float force)
    {
        p_Force = force;
    }
    public static void setCigVol(float volume)
    {
        p_CigVol = volume;
    }
    public static void setForceDirection(int direction)
    {
        p_ForceDirection = direction;
    }
    public static void setNote(int bellIndex, int noteIndex)
    {
        p_noteIndex[bellIndex] = noteIndex;
    }

}
