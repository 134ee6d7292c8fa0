using UnityEngine;
using System;
using System.Globalization;

/// <summary>
/// Reads the enemy table from Resources/Data/ENEMIES, one tab-separated row per enemy type and
/// colour.
/// </summary>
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
        string dsc;
        // Each normal type takes a block of 6 rows after one header row, and the colour is added
        // inside that block. For example, type 2 with colour 3 reads row 2*6+1+3 = 16.
        string[] d = lines[((int)NormalType * 6) + 1 + (int)ColorType].Split('\t');
        dsc = d[5];
        return dsc;
    }

    public static float GetEnemyHP(EnemysNormalType NormalType, EnemyColorEnum ColorType) {
        if(!Init) {
            Initialize();
        }

        string dsc;
        string[] d = lines[((int)NormalType * 6) + 1 + (int)ColorType].Split('\t');
        dsc = d[8];
        // A comma is turned into a dot first, so "1,5" and "1.5" both parse as 1.5.
        return float.Parse(dsc.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture);
    }

    public static float GetEnemySPD(EnemysNormalType NormalType, EnemyColorEnum ColorType) {
        if(!Init) {
            Initialize();
        }
        string dsc;
        string[] d = lines[((int)NormalType * 6) + 1 + (int)ColorType].Split('\t');
        dsc = d[9];
        return float.Parse(dsc.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture);
    }

    public static float GetEnemyDMG(EnemysNormalType NormalType, EnemyColorEnum ColorType) {
        if(!Init) {
            Initialize();
        }
        string dsc;
        string[] d = lines[((int)NormalType * 6) + 1 + (int)ColorType].Split('\t');
        dsc = d[10];
        return float.Parse(dsc.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture);
    }

    public static int GetEnemySilverForKill(EnemysNormalType NormalType, EnemyColorEnum ColorType) {
        if(!Init) {
            Initialize();
        }
        string dsc;
        string[] d = lines[((int)NormalType * 6) + 1 + (int)ColorType].Split('\t');
        dsc = d[13];
        // Integer columns are parsed with the current culture and get no comma replacement.
        return int.Parse(dsc);
    }

    public static int GetEnemyEXP(EnemysNormalType NormalType, EnemyColorEnum ColorType) {
        if(!Init) {
            Initialize();
        }
        string dsc;
        string[] d = lines[((int)NormalType * 6) + 1 + (int)ColorType].Split('\t');
        dsc = d[14];
        return int.Parse(dsc);
    }

    public static int GetEnemyARMOR(EnemysNormalType NormalType, EnemyColorEnum ColorType) {
        if(!Init) {
            Initialize();
        }
        string dsc;
        string[] d = lines[((int)NormalType * 6) + 1 + (int)ColorType].Split('\t');
        dsc = d[12];
        return int.Parse(dsc);
    }

    public static float GetEnemyATACKDEALAY(EnemysNormalType NormalType, EnemyColorEnum ColorType) {
        if(!Init) {
            Initialize();
        }
        string dsc;
        string[] d = lines[((int)NormalType * 6) + 1 + (int)ColorType].Split('\t');
        dsc = d[11];
        return float.Parse(dsc.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture);
    }
}
