/*
 * Sets shooting each frame when any touch that is beginning, moving or held lies above and to the
 * right of a threshold derived from ShootSpritePosition.
 */
using UnityEngine;

public class Test : MonoBehaviour
{

    public GameObject ShootSpritePosition;
    public bool shooting;

    // Use this for initialization
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        shooting = false;
        for (int i = 0; i < Input.touchCount; i++)
        {
            // The threshold is the screen centre offset by the sprite position minus 160. On
            // 1280x720 with the sprite at (400, 200), a touch needs x > 880 and y > 400.
            // Screen.width / 2 uses integer division.
            if (Input.GetTouch(i).position.x > ((Screen.width / 2) + ShootSpritePosition.transform.position.x) - 160.0f)
            {
                if (Input.GetTouch(i).position.y > ((Screen.height / 2) + ShootSpritePosition.transform.position.y) - 160.0f)
                {
                    if (Input.GetTouch(i).phase == TouchPhase.Began || Input.GetTouch(i).phase == TouchPhase.Moved || Input.GetTouch(i).phase == TouchPhase.Stationary)
                    {
                        shooting = true;
                    }
                    else
                    {
                        // Later touches override earlier ones, so the last touch inside the region
                        // decides the result.
                        shooting = false;
                    }
                }
            }
        }
    }
}
