/*
 * Shows the pre-mission loading screen: a title, the model and description of the zombie type
 * being introduced or a boss, and an animated Loading label while the mission scene loads
 * underneath. Start reads the mission and enemy id from MissionData, pauses the game and starts
 * Load. Load picks the tutorial level or the mission's scene, waits for it and then two more
 * seconds, swaps the label for the continue Button and installs a one-shot Global.BackAction. That
 * back action, or CloseLoader once the Button is visible, unpauses the game and destroys this
 * persistent object.
 */
using UnityEngine;
using System.Collections;

public class LoadingGame : MonoBehaviour
{

    public int Mission;
    /// <summary>
    /// One-based enemy id, with 0 meaning none. Ids come in groups of five: (EnemyID - 1) / 5
    /// selects the model and (EnemyID - 1) % 5 selects the colour variant.
    /// </summary>
    public int EnemyID;

    public TextMesh Loading;
    public GameObject Button;

    public TextMesh ZombieDesc;
    public TextMesh ZombieDesc2;
    /// <summary>
    /// Indexed by (EnemyID - 1) / 5, the same index ZombiesRenderer uses, so the two arrays must
    /// stay in the same order.
    /// </summary>
    public GameObject[] Zombies;
    /// <summary>
    /// Indexed by mission parity: even missions use Bosses[0] and odd missions use Bosses[1].
    /// </summary>
    public GameObject[] Bosses;
    public Renderer[] ZombiesRenderer;

    public TextMesh Title;

    private float adLoadTimeout = 9.0f;

    /// <summary>
    /// Forty-five descriptions indexed by EnemyID - 1, in nine groups of five. The first entry of
    /// each group describes the base type and the next four describe its variants, in the order
    /// that Start uses for tints.
    /// </summary>
    string[] zombiedesc = {
    "Zombie Demon at first stage of demon transmutation.\nIt's body isn't fully developed, but it's still deadly.",
    "Special kin of Zombie Demon that has lighter body,\nbut it's more fragile.",
    "Special kin of Zombie Demon that has heavier body,\nbut it is more resistant.",
    "This kin builds its power from pain.\nThe more it's hurt the more damage it inflicts.",
    "Ultimate kin of Zombie Demon.\nFast, ferocius and has big hunger for blood.",
    "Footman of Hell's Army.\nThey're the heart of every Zombie Demon army batallion.",
    "Special kin of Zombie Demon that has lighter body,\nbut it's more fragile.",
    "Special kin of Zombie Demon that has heavier body,\nbut it is more resistant.",
    "This kin builds its power from pain.\nThe more it's hurt the more damage it inflicts.",
    "Ultimate kin of Zombie Demon.\nFast, ferocius and has big hunger for blood.",
    "Fully developed Zombie Demon.\nPrime member of lesser Demons, specialized in killing.",
    "Special kin of Zombie Demon that has lighter body,\nbut it's more fragile.",
    "Special kin of Zombie Demon that has heavier body,\nbut it is more resistant.",
    "This kin builds its power from pain.\nThe more it's hurt the more damage it inflicts.",
    "Ultimate kin of Zombie Demon.\nFast, ferocius and has big hunger for blood.",
    "Demon birds that came from Hell.\nDemon Generals use them for spying their enemies.",
    "Special kin of Vulture that has lighter body,\nbut it's more fragile.",
    "Special kin of Vulture that has heavier body,\nbut it is more resistant.",
    "This kin builds its power from pain.\nThe more it's hurt the more damage it inflicts.",
    "Ultimate kin of Vulture.\nFast, ferocius and has big hunger for blood.",
    "Demons that are above Hellspawns in ranks.\nMasters of strategy and tactics.",
    "Special kin of Zombie Demon that has lighter body,\nbut it's more fragile.",
    "Special kin of Zombie Demon that has heavier body,\nbut it is more resistant.",
    "This kin builds its power from pain.\nThe more it's hurt the more damage it inflicts.",
    "Ultimate kin of Zombie Demon.\nFast, ferocius and has big hunger for blood.",
    "Every General rule an army of Newborns before\nthey're fully developed into Hellspawns.",
    "Special kin of Zombie Demon that has lighter body,\nbut it's more fragile.",
    "Special kin of Zombie Demon that has heavier body,\nbut it is more resistant.",
    "This kin builds its power from pain.\nThe more it's hurt the more damage it inflicts.",
    "Ultimate kin of Zombie Demon.\nFast, ferocius and has big hunger for blood.",
    "Flesh bombs made by infusing\ndead bodies and explosives.",
    "Special kin of Zombie Demon that has lighter body,\nbut it's more fragile.",
    "Special kin of Zombie Demon that has heavier body,\nbut it is more resistant.",
    "This kin builds its power from pain.\nThe more it's hurt the more damage it inflicts.",
    "Ultimate kin of Zombie Demon.\nFast, ferocius and has big hunger for blood.",
    "They're using their heads to send General orders\ninto other Demons minds.",
    "Special kin of Zombie Demon that has lighter body,\nbut it's more fragile.",
    "Special kin of Zombie Demon that has heavier body,\nbut it is more resistant.",
    "This kin builds its power from pain.\nThe more it's hurt the more damage it inflicts.",
    "Ultimate kin of Zombie Demon.\nFast, ferocius and has big hunger for blood.",
    "It's the weakest Higher Demon,\nbut still a formidable enemy.",
    "Special kin of Zombie Demon that has lighter body,\nbut it's more fragile.",
    "Special kin of Zombie Demon that has heavier body,\nbut it is more resistant.",
    "This kin builds its power from pain.\nThe more it's hurt the more damage it inflicts.",
    "Ultimate kin of Zombie Demon.\nFast, ferocius and has big hunger for blood."
    };

