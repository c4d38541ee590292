using UnityEngine;
using UnityEngine.UI;

public class gui_command : MonoBehaviour
{
    GameObject iocnBell;
    public GameObject bell;

    void Start()
    {
        iocnBell = transform.Find("img_btn").gameObject;
    }
    void Update()
    {

        // The icon copies the bell's z angle so its tilt follows the swing.
        iocnBell.transform.localEulerAngles = new Vector3(0, 0, bell.transform.eulerAngles.z);
    }
}
