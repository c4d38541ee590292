/*
 * Holds lookup tables for keys and notes. getIndexTon turns a key label into its position among
 * twelve keys, ordered from A as in both label arrays, and checks the major labels before the
 * minor ones.
 */
using UnityEngine;
using UnityEngine.UI;

 partial class Tuner {
    private int Nround = 9;

    /// <summary>
    /// Seven rows, one per natural note from A to G, each listing the twelve semitones starting
    /// there; row 2, column 4 is E.
    /// </summary>
    private string[,] note = new string[,] {
        {"A","A#","B","C","C#","D","D#","E","F","F#","G","G#"},
        {"B","C","C#","D","D#","E","F","F#","G","G#","A","A#"},
        {"C","C#","D","D#","E","F","F#","G","G#","A","A#","B"},
        {"D","D#","E","F","F#","G","G#","A","A#","B","C","C#"},
        {"E","F","F#","G","G#","A","A#","B","C","C#","D","D#"},
        {"F","F#","G","G#","A","A#","B","C","C#","D","D#","E"},
        {"G","G#","A","A#","B","C","C#","D","D#","E","F","F#"}
    };
    private string[] img_txt_MAJ = new string[] {
        "la maggiore A",
        "la diesis maggiore A#",
        "si maggiore B",
        "do maggiore C",
        "do diesis maggiore C#",
        "re maggiore D",
        "re diesis maggiore D#",
        "mi maggiore E",
        "fa maggiore F",
        "fa diesis maggiore F#",
        "sol maggiore G",
        "sol diesis maggiore G#"};

    private string[] img_txt_MIN = new string[] {
        "la minore A",
        "la diesis minore A#",
        "si minore B",
        "do minore C",
        "do diesis minore C#",
        "re minore D",
        "re diesis minore D#",
        "mi minore E",
        "fa minore F",
        "fa diesis minore F#",
        "sol minore G",
        "sol diesis minore G#"};

    /// <summary>
    /// "re minore D" is not in the major list and returns 5 from the minor one; unknown text
    /// returns 0, the same as A.
    /// </summary>
    public int getIndexTon(string tonalita)
    {
        for (int i = 0; i < img_txt_MAJ.Length; i++)
            if (img_txt_MAJ[i] == tonalita) return i;

        for (int i = 0; i < img_txt_MIN.Length; i++)
            if (img_txt_MIN[i] == tonalita) return i;
        return 0;
    }

   
}
