/*
 * Holds a set of objects at a fixed depth while the component is enabled, then puts them back in
 * place when it is disabled. OnEnable takes a snapshot of their positions and forces the depth,
 * Update forces it again every frame, and OnDisable restores the local positions.
 */
using UnityEngine;

public class TutorialButtonController : MonoBehaviour
{

    public GameObject[] objects;
    Vector3[] vectors;
    Vector3[] vectorslocal;
    // Use this for initialization
    void Start()
    {

    }

    void OnEnable()
    {
        // The arrays are rebuilt on every enable, so the snapshot always matches the positions at
        // that moment.
        vectors=new Vector3[objects.Length];
        vectorslocal=new Vector3[objects.Length];
        for (int i = 0; i < objects.Length; i++)
        {
            vectorslocal[i] = objects[i].transform.localPosition;
            vectors[i] = objects[i].transform.position;
            // Sets z to -900 when no GameController instance exists and to -40 when one does; x
            // and y are kept.
            if (GameController.instance == null)
            {
                objects[i].transform.position = new Vector3(objects[i].transform.position.x,
                                                                                objects[i].transform.position.y,
                                                                                    -900);
            }
            else
            {
                objects[i].transform.position = new Vector3(objects[i].transform.position.x,
                                                                                objects[i].transform.position.y,
                                                                                    -40);
            }

        }
    }
    void OnDisable()
    {
        for (int i = 0; i < objects.Length; i++)
        {
            // Restores each local position from the OnEnable snapshot, which undoes the forced z.
            objects[i].transform.localPosition = vectorslocal[i];
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Runs every frame, so moved objects keep their new x and y but have their z forced again.
        // The depth follows GameController.instance, so it switches if that instance appears or
        // goes away while the component is enabled.
        for (int i = 0; i < objects.Length; i++)
        {
            if (GameController.instance == null)
            {
                objects[i].transform.position = new Vector3(objects[i].transform.position.x,
                                                                                objects[i].transform.position.y,
                                                                                    -900);
            }
            else
            {
                objects[i].transform.position = new Vector3(objects[i].transform.position.x,
                                                                                objects[i].transform.position.y,
                                                                                    -40);
            }
        }
    }
}
