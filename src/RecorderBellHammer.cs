/*
 * Records timed bell presses and releases into a shared static table, replays them against the
 * game clock by raising events, and stores takes as text files. startRec clears the table and
 * starts the clock, recordButton appends rows while recording is open, and stopRec fixes the row
 * count and end time that playback, save and therIsData read. update must run once per frame:
 * during playback it raises playEvent for rows whose time has passed, and during recording it ends
 * the take after 300 seconds. load and loadDefault feed text through loadProcess between startRec
 * and stopRec, so loaded rows are written exactly as if they were played live.
 */
using System.IO;
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class RecorderBellHammer
{
    public delegate void PlayDelegate(int indexBell, int upDw);
    public delegate void EndPlayDelegate();
    public delegate void EndRecordDelegate();
    public delegate void EndLoadDelegate(int tonalita,int ottava,int scala,float[,] parametri);
    public event PlayDelegate playEvent;
    public event EndPlayDelegate endPlayEvent;
    public event EndLoadDelegate endLoadEvent;
    public event EndRecordDelegate endRecordEvent;

    
    /// <summary>
    /// Shared progress fraction. While recording it is elapsed time over 300 seconds. While playing
    /// it is elapsed time over endTime. It is forced to 1 when playback ends without looping.
    /// </summary>
    static float playPerc = 0.0f;
    

    public static int MemAtiva = 0;
    /// <summary>
    /// Row capacity of the command table.
    /// </summary>
    const int maxIndex = 10000;
    const float maxTimeRec = 300.0f; //5 minuti
    /// <summary>
    /// Each row is one recorded command: column 0 the bell index, column 1 down (1) or up (0),
    /// column 2 seconds since recording started. All state is static, so every instance shares one
    /// recording.
    /// </summary>
    static float[,] rec = new float[maxIndex, 3];
    static string pathStorage;
    static int p_Tonalita = 0;
    static int p_Ottava = 0;
    static int p_Scala = 0;
    static int[] p_noteIndex = new int[16];

    //variabili per la registrazione
    static float memStartTimeRec = 0.0f;
    /// <summary>
    /// Next free row while recording. It only becomes the playable count once stopRec copies it
    /// into LastRecIndex.
    /// </summary>
    static int index = 0;
    static int LastRecIndex = 0;
    /// <summary>
    /// Time stamp of the last recorded row, used as the length of the take.
    /// </summary>
    static float endTime = 0.0f;
    static bool isInRecording = false;

    //variabili per la riproduzione
    static int indexPlay = 0;
    static bool isInPlaing = false;
    /// <summary>
    /// Flipped by setLoop. When set, the end of playback restarts instead of raising endPlayEvent.
    /// </summary>
    static bool playLoop = false;


    public RecorderBellHammer()
    {
        pathStorage = Application.persistentDataPath;
    }

    /// <summary>
    /// Zeroes every row, not just the used ones, so rows after a shorter new take read as bell 0,
    /// up, time 0. The same start-time field is later overwritten by startPlay, so recording and
    /// playback share one clock.
    /// </summary>
    public static void startRec()
    {
        for (int i = 0; i < maxIndex; i++)
        {
            rec[i, indexCmd] = 0;
            rec[i, indexButton] = 0;
            rec[i, indexTime] = 0.0f;
        }
        index = 0;
        memStartTimeRec = Time.time;
        isInRecording = true;
    }

    public static bool isInRec()
    {
        return isInRecording;
    }
    public static bool isInPlay()
    {
        return isInPlaing;
    }

    public float getPlayPerc()
    {
        return playPerc;
    }

    const int indexCmd = 0;
    const int indexButton = 1;
    const int indexTime = 2;
    public static void stopRec()
    {

        isInRecording = false;
        LastRecIndex = index;
        // Rows are appended in time order, so the last row holds the largest time. An empty take
        // gives an end time of 0.
        if (index > 0) endTime = rec[index - 1, indexTime];
        else endTime = 0;
    }

    //registrazione di un comando
    public static void recordButton(int indexBell, int updw)
    {
        // Stores the time relative to startRec, not absolute game time.
        recordButton(indexBell, updw, Time.time - memStartTimeRec);
    }
    //registrazione di un comando
    private static void recordButton(int indexBell, int updw, float time)
    {
        // Calls made outside a recording are dropped; load relies on startRec to open the table
        // first.
        if (!isInRecording)
        {
            return;
        }
       
        rec[index, indexCmd] = indexBell;
        rec[index, indexButton] = updw;
        rec[index, indexTime] = time;
        index++;
    }

    public static void startPlay()
    {
        // With nothing recorded, playback is not started and the playing flag is simply kept off.
        if (LastRecIndex > 0)
        {
            indexPlay = 0;
            memStartTimeRec = Time.time;
            isInPlaing = true;
        }
        else
        {
            stopPlay();
        }
    }


    public static void stopPlay()
    {
        isInPlaing = false;
    }

    public void update()
    {

        if (isInPlaing)
        {
            float timeNow = Time.time - memStartTimeRec;
            playPerc = timeNow / endTime;
            // At most one command goes out per call. Rows closer together than a frame, such as
            // the default take's presses at 15.45747 and 15.48858, are sent on consecutive frames.
            if (timeNow > rec[indexPlay, indexTime])
            {

                if (indexPlay < LastRecIndex)
                {
                    playEvent((int)rec[indexPlay, indexCmd], (int)rec[indexPlay, indexButton]);
                    indexPlay++;
                }
                
                
                // Playback ends once every command has been sent. Restarting through startPlay
                // resets the index and clock, so looping repeats the whole recording from its first
                // command.
                if (timeNow >= endTime && indexPlay >= LastRecIndex)
                {

                    // Restarting through startPlay resets the play index and clock, so each loop
                    // pass starts again from time 0.
                    if (playLoop) startPlay();
                    else
                    {
                        playPerc = 1.0f;
                        endPlayEvent();
                        isInPlaing = false;
                    }
                }
            }
        }

        if (isInRecording)
        {
            // For example, 150 seconds into a take gives 150 / 300 = 0.5; reaching 300 seconds
            // closes the take and raises endRecordEvent.
            playPerc = (Time.time - memStartTimeRec) / maxTimeRec;
            if (playPerc >= 1) {
                stopRec();
                endRecordEvent();
            }
        }

    }

    public static void save(string game, int fileIndex)
    {
        string v = "";
        // Header records get two padding zero fields, so every record has the same four fields as
        // a bell row.
        v = "tn;" + p_Tonalita.ToString() + ";0;0" + "|";
        v = v + "sc;" + p_Scala.ToString() + ";0;0" + "|";
        v = v + "ot;" + p_Ottava.ToString() + ";0;0" + "|";

        for (int i = 0; i < LastRecIndex; i++)
        {
            v = v + "bl;";
            v = v + rec[i, indexCmd] + ";";
            v = v + rec[i, indexButton] + ";";
            // Times are written and parsed in the invariant culture, as the default take is.
            v = v + rec[i, indexTime].ToString(CultureInfo.InvariantCulture) + "|";
        }
        // Index 3 becomes "game_3.blr"; ListFile reads the slot back from this single character.
        File.WriteAllText(Path.Combine(Application.persistentDataPath, game + "_" + fileIndex + ".blr"), v);
    }

    public void load(string game,int index)
    {
        // startRec opens the table so recordButton accepts the loaded rows; stopRec then sets the
        // count and end time from them.
        startRec();
        string source = File.ReadAllText(Path.Combine(Application.persistentDataPath, game + "_" + index + ".blr"));
        loadProcess(source);
        stopRec();
    }

    public void loadDefault(string name)
    {
        startRec();
        // Built-in take with default tonality, scale and octave. Its last row is at 27.41164
        // seconds, which becomes endTime.
        string source = "tn;0;0;0|sc;0;0;0|ot;0;0;0|bl;4;1;0.9969139|bl;4;0;1.735312|bl;5;1;2.260324|bl;5;0;2.885857|bl;6;1;3.353419|bl;6;0;3.962558|bl;4;1;4.568398|bl;4;0;5.11667|bl;4;1;5.514152|bl;4;0;6.026778|bl;5;1;6.52012|bl;5;0;6.94678|bl;6;1;7.394305|bl;6;0;7.733312|bl;4;1;8.209582|bl;4;0;8.805852|bl;6;1;9.27564|bl;6;0;9.689229|bl;7;1;10.22953|bl;7;0;10.55317|bl;8;1;11.09746|bl;8;0;11.96962|bl;6;1;12.51828|bl;6;0;12.9334|bl;7;1;13.35792|bl;7;0;13.57758|bl;8;1;14.27433|bl;8;0;15.31292|bl;8;1;15.45747|bl;8;1;15.48858|bl;8;0;15.80065|bl;8;0;15.83669|bl;9;1;16.60768|bl;9;0;16.83048|bl;8;1;17.49014|bl;8;0;17.689|bl;7;1;18.13616|bl;7;0;18.71586|bl;6;1;19.03213|bl;6;0;19.58366|bl;4;1;20.11822|bl;4;0;20.73446|bl;5;1;21.16399|bl;5;0;21.57808|bl;0;1;22.3056|bl;0;0;22.72333|bl;4;1;23.41398|bl;4;0;23.88973|bl;11;1;25.12846|bl;11;0;25.65594|bl;0;1;26.36621|bl;0;0;27.41164|";
        
        loadProcess(source);
        stopRec();

    }

    void loadProcess(string text)
    {
        string[] separator1 = { "|" };
        // Empty entries are removed, so the trailing "|" after the last record adds no empty
        // record.
        string[] records = text.Split(separator1, StringSplitOptions.RemoveEmptyEntries);
        string[] separator2 = { ";" };
        foreach (string record in records)
        {
            string[] fields = record.Split(separator2, StringSplitOptions.RemoveEmptyEntries);
            if (fields[0] == "tn")
            {
                p_Tonalita = Int32.Parse(fields[1]);
            }
            if (fields[0] == "sc")
            {
                p_Scala = Int32.Parse(fields[1]);
            }
            if (fields[0] == "ot")
            {
                p_Ottava = Int32.Parse(fields[1]);
            }
            if (fields[0] == "bl")
            {
                // Bell and button fields go through the same recordButton as live input, keeping
                // their stored times instead of the clock.
                recordButton(Convert.ToInt16(fields[1]), Convert.ToInt16(fields[2]), float.Parse(fields[3], CultureInfo.InvariantCulture));
            }
        }
        endLoadEvent(p_Tonalita, p_Scala, p_Ottava, rec);
    }

    public static string ListFile(string game)
    {
        string ret = "|";
        string[] files = Directory.GetFiles(Application.persistentDataPath, game + "_*.blr");
        foreach (string file in files)
        {
            // The character just before ".blr" is taken. "bellrope_3.blr" yields "3", but
            // "bellrope_12.blr" would yield "2". With slots 3 and 5 on disk the result is "|3|5|";
            // with no files it is "|".
            ret = ret + file.Substring(file.Length - 5, 1) + "|";
        }
        return ret;

    }

    public bool therIsData()
    {
        return LastRecIndex > 0;
    }

    public static void setBellsGeneralParam(int tonalita, int ottava, int scala)
    {
        p_Tonalita = tonalita;
        p_Ottava = ottava;
        p_Scala = scala;
    }

    public void setLoop()
    {
        playLoop = !playLoop;
    }
    public bool getLoop()
    {
        return playLoop;
    }
}
