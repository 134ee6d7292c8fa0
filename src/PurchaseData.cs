/*
 * Looks up purchase rows in a tab-separated text asset loaded from Resources at Data/IAPS, and
 * caches its lines in static fields on first use. Every public getter calls Initialize while the
 * Init flag is clear. It then finds a row by column 0 or by column 7, with carriage returns
 * stripped, and reads one column from it. Columns 1 to 4 hold integer amounts, 5 a description, 6
 * a price and 7 the store identifier, and every lookup loop skips row 0.
 */
using UnityEngine;

public class PurchaseData : MonoBehaviour
{
    /// <summary>
    /// Holds one entry per line of the asset split on '\n', so a line can still end in '\r'; each
    /// lookup splits a row on tabs again.
    /// </summary>
    static string[] lines;
    static bool Init = false;

    static TextAsset tsv = null;
        
    /// <summary>
    /// Loads only once, while ForcedInitialize and Initialize(bool) reload the asset whatever the
    /// flag says and replace lines.
    /// </summary>
    public static void Initialize()
    {
	if (!Init)
            {
		tsv = Resources.Load("Data/IAPS") as TextAsset;
		lines = tsv.text.Split('\n');       
		Init = true;
            }
    }

    public static void ForcedInitialize()
    {
	tsv = Resources.Load("Data/IAPS") as TextAsset;
	lines = tsv.text.Split('\n');       
	Init = true;
    }

    public static void Initialize(bool old)
    {
	tsv = Resources.Load("Data/IAPS") as TextAsset;
	lines = tsv.text.Split('\n');       
	Init = true;
    }

    public static bool NormalPurchaseSKU(string SKU)
    {
	if (!Init)
	    Initialize();
	for (int i = 1; i < lines.Length; i++)
	    {
		string[] columns = lines[i].Split('\t');            

		// Strips '\r' from column 7, the last field, before comparing.
		if (columns[7].Replace("\r",string.Empty) == SKU) // IAPID
		    {
			return true;
		    }
	    }
	return false;
    }

    /// <summary>
    /// Matches column 0 exactly, without stripping, and returns the line index or -1;
    /// GetRealPriceInUSD and GetIAPID(string) turn -1 into 0 and an empty string.
    /// </summary>
    static int GetPurchaseRow(string ID)
    {
	if (!Init)
	    Initialize();

	for (int i = 1; i < lines.Length; i++)
	    {
		string[] columns = lines[i].Split('\t');            

		if (columns[0] == ID)
		    {
			return i;
		    }
	    }
	return -1;
    }

    /// <summary>
    /// Unlike GetPurchaseRow, returns 0 rather than -1 when no row's column 7 matches.
    /// </summary>
    static int GetPurchaseRowByIAPID(string IAPID)
    {
	if (!Init)
	    Initialize();

	for (int i = 1; i < lines.Length; i++)
	    {
		string[] columns = lines[i].Split('\t');            

		if (columns[7].Replace("\r",string.Empty) == IAPID)
		    {
			return i;
		    }
	    }
	return 0;
    }

    public static string GetIDByIAPID(string IAPID)
    {
	if (!Init)
	    Initialize();

	int row = GetPurchaseRowByIAPID(IAPID);
	string[] columns = lines[row].Split('\t');            
	return columns[0].Replace("\r",string.Empty);
    }



    /// <summary>
    /// Counts every line, including row 0 and any empty piece after a final newline.
    /// </summary>
    public static int GetCount()
    {
	if (!Init)
	    Initialize();
	return lines.Length;
    }

    public static int GetFakeGold(string ID)
    {
	if (!Init)
	    Initialize();
	int row = GetPurchaseRow(ID);
	string[] columns = lines[row].Split('\t');       

	// An empty amount cell reads as 0, and any other text goes through int.Parse.
	if (columns[1] == string.Empty)
	    return 0;
	    
	return int.Parse(columns[1]);
    }

    public static int GetRealGold(string ID)
    {
	if (!Init)
	    Initialize();
	int row = GetPurchaseRow(ID);
	string[] columns = lines[row].Split('\t');            
	if (columns[2] == string.Empty)
	    return 0;
	    
	return int.Parse(columns[2]);
    }

    public static int GetFakeSilver(string ID)
    {
	if (!Init)
	    Initialize();
	int row = GetPurchaseRow(ID);
	string[] columns = lines[row].Split('\t');            
	if (columns[3] == string.Empty)
	    return 0;
	    
	return int.Parse(columns[3]);
    }

    public static int GetRealSilver(string ID)
    {
	if (!Init)
	    Initialize();
	int row = GetPurchaseRow(ID);
	string[] columns = lines[row].Split('\t');            
	if (columns[4] == string.Empty)
	    return 0;
	    
	return int.Parse(columns[4]);
    }

    public static string GetDesc(string ID)
    {
	if (!Init)
	    Initialize();
	int row = GetPurchaseRow(ID);
	string[] columns = lines[row].Split('\t');            
	return columns[5];
    }

    public static double GetRealPriceInUSD(string ID)
    {
	if (!Init)
	    Initialize();
	int row = GetPurchaseRow(ID);
	if (row == -1)
	    return 0;
	string[] columns = lines[row].Split('\t');            
	double realprice = 0;
	// TryParse leaves realprice at 0 when column 6 does not parse.
	double.TryParse(columns[6],out realprice);
	return realprice;
    }

    public static string GetIAPID(string ID)
    {
	if (!Init)
	    Initialize();
	int row = GetPurchaseRow(ID);
	if (row == -1)
	    return string.Empty;
	string[] columns = lines[row].Split('\t');            
	return columns[7].TrimEnd(System.Environment.NewLine.ToCharArray()).Replace("\r",string.Empty);
    }

    /// <summary>
    /// Takes a raw line index rather than a column 0 value, so index 0 reads row 0.
    /// </summary>
    public static string GetIAPID(int ID)
    {
	if (!Init)
	    Initialize();
	
	string[] columns = lines[ID].Split('\t');            
	return columns[7].TrimEnd(System.Environment.NewLine.ToCharArray()).Replace("\r",string.Empty);
    }
}
