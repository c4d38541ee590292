/*
 * Moves the main camera between its start pose and three animated tours. Start stores the original
 * position and rotation, turns the animator off, and hides the camera panel. All three tour
 * methods share one tourPause flag. Each clears the three tour button colours, plays its clip,
 * flips the flag, colours its own button yellow if paused or green if running, and leaves the
 * animator enabled only while running. goToHome restores the stored pose.
 */
using UnityEngine;
using UnityEngine.UI;

public class RopeCamera : MonoBehaviour
{
    Animator anm;
    Vector3 origPosiz;
    Vector3 origRotat;
    private bool tourPause = true;
    GameObject pnl_camera;
    GameObject btn_camera;
    bool pnlCameraVisible = false;

    // Start is called before the first frame update
    void Start()
    {
        anm = GetComponent<Animator>();
        origPosiz = transform.position;
        origRotat = transform.eulerAngles;
        // stopTour also clears the tour buttons, so they start transparent.
        stopTour();
        pnl_camera = GameObject.Find("Panel_camera");
        btn_camera = GameObject.Find("btn_camera");
        pnl_camera.SetActive(pnlCameraVisible);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void startTour02() {
        ClearButtonTour();
        // The animator is switched on for the Play call, then left on or off by the flipped flag.
        anm.enabled = true;
        anm.Play("RopeAnim02");
        // Because the flag is shared, pressing tour 2 and then tour 3 first runs tour 2 and then
        // leaves tour 3 loaded but paused in yellow.
        tourPause = !tourPause;
        if (tourPause)
        {
            GameObject.Find("btn_tour_02").GetComponent<Image>().color = Color.yellow;
        }
        else {
            GameObject.Find("btn_tour_02").GetComponent<Image>().color = Color.green;
        }
        anm.enabled = !tourPause;
    }

    public void startTour03()
    {
        ClearButtonTour();
        anm.enabled = true;
        anm.Play("RopeAnim03");
        tourPause = !tourPause;
        if (tourPause)
        {
            GameObject.Find("btn_tour_03").GetComponent<Image>().color = Color.yellow;
        }
        else {
            GameObject.Find("btn_tour_03").GetComponent<Image>().color = Color.green;
        }
        anm.enabled = !tourPause;
    }

    

    public void startTourInt()
    {
        ClearButtonTour();
        anm.enabled = true;
        anm.Play("RopeAnim01");
        tourPause = !tourPause;
        if (tourPause)
        {
            GameObject.Find("btn_tour_01").GetComponent<Image>().color = Color.yellow;
        }
        else {
            GameObject.Find("btn_tour_01").GetComponent<Image>().color = Color.green;
        }
        anm.enabled = !tourPause;
    }


    public void stopTour()
    {
        ClearButtonTour();
        anm.enabled = false;
    }

    public void goToHome()
    {
        stopTour();
        transform.position = origPosiz;
        transform.eulerAngles = origRotat;
        // Rebind resets the animator to its bound defaults, so the next tour starts fresh rather
        // than from the paused frame.
        anm.Rebind();
    }

    public void PnlCamera_ShowHide() {
        pnlCameraVisible = !pnlCameraVisible;
        pnl_camera.SetActive(pnlCameraVisible);
        
    }

    void ClearButtonTour() {
        // Color.clear makes each image fully transparent, so only the active tour's button shows a
        // colour.
        GameObject.Find("btn_tour_01").GetComponent<Image>().color = Color.clear;
        GameObject.Find("btn_tour_02").GetComponent<Image>().color = Color.clear;
        GameObject.Find("btn_tour_03").GetComponent<Image>().color = Color.clear;
    }

}
