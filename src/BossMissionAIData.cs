/*
 * Reads per-mission boss AI chance values from the tab-separated text asset Data/BOSS_AI. The
 * asset is loaded once into a static array of lines, split on '\n', and every getter triggers that
 * load if it has not happened yet. Each getter then takes the line whose index equals the mission
 * number, splits it on tabs and parses one fixed column as a float under the invariant culture.
 * ForcedInitialize reloads the asset whatever the flag says.
 */
using UnityEngine;
using System;
using System.Globalization;

public class BossMissionAIData : MonoBehaviour
{
    /// <summary>
    /// Mission numbers index this array directly with no offset, so mission 3 reads the fourth line
    /// of the asset.
    /// </summary>
    static string[] lines;
    static bool Init = false;

    static TextAsset tsv = null;
    public static void Initialize()
    {
        if (!Init)
        {
            tsv = Resources.Load("Data/BOSS_AI") as TextAsset;
            lines = tsv.text.Split('\n');
            Init = true;
        }
    }
    /// <summary>
    /// Reloads even when Init is already true, replacing the cached lines with a fresh read of the
    /// asset.
    /// </summary>
    public static void ForcedInitialize()
    {
        tsv = Resources.Load("Data/BOSS_AI") as TextAsset;
        lines = tsv.text.Split('\n');
        Init = true;
    }

    public static float GetAIWalkChance(int Mission) {
        if(!Init) {
            Initialize();
        }
        string[] d = lines[Mission].Split('\t');
        // Invariant culture with NumberStyles.Float requires a dot as the decimal separator:
        // "0.35" yields 0.35f, while "0,35" throws FormatException because thousands separators
        // are not allowed.
        return float.Parse(d[2], NumberStyles.AllowLeadingSign | NumberStyles.Float, CultureInfo.InvariantCulture);
    }
    public static float GetAIWalkZChance(int Mission) {
        if(!Init) {
            Initialize();
        }
        string[] d = lines[Mission].Split('\t');
        return float.Parse(d[3], NumberStyles.AllowLeadingSign | NumberStyles.Float, CultureInfo.InvariantCulture);
    }
    public static float GetAIJump1Chance(int Mission) {
        if(!Init) {
            Initialize();
        }
        string[] d = lines[Mission].Split('\t');
        // Columns run opposite to the method names: Jump1 reads column 8, Jump2 column 7 and Jump3
        // column 6.
        return float.Parse(d[8], NumberStyles.AllowLeadingSign | NumberStyles.Float, CultureInfo.InvariantCulture);
    }
    public static float GetAIJump2Chance(int Mission) {
        if(!Init) {
            Initialize();
        }
        string[] d = lines[Mission].Split('\t');
        return float.Parse(d[7], NumberStyles.AllowLeadingSign | NumberStyles.Float, CultureInfo.InvariantCulture);
    }
    public static float GetAIJump3Chance(int Mission) {
        if(!Init) {
            Initialize();
        }
        string[] d = lines[Mission].Split('\t');
        return float.Parse(d[6], NumberStyles.AllowLeadingSign | NumberStyles.Float, CultureInfo.InvariantCulture);
    }
    public static float GetAIThrowChance(int Mission) {
        if(!Init) {
            Initialize();
        }
        string[] d = lines[Mission].Split('\t');
        return float.Parse(d[5], NumberStyles.AllowLeadingSign | NumberStyles.Float, CultureInfo.InvariantCulture);
    }
    public static float GetAINormalMoveChance(int Mission) {
        if(!Init) {
            Initialize();
        }
        string[] d = lines[Mission].Split('\t');
        return float.Parse(d[1], NumberStyles.AllowLeadingSign | NumberStyles.Float, CultureInfo.InvariantCulture);
    }
    public static float GetAISpecialMoveChance(int Mission) {
        if(!Init) {
            Initialize();
        }
        string[] d = lines[Mission].Split('\t');
        return float.Parse(d[4], NumberStyles.AllowLeadingSign | NumberStyles.Float, CultureInfo.InvariantCulture);
    }

}
