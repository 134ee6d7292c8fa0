/*
 * Bobs the arrow horizontally around its starting position with iTween, mirroring TutorialArrow.
 * It eases out to distance units left over half a second, eases in to distance units right, and
 * repeats through the oncomplete callbacks.
 */
using UnityEngine;

public class TutorialArrowLeft : MonoBehaviour
{

    Vector3 pos;
    int distance = 10;

    // Use this for initialization
    void Start()
    {
        pos = gameObject.transform.position;
        StartAnim();
    }

    void StartAnim()
    {
        MoveIn();
    }

    void MoveIn()
    {
        // iTween calls the oncomplete names by message on this object, so renaming MoveOut or
        // StartAnim stops the loop.
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(pos.x - distance, pos.y, pos.z), "time", 0.5f, "easetype", iTween.EaseType.easeOutQuint, "oncomplete", "MoveOut"));
    }

    public void MoveOut()
    {
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(pos.x + distance, pos.y, pos.z), "time", 0.5f, "easetype", iTween.EaseType.easeInQuint, "oncomplete", "StartAnim"));
    }

    // Update is called once per frame
    void Update()
    {

    }
}
