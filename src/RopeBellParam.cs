/*
 * Static settings shared by the rope scene, indexed by bell number 1 to 6 in ten-slot arrays. Slot
 * 0 and slots 7 to 9 are not set here. initNote assigns default note numbers and builds each
 * bell's sound path through the tuner without touching any bell object. SetNote with loadNote true
 * also pushes the new clip to the live bell. The oil, force, friction and start-mode values are
 * plain stored fields read and written by other scripts.
 */
using UnityEngine;
public static class RopeBellParam
{
    public static Tuner tuner = new Tuner();
    private static float[] ropeY = new float[10];



    private static string[] note = new string[10];
    private static int[] noteIndex = new int[10];


    private static float oil = .8f;
    private static float force = 1f;
    private static float friction = 1f;

    private static bool IsInStartMode = true;

    public static void Init() {
        initNote();
    }

    public static void initNote()
    {
        noteIndex[1] = 5;
        noteIndex[2] = 7;
        noteIndex[3] = 8;
        noteIndex[4] = 10;
        noteIndex[5] = 12;
        noteIndex[6] = 14;

        // Passes false so no scene lookup happens; RopeBell.Awake reads the path itself through
        // GetNote.
        for (int i = 1; i < 7; i++)
        {
            SetNote(i, noteIndex[i], false);
        }
    }

    public static void SetRopeY(int index, float valueY) {
        ropeY[index]= valueY;
    }

    public static float GetRopeY(int index)
    {
        return ropeY[index];
    }

    public static int GetIndexFromName(string name) {
        // Parses the last two characters, so "Bell03" gives 3. A name shorter than two characters
        // or ending in non-digits throws.
        return int.Parse(name.Substring(name.Length-2));
    }

    public static void SetNote(int index, int numNote,bool loadNote)
    {
        noteIndex[index] = numNote;
        note[index] = tuner.BuildSoundFile(numNote);
        if (loadNote==true) LoadNote(index);
    }

    public static void LoadNote(int index)
    {
        // The path is built as "Bell0" plus the index, so index 3 finds "Bell03/BellGroup"; only
        // single-digit indexes match this naming.
        GameObject.Find("Bell0" + index.ToString() + "/BellGroup").GetComponent<RopeBell>().SetNote(note[index]);
    }

    public static string GetNote(int index)
    {
        return note[index];
    }

    public static int GetIndexNote(int index) {
        return noteIndex[index];
    }

    public static float GetOil() {
        return oil;
    }

    public static void SetOil(float oilValue) {
        oil = (oilValue);
    }

    public static float GetForce()
    {
        return force;
    }

    public static void SetForce(float forceValue)
    {
        force = (forceValue);
    }

    public static float GetFriction()
    {
        return friction;
    }

    public static void SetFriction(float frictionValue)
    {
        friction = (frictionValue);
    }

    public static void SetIsInstartMode(bool isStartMode)
    {
        IsInStartMode = isStartMode;
    }
    public static bool GetIsInStartMode()
    {
        return IsInStartMode;
    }
}
