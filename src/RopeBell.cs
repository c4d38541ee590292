/*
 * Plays a bell's note whenever an object named "Batoc" collides with it. Awake takes the bell
 * number from the last two characters of the parent's name, adds an AudioSource, and loads the
 * note that RopeBellParam holds for that number from Resources. SetNote later swaps the clip when
 * the note is changed in settings.
 */
using UnityEngine;
using UnityEngine.UI;

public class RopeBell : MonoBehaviour
{

    AudioSource As_bang;
    int index;

    // Start is called before the first frame update
    void Start()
    {
    }

    void Awake() {
        // Init runs on every bell's Awake and restores the default notes for bells 1 to 6 before
        // the clip path is read.
        RopeBellParam.Init();
        
        index = RopeBellParam.GetIndexFromName(transform.parent.name);
        As_bang = gameObject.AddComponent<AudioSource>();
        
        As_bang.clip = (AudioClip)Resources.Load(RopeBellParam.GetNote(index));
        As_bang.volume = 1.0f;
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnCollisionEnter(Collision collisionInfo) {
        if (collisionInfo.collider.name == "Batoc")
        {
            As_bang.Play();
        }
    }

    public void SetNote(string nota) {
        As_bang.clip = (AudioClip)Resources.Load(nota);
    }
}
