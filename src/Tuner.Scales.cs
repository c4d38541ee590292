using UnityEngine;

/// <summary>
/// The three name tables share one order, A to G#, so a position is semitones above A. Sound and
/// text entries sit at octave * 12 + that offset.
/// </summary>
public partial class Tuner {
    private int[]  scalaResult;
    private int shift;
    //nome file delle immagini dei pulsanti
    private string[] btn_nameFile = {"btn_nota_an", "btn_nota_ad", "btn_nota_bn", "btn_nota_cn", "btn_nota_cd", "btn_nota_dn", "btn_nota_dd",
                                 "btn_nota_en", "btn_nota_fn", "btn_nota_fd", "btn_nota_gn", "btn_nota_gd"};
    //nome file delle risorse audio
    private string[] snd_nameFile = {"b_0_a_n", "b_0_a_d", "b_0_b_n", "b_0_c_n", "b_0_c_d", "b_0_d_n", "b_0_d_d", "b_0_e_n", "b_0_f_n", "b_0_f_d", "b_0_g_n", "b_0_g_d",
                                "b_1_a_n", "b_1_a_d", "b_1_b_n", "b_1_c_n", "b_1_c_d", "b_1_d_n", "b_1_d_d", "b_1_e_n", "b_1_f_n", "b_1_f_d", "b_1_g_n", "b_1_g_d",
                                "b_2_a_n", "b_2_a_d", "b_2_b_n", "b_2_c_n", "b_2_c_d", "b_2_d_n", "b_2_d_d", "b_2_e_n", "b_2_f_n", "b_2_f_d", "b_2_g_n", "b_2_g_d"};
    //nome delle note utilizzato per la scrittura del titolo delle note
    public string[] noteText = {"0_A", "0_A#", "0_B", "0_C", "0_C#", "0_D", "0_D#", "0_E", "0_F", "0_F#", "0_G", "0_G#",
        "1_A", "1_A#", "1_B", "1_C", "1_C#", "1_D", "1_D#", "1_E", "1_F", "1_F#", "1_G", "1_G#",
        "2_A", "2_A#", "2_B", "2_C", "2_C#", "2_D", "2_D#", "2_E", "2_F", "2_F#", "2_G", "2_G#"};
    //valori scala diatonica, cromatica e pentatonica in base alla modalità richiesta
    private int[,] scala = new int[10,5];
    //inizializzazione scale per la determinazione della sequenza di semitoni
    public Tuner() {
        // The column is the scale code and the row is the step. Row 0 is 0, so step 0 is the key
        // itself. Rows 8 and 9 stay 0.
        scalaResult = new int[10];
        //modo Ionio o Maggiore (Modalità 0: modalità iniziale)
        scala[0, 0] = 0;
        scala[1, 0] = 2;    //** Scala Diatonica
        scala[2, 0] = 2;
        scala[3, 0] = 1;
        scala[4, 0] = 2;
        scala[5, 0] = 2;
        scala[6, 0] = 2;
        scala[7, 0] = 1;

        //modo Dorico  (Modalità 0: modalità iniziale)
        scala[0, 1] = 0;
        scala[1, 1] = 2;
        scala[2, 1] = 1;    //** Scala Diatonica
        scala[3, 1] = 2;
        scala[4, 1] = 2;
        scala[5, 1] = 1;
        scala[6, 1] = 2;
        scala[7, 1] = 2;

        //modo Eolio o Minore (Modalità 0: modalità iniziale)
        scala[0, 2] = 0;
        scala[1, 2] = 2;
        scala[2, 2] = 1;
        scala[3, 2] = 2;    //** Scala Diatonica
        scala[4, 2] = 2;
        scala[5, 2] = 1;
        scala[6, 2] = 2;
        scala[7, 2] = 2;

        //Cromatica (Modalità 0: modalità iniziale)
        scala[0, 3] = 0;
        scala[1, 3] = 3;
        scala[2, 3] = 2;
        scala[3, 3] = 1;
        scala[4, 3] = 1;    //** Scala Diatonica
        scala[5, 3] = 3;
        scala[6, 3] = 2;
        scala[7, 3] = 2;

        //Pentatonica (Modalità 0: modalità iniziale)
        scala[0, 4] = 0;
        scala[1, 4] = 7;
        scala[2, 4] = 12;
        scala[3, 4] = 1;    //** Scala Pentatonica
        scala[4, 4] = 1;
        scala[5, 4] = 3;
        scala[6, 4] = 2;
        scala[7, 4] = 2;
    }

    /// <summary>
    /// Steps 0..index are summed to get semitones above the key. For major with key 3 and index 2,
    /// 0+2+2 = 4 gives entry 7, btn_nota_en.
    /// </summary>
    public string getButton(int tonalita, int codScala, int index, bool off) {
        index = index % 7;
        int i = 0;
        for (int t = 0; t <= index; t++) {
            i += scala[t + shift, codScala];
        }
        if(off) {
            return btn_nameFile[(tonalita + i) % 12]+"_of";
        } else {
            return btn_nameFile[(tonalita + i) % 12]+"_on";
        }

    }


    public string getNote(int tonalita, int codScala, int ottava, int index) {
        // Steps past the seventh move into the next octave, so index 9 adds one octave and becomes
        // step 2.
        ottava += index / 7;
        index = index % 7;
        int v = 0;
        for (int b = 0; b < ottava; b++) {
            // Rows 0 to 7 make up one octave, which sums to 12 for columns 0 and 1.
            for (int p = 0; p < 8; p++) {
                v += scala[p + shift, codScala];
            }
        }
        for (int r = 0; r <= index; r++) {
            v += scala[r+shift, codScala];
        }
        // Octaves are dropped until the note fits. Key 3, octave 2, step 6 in major gives 38, which
        // folds to 26.
        while (v+tonalita > 35) {
            v -= 12;
        }
        return snd_nameFile[(tonalita + v)];
    }

    public string BuildSoundFile(int index) {
        string sound = noteText[index];
        if (sound.EndsWith("#")) {
            // Keeps the octave digit and the letter, so "1_C#" becomes "sounds/b_1_c_d". Labels
            // must have one digit and one letter.
            sound = sound.Substring(0, 3) + "_d";
        } else {
            sound = sound.Substring(0, 3) + "_n";
        }
        sound = "sounds/b_" + sound.ToLower();
        return sound;
    }

    public string getNoteFormIndex(int index) {
        return snd_nameFile[index];
    }
}
