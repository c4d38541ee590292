/*
 * Declares an empty OnGUI hook that draws nothing.
 */
using UnityEngine;

public class imgui : MonoBehaviour
{
    void OnGUI()
    {
    }
}
