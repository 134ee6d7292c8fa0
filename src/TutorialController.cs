/*
 * Holds static tutorial state and reacts to numbered tutorial steps.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialController : MonoBehaviour {

    /// <summary>
    /// Static flags and timers shared through the class; within this class only
    /// bool_time_to_pass_minus_directions_InGame is written.
    /// </summary>
    public static bool bool_time_to_pass_InGame = false;
    public static bool bool_time_to_pass_minus_directions_InGame;
    public static bool box_hit;
    public static bool with_medkit;
    public static bool with_genade;
    public static float time_to_pass_InGame = 0;
    public static float time_to_pass_minus_directions_InGame = 0;
    // Use this for initialization
    void Start () {
    }
	
	// Update is called once per frame
	void Update () {

    }

    public static Dictionary<string, string> GetAtributes()
    {
        Dictionary<string, string> atributtes = new Dictionary<string, string>();
        // Whole seconds of real time since startup, not scaled by Time.timeScale and truncated, so
        // 12.9 seconds gives "12".
        atributtes.Add("time_overall", ((int)Time.realtimeSinceStartup).ToString());

        return atributtes;
    }

    public static void EventStep(int step)
    {
        // Step 18 turns on the wave manager through GameController.instance before the switch
        // runs.
        if (step==18) {
                    GameController.instance.wavemanager.gameObject.SetActive(true);
        }   
        // Inside the switch only step 22 changes anything, by clearing the minus-directions flag.
        // Every other value, including numbers outside 1 to 22, falls through without effect.
        switch (step)
        {
            case 1:
                break;
            case 2:
                break;
            case 3:
                break;
            case 4:
                break;
            case 5:
                break;
            case 6:
                break;
            case 7:
                break;
            case 8:
                break;
            case 9:
                break;
            case 10:
                break;
            case 11:
                break;
            case 12:
                break;
            case 13:
                break;
            case 14:
                break;
            case 15:
                break;
            case 16:
                break;
            case 17:
                break;
            case 18:
                break;    
            case 19:
                break;
            case 20:
                break;
            case 21:
                break;
            case 22:
                bool_time_to_pass_minus_directions_InGame = false;
                break;
        }
    }
}
