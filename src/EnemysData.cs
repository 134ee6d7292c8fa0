/*
 * Looks up enemy stats in the tab-separated asset Data/ENEMIES, which is loaded once into a static
 * line array on first use. Every getter maps an enemy type and colour variant to one row, splits
 * that row on tabs and reads a single column. Text is returned unchanged. Float columns have
 * commas turned into dots before parsing, and integer columns go straight to int.Parse.
 */
using UnityEngine;
using System;
using System.Globalization;

public class EnemysData : MonoBehaviour
{

    static string[] lines;
    static bool Init = false;

    static TextAsset tsv = null;
    public static void Initialize()
    {
        if (!Init)
        {
            tsv = Resources.Load("Data/ENEMIES") as TextAsset;
            lines = tsv.text.Split('\n');
            Init = true;
        }
    }
    /// <summary>
    /// Rereads the asset and replaces the cached lines even if Init is already true.
    /// </summary>
    public static void ForcedInitialize()
    {
        tsv = Resources.Load("Data/ENEMIES") as TextAsset;
        lines = tsv.text.Split('\n');
        Init = true;
    }

    public static string GetEnemyDesc(EnemysNormalType NormalType, EnemyColorEnum ColorType) {
        if(!Init) {
            Initialize();
        }
        string[] d = lines[((int)NormalType * 6) + 1 + (int)ColorType].Split('\t');
        return d[5];
    }

    public static float GetEnemyHP(EnemysNormalType NormalType, EnemyColorEnum ColorType) {
        if(!Init) {
            Initialize();
        }

        string[] d = lines[((int)NormalType * 6) + 1 + (int)ColorType].Split('\t');
        // Commas become dots first, so both "1,5" and "1.5" parse to 1.5f under the invariant
        // culture.
        return float.Parse(d[8].Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture);
    }

    public static float GetEnemySPD(EnemysNormalType NormalType, EnemyColorEnum ColorType) {
        if(!Init) {
            Initialize();
        }
        string[] d = lines[((int)NormalType * 6) + 1 + (int)ColorType].Split('\t');
        return float.Parse(d[9].Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture);
    }

    public static float GetEnemyDMG(EnemysNormalType NormalType, EnemyColorEnum ColorType) {
        if(!Init) {
            Initialize();
        }
        string[] d = lines[((int)NormalType * 6) + 1 + (int)ColorType].Split('\t');
        return float.Parse(d[10].Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture);
    }

    public static int GetEnemySilverForKill(EnemysNormalType NormalType, EnemyColorEnum ColorType) {
        if(!Init) {
            Initialize();
        }
        string[] d = lines[((int)NormalType * 6) + 1 + (int)ColorType].Split('\t');
        // Integer columns get no comma handling and use the current culture, so a cell such as
        // "1.5" throws FormatException.
        return int.Parse(d[13]);
    }

    public static int GetEnemyEXP(EnemysNormalType NormalType, EnemyColorEnum ColorType) {
        if(!Init) {
            Initialize();
        }
        string[] d = lines[((int)NormalType * 6) + 1 + (int)ColorType].Split('\t');
        return int.Parse(d[14]);
    }

    public static int GetEnemyARMOR(EnemysNormalType NormalType, EnemyColorEnum ColorType) {
        if(!Init) {
            Initialize();
        }
        string[] d = lines[((int)NormalType * 6) + 1 + (int)ColorType].Split('\t');
        return int.Parse(d[12]);
    }

    public static float GetEnemyATACKDEALAY(EnemysNormalType NormalType, EnemyColorEnum ColorType) {
        if(!Init) {
            Initialize();
        }
        string[] d = lines[((int)NormalType * 6) + 1 + (int)ColorType].Split('\t');
        return float.Parse(d[11].Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture);
    }
}
