using UnityEngine;
using UnityEngine.UI;

public class RopeButton : MonoBehaviour
{
    
    private int index;
    RectTransform rt;
    float py;

    // Start is called before the first frame update
    void Start()
    {
        index = RopeBellParam.GetIndexFromName(name);
        rt = GameObject.Find(name + "/RawImage").GetComponent<RawImage>().GetComponent<RectTransform>();
    }

    // Update is called once per frame
    void Update()
    {
        SetPos();
    }

    public void SetPos() {
        // Rope Y is inverted and scaled: py 0 gives 200, py 60 gives -100, so 60 units of rope
        // travel span 300 UI units.
        float py = RopeBellParam.GetRopeY(index) *-1f;
        float anchorY = 200 - (py * 300 / 60);
        rt.anchoredPosition = new Vector2(0, anchorY);        
    }
}