    // Use this for initialization
    void Awake()
    {
        // Persisting keeps this screen visible while Load replaces the scene beneath it. Only the
        // back action or CloseLoader destroys it.
        DontDestroyOnLoad(gameObject);

        StartCoroutine("TextLoading");


    }

    void Start()
    {

        Mission = MissionData.MissionToRun;
        EnemyID = MissionData.GetZombieIDinLoader(Mission);

        // Every mode other than KillBoss is treated as introducing a new zombie type.
        if (MissionData.GameModeToRun != GameModeEnum.KillBoss)
        {
            Title.text = "NEW ZOMBIE DEMON";
        }
        else
        {
            Title.text = "BOSS FIGHT";
        }

        // Variant 0 keeps the material's own colour, and variants 1 to 4 tint it green, yellow,
        // magenta or red. For example, EnemyID 8 gives (8-1)%5 = 2, a yellow tint on renderer
        // (8-1)/5 = 1. EnemyID 0 gives -1 in C#, which matches no case. The tint also runs in boss
        // mode.
        switch ((EnemyID - 1) % 5)
        {
            case 1:
                ZombiesRenderer[(EnemyID - 1) / 5].material.color = new Color(0.15f, 1.0f, 0.0f);
                break;
            case 2:
                ZombiesRenderer[(EnemyID - 1) / 5].material.color = new Color(1.0f, 1.0f, 0.0f);
                break;
            case 3:
                ZombiesRenderer[(EnemyID - 1) / 5].material.color = new Color(1.0f, 0.0f, 1.0f);
                break;
            case 4:
                ZombiesRenderer[(EnemyID - 1) / 5].material.color = new Color(1.0f, 0.0f, 0.0f);
                break;
        }

        if (MissionData.GameModeToRun != GameModeEnum.KillBoss)
        {

            // EnemyID 0 shows no model and no description.
            if (EnemyID != 0)
            {
                Zombies[(EnemyID - 1) / 5].SetActive(true);
            }
            // Ids above zombiedesc.Length leave the description text as it was.
            if (EnemyID != 0 && EnemyID <= zombiedesc.Length)
            {
                ZombieDesc.text = zombiedesc[EnemyID - 1];
            }
        }
        else
        {
            // Mission 7 gives 7 % 2 = 1, so Bosses[1] is shown.
            Bosses[MissionData.MissionToRun % 2].SetActive(true);
            ZombieDesc2.text = "BOSS IS VULNERABLE WHEN IT TURNS RED";
        }

        // Gameplay stays paused until the back action or CloseLoader clears this flag.
        GameController.isPause = true;

        Button.SetActive(false);
        Loading.gameObject.SetActive(true);
		Application.backgroundLoadingPriority = ThreadPriority.Low;
        StartCoroutine("Load");
    }

    IEnumerator Load()
    {
		
		Application.backgroundLoadingPriority = ThreadPriority.Low;

        AsyncOperation asyncOp;
        // The tutorial always loads Level_02. Any other run loads the scene that MissionData
        // reports for the mission.
        if (MenuController.IsTutorial)
        {
            asyncOp = Application.LoadLevelAsync("Level_02");
        }
        else
        {
            asyncOp = Application.LoadLevelAsync(MissionData.GetMissionScene());
        }
		
		
		
        while (!asyncOp.isDone)
        {
            
            yield return null;
        }

        // Keeps the screen up for two more seconds after the scene has loaded, before the continue
        // button appears.
        yield return new WaitForSeconds(2);

        Loading.gameObject.SetActive(false);
        Button.SetActive(true);

        // The action clears itself first so a second Escape cannot run it again, then unpauses the
        // game and destroys the loader.
        Global.BackAction = delegate()
        {
            Global.BackAction = null;
            GameController.isPause = false;
            if (gameObject != null)
            {
                Destroy(gameObject);
            }
        };

    }

	IEnumerator TextLoading () {

		Loading.text = "Loading";

		yield return new WaitForSeconds (0.5f);

		Loading.text += ".";

		yield return new WaitForSeconds (0.5f);

		Loading.text += ".";

		yield return new WaitForSeconds (0.5f);

		Loading.text += ".";

		yield return new WaitForSeconds (0.5f);

		// Restarts after each full cycle, so the dots repeat every two seconds until the object is
		// destroyed.
		StartCoroutine("TextLoading");


	}

    /// <summary>
    /// Clicks before Load has shown the Button do nothing, except that in the tutorial they still
    /// clear Global.BackAction.
    /// </summary>
    public void CloseLoader()
    {
        if (MenuController.IsTutorial)
        {
            Global.BackAction = null;
        }
        if (this.Button.activeSelf == true)
        {
            GameController.isPause = false;
            Destroy(this.gameObject);
        }
    }
}
