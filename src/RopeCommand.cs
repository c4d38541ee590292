/*
 * Turns recorder events into UI button presses for bells 1 to 6. Awake caches the buttons btn01 to
 * btn06 and subscribes to the static events of RopeRecorder and RopeMove. playEvent sends
 * pointer-down for upDw 1 and pointer-up otherwise, so replayed commands act like real touches.
 * EndPlayEvent handles both the end of playback and the end of recording by releasing every button
 * and resetting the record icon.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;



public class RopeCommand : MonoBehaviour
{
    GameObject[] btn_Command;
    GameObject pnl_wait;
    int ContaStartMode = 0;


    void Awake()
    {
        // Seven slots so a bell number is used directly as the index; slot 0 stays empty.
        btn_Command = new GameObject[7];
        pnl_wait = GameObject.Find("/Canvas/pnl_wait");
        for (int i = 1; i < 7; i++)
        {
            btn_Command[i] = (GameObject.Find("btn0" + i.ToString()).gameObject);
        }


        RopeRecorder.playEvent += new RopeRecorder.PlayDelegate(playEvent);
        RopeRecorder.endPlayEvent += new RopeRecorder.EndPlayDelegate(EndPlayEvent);
        RopeRecorder.endRecordEvent += new RopeRecorder.EndRecordDelegate(EndPlayEvent);
        RopeMove.EndStartModeEvent += new RopeMove.EndStartModeDelegate(EndStartModeEvent);




    }


    void Start()
    {
        RopeRecorder.init();
    }

    // Update is called once per frame
    void Update()
    {

    }


    public void playEvent(int indexBell, int upDw)
    {
        if (upDw == 1)
        {
            ExecuteEvents.Execute<IPointerDownHandler>(
                btn_Command[indexBell],
                new PointerEventData(EventSystem.current),
                ExecuteEvents.pointerDownHandler);
        }
        else
        {
            ExecuteEvents.Execute<IPointerUpHandler>(
               btn_Command[indexBell],
               new PointerEventData(EventSystem.current),
               ExecuteEvents.pointerUpHandler);
        }
    }
    public void EndPlayEvent()
    {

        // Releases all six buttons so no bell stays held when a take ends with an unmatched press.
        for (int i = 1; i < 7; i++)
        {
            ExecuteEvents.Execute<IPointerUpHandler>(
               btn_Command[i],
               new PointerEventData(EventSystem.current),
               ExecuteEvents.pointerUpHandler);
        }
        GameObject.Find("/Canvas/Panel_0/btn_record").GetComponent<Image>().sprite = Resources.Load<Sprite>("icons/38-01");
    }

    void EndStartModeEvent()
    {
        // Retries the lookup in case it returned nothing in Awake.
        if (pnl_wait == null) {
            pnl_wait = GameObject.Find("/Canvas/pnl_wait");
        }
        if (ContaStartMode < 7)
        {
            ContaStartMode++;

            RopeRecorder.isInStartMode = true;
            if (!RopeRecorder.GetLoop())
            {
                pnl_wait.SetActive(true);
            }
        }
        // Trace: calls one to five increment the count, keep start mode on and show the wait panel
        // unless looping. The sixth call raises the count to 6, turns start mode off, hides the
        // panel and resets the count to 0, so it never reaches 7.
        if (ContaStartMode == 6)
        {
            RopeRecorder.isInStartMode = false;
            pnl_wait.SetActive(false);
            ContaStartMode = 0;
        }
    }

    public void Exit() {
    }
}
