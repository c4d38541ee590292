/*
 * Records bell presses as timed events in a shared static buffer, replays them frame by frame, and
 * saves or loads them together with tuning and bell settings as text files in
 * Application.persistentDataPath. startRec clears the buffer and starts the clock, recordButton
 * appends events, and stopRec fixes the event count and end time; startPlay and update then replay
 * the events through playEvent. Most state is static, so all instances share one recording, while
 * the events, playPerc and loading belong to each instance.
 */
using System;
using UnityEngine;
using System.Globalization;
using System.IO;

public class RecorderBeletric
{
    public static int MemAtiva = 0;

    /// <summary>
    /// Each row is one event: column 0 is the bell index, column 1 the seconds since start, and
    /// column 2 the up/down code, with at most maxIndex rows.
    /// </summary>
    private static float[,] rec = new float[maxIndex, 3];


    private const int maxIndex = 100; 
    private static int p_Tonalita=0;
    private static int p_Ottava = 0;
    private static int p_Scala = 0;
    private static int[] p_noteIndex = new int[16];
    private static float[,] p_bells = new float[10,4];

    private static float memStartTimeRec=0;
    private static int index=0;
    private  static int LastRecIndex=0;
    private static float endTime=0;
    private static bool isInRecording = false;
    
    private static string pathStorage;
    private CultureInfo culture = (CultureInfo)CultureInfo.CurrentCulture.Clone();

    public float playPerc ;

    private static int indexPlay = 0;
    private static bool isInPlaing = false;
    public RecorderBeletric()
    {
        pathStorage = Application.persistentDataPath;
        culture.NumberFormat.NumberDecimalSeparator = ".";
    }



