/*
 * Animates one bell hammer and plays its sound. Update first swings it to the raised pose, then
 * follows the runDw and runUp flags set by down and up, which also record the press while
 * recording is active.
 */
using UnityEngine;

public class Hammer : MonoBehaviour
{

    private bool runToStart = true;
    private bool runUp;
    private bool runDw;
    private float startPos = 240;
    private float endPos = 300;
    private Vector3 downRotation;
    private Vector3 upRotation;
    private AudioSource as_bang;
    private RecorderBellHammer rec;

    private void Awake()
    {
        
        as_bang = gameObject.AddComponent<AudioSource>();
        
        rec = new RecorderBellHammer();
    }

    // Start is called before the first frame update
    void Start()
    {
        // Both poses keep the starting y and z rotation and set x to 300 for down and 240 for up.
        downRotation = new Vector3(endPos, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z);
        upRotation = new Vector3(startPos, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z);
    }

    // Update is called once per frame
    void Update()
    {

        if (runToStart)
        {
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(upRotation), Time.deltaTime * 1f);

            // This compares the quaternion's x component, not an Euler angle; once it rises above
            // 0.61 the initial swing ends.
            if (transform.rotation.x > 0.61)
            {
                runToStart = false;
            }
        }
        else
        {
            if (runDw)
            {
                // The strike is fast, at rate 12, and the sound plays when x drops below 0.38 as
                // the swing ends, not when down is called.
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(downRotation), Time.deltaTime * 12f);

                if (transform.rotation.x < 0.38f)
                {
                    runDw = false;
                    as_bang.Play();
                }
            }

            if (runUp)
            {

                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(upRotation), Time.deltaTime * 10f);
                if (transform.rotation.x > 0.59f)
                {
                    runUp = false;
                }
            }
        }
    }

    public void down(int index)
    {
        // Clearing runToStart lets a press cut the initial swing short.
        runUp = false;
        runDw = true;
        runToStart = false;


        // Records 1 for down and 0 for up, the same codes that playEvent replays.
        if (RecorderBellHammer.isInRec())
        {
            RecorderBellHammer.recordButton(index, 1);
        }

    }
    public void up(int index)
    {
        runDw = false;
        runUp = true;

        if (RecorderBellHammer.isInRec())
        {
            RecorderBellHammer.recordButton(index, 0);
        }
    }

    public void setNote(string note)
    {
        as_bang.clip = (AudioClip)Resources.Load(note);
    }

    public string nome()
    {
        return "BELL";
    }

}
