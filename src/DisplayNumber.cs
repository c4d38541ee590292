/*
 * Draws a float as a row of UI Image digits by swapping their sprites. Start loads the sprites,
 * finds the child slots by name, lays them out once with inizializza, then draws number;
 * inizializza needs those lookups, which is why init waits for spr. setVaule rounds to one decimal
 * and fills the sign, decimal and integer slots; inc and dec step by incremento, clamp to
 * ValueMin/ValueMax and redraw.
 */
using UnityEngine;
using UnityEngine.UI;

// Use this when you want to actually display the number.

public class DisplayNumber : MonoBehaviour
{
    /// <summary>
    /// Indices 0–9 are digits, 10 fills the sign slot for negative values and 11 blanks a slot.
    /// </summary>
    Sprite[] spr;
    public float number;
    public bool negativo;
    public int numeroInteri = 1;
    public int numeroDecimali = 1;
    public float ValueMin = 0;
    public float ValueMax = 1;
    public float incremento = 0.1f;
    GameObject unita;
    GameObject decine;
    GameObject centinaia;
    GameObject segno;
    GameObject decimale;
    GameObject punto;

    void Start()
    {
        spr = new Sprite[12];
        spr[0] = Resources.Load<Sprite>("NumberDigital/00");
        spr[1] = Resources.Load<Sprite>("NumberDigital/01");
        spr[2] = Resources.Load<Sprite>("NumberDigital/02");
        spr[3] = Resources.Load<Sprite>("NumberDigital/03");
        spr[4] = Resources.Load<Sprite>("NumberDigital/04");
        spr[5] = Resources.Load<Sprite>("NumberDigital/05");
        spr[6] = Resources.Load<Sprite>("NumberDigital/06");
        spr[7] = Resources.Load<Sprite>("NumberDigital/07");
        spr[8] = Resources.Load<Sprite>("NumberDigital/08");
        spr[9] = Resources.Load<Sprite>("NumberDigital/09");
        spr[10] = Resources.Load<Sprite>("NumberDigital/0-");
        spr[11] = Resources.Load<Sprite>("NumberDigital/off");

        unita = transform.Find("unita").gameObject;
        decine = transform.Find("decine").gameObject;
        centinaia = transform.Find("centinaia").gameObject;
        segno = transform.Find("segno").gameObject;
        decimale = transform.Find("decimale").gameObject;
        punto = transform.Find("punto").gameObject;

        inizializza();
        updateValue();
    }

    private void Update()
    {
    }

    /// <summary>
    /// With no decimals each glyph moves one slot right, so units take the freed decimal slot; each
    /// line reads its neighbour's position before that neighbour moves, so reordering them would
    /// stack two glyphs on one spot.
    /// </summary>
    void inizializza() { 
        if (numeroDecimali == 0)
        {
            segno.transform.localPosition = centinaia.transform.localPosition;
            centinaia.transform.localPosition = decine.transform.localPosition;
            decine.transform.localPosition = unita.transform.localPosition;
            unita.transform.localPosition = decimale.transform.localPosition;
            punto.gameObject.SetActive(false);
            decimale.gameObject.SetActive(false);
        }
        else {
            decimale.GetComponent<Image>().sprite = spr[0];
        }

        // Runs after that shift, so it uses the shifted positions: the sign moves beside the
        // highest shown digit and unused digit slots are hidden; any other count keeps all three
        // digits.
        if (numeroInteri == 1)
        {
            segno.transform.localPosition = decine.transform.localPosition;
            decine.SetActive(false);
            centinaia.SetActive(false);
        }
        if (numeroInteri == 2)
        {
            segno.transform.localPosition = centinaia.transform.localPosition;
            centinaia.SetActive(false);
        }
        if (!negativo){
            segno.SetActive(false);
        }
    }

    public void updateValue()
    {
        setVaule(number);
    }

    public void setVaule(float number){

        // The rounded value is stored back, so inc and dec continue from what is shown;
        // InvariantCulture keeps '.' as the separator on any locale.
        this.number = (float)System.Math.Round(number, 1);
        Debug.Log(this.number);

        string numero = this.number.ToString(System.Globalization.CultureInfo.InvariantCulture);

        if (numero.StartsWith("-"))
        {
            segno.GetComponent<Image>().sprite = spr[10];
            numero = numero.Replace("-", "");
        }
        else {
            segno.GetComponent<Image>().sprite = spr[11];
        }

        // partenzaCifre indexes the units digit. Example: -12.3 becomes "12.3", the decimal slot
        // shows 3 and partenzaCifre is 1, so i=0 takes "2", i=1 takes "1" and a third slot is
        // blanked; 7 gives "7", decimal 0, partenzaCifre 0.
        int partenzaCifre;
        if (numero.IndexOf(".")>=0){
            decimale.GetComponent<Image>().sprite = spr[System.Convert.ToInt32(numero.Substring(numero.Length-1,1))];
            partenzaCifre = numero.IndexOf(".") - 1;
        }
        else{
            decimale.GetComponent<Image>().sprite = spr[0];
            partenzaCifre = numero.Length - 1;
        }

        // Only numeroInteri slots are filled, so with two integer digits 123 shows as 23.
        for (int i = 0; i < numeroInteri; i++)
        {
            if (i<=partenzaCifre){
                string cifra = numero.Substring(partenzaCifre - i,1);
                if ((cifra != ".")&&(cifra != "-")){
                    if (i == 1) { decine.GetComponent<Image>().sprite = spr[System.Convert.ToInt32(cifra)]; }
                    if (i == 0) { unita.GetComponent<Image>().sprite = spr[System.Convert.ToInt32(cifra)]; }
                    if (i == 2) { centinaia.GetComponent<Image>().sprite = spr[System.Convert.ToInt32(cifra)]; }
                }
            }
            else {
                if (i == 0) { unita.GetComponent<Image>().sprite = spr[11]; }
                if (i == 1) { decine.GetComponent<Image>().sprite = spr[11]; }
                if (i == 2) { centinaia.GetComponent<Image>().sprite = spr[11]; }
            }
        }

    }

    public float getVaule() {
        return number;
    }

    /// <summary>
    /// Only sets fields and layout; number is neither clamped nor redrawn here.
    /// </summary>
    public void init(int numeroCifreIntere,int numeroCifreDecimali, float valueMin, float valueMax, float incremento, bool negativo) {
        numeroInteri = numeroCifreIntere;
        numeroDecimali = numeroCifreDecimali;
        this.negativo = negativo;
        ValueMin = valueMin;
        ValueMax = valueMax;
        this.incremento = incremento;
        // Before Start the digits are not looked up yet; Start lays them out with these values.
        if (spr != null) inizializza();
    }

    /// <summary>
    /// Example: 0.95 plus 0.1 with ValueMax 1 gives 1.05, which is clamped to 1 before redrawing.
    /// </summary>
    public void inc() {
        number += incremento;
        if (number >= ValueMax){
            number = ValueMax;
        }
        updateValue();
    }
    public void dec() {
        number -= incremento;
        if (number <= ValueMin) {
            number = ValueMin;
        }
        updateValue();
    }
}