    /// <summary>
    /// load also calls this, which is why recordButton accepts the events that loadProcess reads.
    /// </summary>
    public static void startRec()
    {
        for( int i=0; i<maxIndex;i++)
        {
            rec[i, 0] = 0.0f;
            rec[i, 1] = 0.0f;
            rec[i, 2] = 0.0f;
        }
        index = 0;
        memStartTimeRec=Time.time;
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
    /// <summary>
    /// Fixes the event count and uses the last event's time as the end. For example, four events
    /// with the last at 2.5 s give LastRecIndex 4 and endTime 2.5; no events give 0.
    /// </summary>
    public static void stopRec()
    {
        isInRecording = false;
        LastRecIndex = index;
        if (index>0)
        {
            endTime = rec[index - 1, 1];
        }
        else
        {
            endTime=0;
        }
    }


    public static void recordButton (int indexBell, int updw)
    {
        recordButton(indexBell, updw, Time.time - memStartTimeRec);
    }
    /// <summary>
    /// Drops events when not recording or once 100 are stored.
    /// </summary>
    private static void recordButton(int indexBell, int updw, float time)
    {
        
        if (!isInRecording)
        {
            return;
        }
        if (index >= maxIndex)
        {
            return;
        }

        rec[index, 0] = indexBell;
        rec[index, 1] = time;
        rec[index, 2] = updw;
        index++;
    }

    public static void startPlay()
    {
        indexPlay = 0;
        // Playback reuses memStartTimeRec as its start time.
        memStartTimeRec = Time.time;
        isInPlaing = true;
    }

    public static void stopPlay()
    {
        isInPlaing = false;
    }

    /// <summary>
    /// Sends at most one event per frame, the next one whose time has passed, and ends once the
    /// time reaches endTime and all events have been sent. For example, with events at 0.5 and 1.2
    /// s, a frame at 0.6 s sends the first; a frame at 1.3 s sends the second and, in that same
    /// frame, sets playPerc to 1 and raises endPlayEvent.
    /// </summary>
    public void update()
    {
        if (isInPlaing)
        {
            float tempo=Time.time -memStartTimeRec;
            playPerc = tempo / endTime;
            // The maxIndex test comes first, so rec is never read past its last row.
            if (indexPlay >= maxIndex || tempo>rec[indexPlay, 1])
            {
                if (indexPlay<LastRecIndex)
                {
                    playEvent.Invoke((int)rec[indexPlay, 0], (int)rec[indexPlay, 2] );
                    indexPlay++;
                }

                if (tempo>= endTime && indexPlay >= LastRecIndex)
                {
                    playPerc = 1;
                    endPlayEvent.Invoke();
                    isInPlaing = false;
                }
            }
        }
    }
    public delegate void PlayDelegate(int indexBell, int upDw);
    public event PlayDelegate playEvent;

    public delegate void EndPlayDelegate();
    public event EndPlayDelegate endPlayEvent;

    public delegate void EndLoadDelegate(int tonalita, int ottava, int scala, float[,] parametri);
    public event  EndLoadDelegate endLoadEvent;

    public static void save( String game, int fileIndex)
    {
        
        string content="";
        // Header lines have four fields and bell lines five, so loadProcess treats only
        // three-field lines as events.
        content = "tn;" + p_Tonalita.ToString(CultureInfo.InvariantCulture) + ";0;0|";
        content = content + "sc;" + p_Scala.ToString(CultureInfo.InvariantCulture) + ";0;0|";
        content = content + "ot;" + p_Ottava.ToString(CultureInfo.InvariantCulture) + ";0;0|";

        for (int i = 0; i < 9; i++)
        {
            content = content + "bl;";
            content = content + p_bells[i,0].ToString("0.000", CultureInfo.InvariantCulture) + ";";
            content = content + p_bells[i, 1].ToString("0.000",CultureInfo.InvariantCulture) + ";";
            content = content + p_bells[i, 2].ToString("0.000", CultureInfo.InvariantCulture) + ";";
            content = content + p_bells[i, 3].ToString() + ";";
            content = content + "|";
        }

        for (int i=0; i<LastRecIndex; i++)
        {
            // Event values use the current culture; loadProcess reads these three-field lines
            // back as events.
            content = content + rec[i, 0] + ";";
            content = content + rec[i, 1] + ";";
            content = content + rec[i, 2] + "|";
        }
    
        // The file name is game, an underscore, the slot number and ".blr", for example
        // "eb_3.blr" for slot 3.
        File.WriteAllText(Path.Combine(Application.persistentDataPath, game + "_" + fileIndex + ".blr"), content);
    }


    /// <summary>
    /// startRec clears the recording buffer, loadProcess stores the slot's events and stopRec
    /// closes them, so loading a slot brings back tuning, bells and events.
    /// </summary>
    public void load (String game, int index)
    {
        startRec();
        String content= File.ReadAllText(Path.Combine(Application.persistentDataPath, game + "_" + index + ".blr"));
        loadProcess(content);
        stopRec();
    }

    public void loadDefault(string name)
    {
        startRec();
        String content= "tn;3;0;0|sc;0;0;0|ot;1;0;0|bl;74.0;0.4;0.000;1;|bl;0.00;0.00;0.00;1;|bl;240.5;0.54;0.00;1;|bl;58.62;0.06;0.00;1;|bl;159.92;0.36;0.00;1;|bl;0.000;0.000;0.000;1;|bl;0.000;0.000;0.000;1;|bl;63.5;0.46;0.000;0;|bl;136.60;0.32;3.000;1;|";
        Debug.Log(content);
        loadProcess(content);
        stopRec();
    }

    private void loadProcess (String text)
    {
        string[] sep = { "|" };
        string[] lines = text.Split(sep, StringSplitOptions.RemoveEmptyEntries);
        string[] columns;
        int rowCount = 0;
        int colCount = 0;
        string[] sep2 = { ";" };
        foreach (string line in lines)
        {
            columns = line.Split(sep2, StringSplitOptions.RemoveEmptyEntries);

            if (columns[0]=="tn")
            {
                p_Tonalita =Int32.Parse( columns[1]);
            }
            if (columns[0] == "sc")
            {
                p_Scala = Int32.Parse(columns[1]);
            }
            if (columns[0] == "ot")
            {
                p_Ottava = Int32.Parse(columns[1]);
            }
            if (columns[0] == "bl")
            {
                colCount = 0;
                foreach(string col in columns)
                {
                    if (col!= "bl")
                    {
                        
                        // Bell lines fill p_bells rows in file order, with the values after "bl"
                        // as the columns.
                        p_bells[rowCount,colCount]=float.Parse(col, CultureInfo.InvariantCulture);
                        colCount++;
                    }
                    
                }
                rowCount++;
            }
            if (columns.Length == 3)
            {
                recordButton(Int32.Parse(columns[0]), Int32.Parse(columns[2]), float.Parse(columns[1]));
            }
        }
            
        endLoadEvent.Invoke(p_Tonalita, p_Scala, p_Ottava, p_bells);
    }
    /// <summary>
    /// Files bellhammer_2.blr and bellhammer_5.blr give "|2|5|": the slot is the single character
    /// just before ".blr", so only one-digit slots are read.
    /// </summary>
    public static string  ListFile(string game )
    {
        string indexFile = "|";

        foreach (var file in Directory.GetFiles(Application.persistentDataPath, game + "_*.blr"))
        {
            indexFile = indexFile + file.Substring(file.Length - 5, 1) + "|";
        }
        return indexFile;
    }


    public bool therIsData()
    {
        return (LastRecIndex > 0);
    }


    public static void setBellsParameters(int index, float gradi, float velocity, float pause,  bool isAuto)
    {
        p_bells[index, 0] = gradi;
        p_bells[index, 1] = velocity;
        p_bells[index, 2] = pause;
        // Stored as 1 or 0 so it fits the float array.
        p_bells[index, 3] = isAuto ? 1 : 0;
    }

    public static void setBellsGeneralParam(int tonalita, int ottava, int scala)
    {

        // These values are kept for the next save.
        p_Tonalita = tonalita;
        p_Ottava = ottava;
        p_Scala = scala;


    }

}  
