/*
 * Reads the same column layout as PurchaseData from Data/SpecialIAPS. It maps store identifiers in
 * column 7 to IDs in column 0 and reads prices from column 6. A missing asset leaves lines null
 * while Init is still set, so loading is tried only once.
 */
using UnityEngine;

public class SpecialPurchaseData : MonoBehaviour
{
    static string[] lines;
    static bool Init = false;

    static TextAsset tsv = null;
        
    public static void Initialize()
    {
	if (!Init)
	{
	    tsv = Resources.Load("Data/SpecialIAPS") as TextAsset;
	    if (tsv != null)
	    {
		lines = tsv.text.Split('\n');
	    }
	    // Set even when the asset is missing, in which case GetCount returns 0 and the IAPID
	    // lookups return -1 or an empty string.
	    Init = true;
	}
    }

    static int GetPurchaseRowByIAPID(string IAPID)
    {
	if (!Init)
	    Initialize();

	if (lines != null)
	{
	    for (int i = 1; i < lines.Length; i++)
	    {
    	string[] columns = lines[i].Split('\t');            

    	if (columns[7].Replace("\r",string.Empty) == IAPID)
    	    {
    		return i;
    	    }
    	}
    }
	return -1;
    }
    public static int GetCount()
    {
	if (!Init)
	    Initialize();
	if (lines == null)
	    return 0;
	return lines.Length;
    }

    public static string GetWeaponIDByIAPID(string IAPID)
    {
        if (!Init)
	        Initialize();

	    int row = GetPurchaseRowByIAPID(IAPID);
	    if (row == -1) return string.Empty;
	    string[] columns = lines[row].Split('\t');
	    return columns[0];
    }
    
    public static double GetRealPriceInUSD(string ID)
    {
	if (!Init)
	    Initialize();
	int row = GetPurchaseRow(ID);
	string[] columns = lines[row].Split('\t');            
	double realprice = 0;
	// A non-numeric price cell yields 0.
	double.TryParse(columns[6],out realprice);
	return realprice;
    }
    
    /// <summary>
    /// Returns 0, not -1, when no column 0 equals ID; GetRealPriceInUSD and GetIAPID(string) use
    /// the result directly.
    /// </summary>
    static int GetPurchaseRow (string ID)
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
        return 0;
    }

    public static string GetIAPID (int ID)
    {
        if (!Init)
            Initialize();

        string [] columns = lines[ID].Split('\t');            
        // Trims newline characters and '\r' from column 7, the last cell of each line.
        return columns[7].TrimEnd (System.Environment.NewLine.ToCharArray()).Replace("\r", string.Empty);
    }

    public static string GetIAPID(string ID)
    {
        if (!Init)
	    Initialize();
	
	int row = GetPurchaseRow(ID);
	string[] columns = lines[row].Split('\t');            
	return columns[7].TrimEnd(System.Environment.NewLine.ToCharArray()).Replace("\r",string.Empty);
    }
}
