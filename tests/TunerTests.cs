using Xunit;

public class TunerTests
{
    readonly Tuner tuner = new Tuner();

    [Fact]
    public void KeyScaleAndOctaveGiveTheClipAndSpriteNames()
    {
        // C major (key 3), step 2 is E: sprite btn_nota_en, and the clip one octave up is b_1_e_n.
        Assert.Equal("btn_nota_en_of", tuner.getButton(3, 0, 2, true));
        Assert.Equal("btn_nota_en_on", tuner.getButton(3, 0, 2, false));
        Assert.Equal("b_1_e_n", tuner.getNote(3, 0, 1, 2));
        // In minor the third is flat: C minor step 2 is D#.
        Assert.Equal("btn_nota_dd_of", tuner.getButton(3, 1, 2, true));
        Assert.Equal("b_0_d_d", tuner.getNote(3, 1, 0, 2));
        // An octave is twelve semitones in minor too.
        Assert.Equal("b_1_d_d", tuner.getNote(3, 1, 1, 2));
        // Steps past the seventh go up an octave: step 7 of C major is the next C.
        Assert.Equal("b_1_c_n", tuner.getNote(3, 0, 0, 7));
        Assert.Equal("btn_nota_cn_of", tuner.getButton(3, 0, 7, true));
    }

    [Fact]
    public void NotesPastTheLastOctaveFoldBack()
    {
        // Key 3, octave 2, step 6 in major sums to 38, past entry 35, and folds to 26 (2_B).
        Assert.Equal("b_2_b_n", tuner.getNote(3, 0, 2, 6));
        Assert.Equal("b_2_a_d", tuner.getNote(11, 0, 2, 1));
        // A step past the seventh from octave 2 folds back as many octaves as it needs.
        Assert.Equal("b_2_g_n", tuner.getNote(11, 0, 2, 13));
    }

    [Fact]
    public void BuildSoundFileMakesTheClipPathFromTheNoteLabel()
    {
        Assert.Equal("sounds/b_1_c_d", tuner.BuildSoundFile(16));
        Assert.Equal("sounds/b_0_a_n", tuner.BuildSoundFile(0));
        Assert.Equal("b_1_c_n", tuner.getNoteFormIndex(15));
    }
}
