/*
 * Each frame, turns the child img_btn icon to the bell's world z rotation.
 */
using UnityEngine;
using UnityEngine.UI;

public class gui_command : MonoBehaviour
{
    GameObject iconBell;
    public GameObject bell;

    void Start()
    {
        iconBell = transform.Find("img_btn").gameObject;
    }
    void Update()
    {

        iconBell.transform.localEulerAngles = new Vector3(0, 0, bell.transform.eulerAngles.z);
    }
}
