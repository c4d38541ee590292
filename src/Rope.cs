using UnityEngine;

public class Rope : MonoBehaviour
{
    Rigidbody m_Rigidbody;

    Vector3 currentPositionZ;
    Vector3 currentPosition;
    // Start is called before the first frame update
    void Start()
    {
        
        m_Rigidbody = GetComponent<Rigidbody>();
        // Every segment except the first is jointed to its parent's rigidbody, building the rope
        // as a chain down the hierarchy.
        if (m_Rigidbody.name != "FirstRope") {
            GetComponent<CharacterJoint>().connectedBody = transform.parent.GetComponent<Rigidbody>();
        }
        currentPositionZ.z = m_Rigidbody.transform.position.z;
    }
    
    // Update is called once per frame
    void Update()
    {
        currentPosition = m_Rigidbody.transform.position;
        // Pins each segment to its starting Z every frame, keeping the rope swinging in one plane.
        currentPosition.z = currentPositionZ.z;
        m_Rigidbody.position = currentPosition;

    }
}
