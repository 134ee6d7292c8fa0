/*
 * Keeps special-offer state in PlayerPrefs: an end time under offerEndDate, the current event
 * name, and a per-offer flag keyed 'specialoffer' plus the offer name.
 */
using UnityEngine;
using System;

public class SpecialOfferController : MonoBehaviour
{
    public static bool showInSesion = false; // is showed current special offer, only once.

    public static void Init ()
    {
    // The only effect is that TimeToEndOffer clears an expired or missing end date.
    if (TimeToEndOffer() == TimeSpan.Zero)
        {
        }
    }

    public static TimeSpan TimeToEndOffer()
    {
        DateTime endOffer = DateTime.Now;
        string dt = PlayerPrefs.GetString("offerEndDate", string.Empty);
        if (dt != string.Empty)
        {
            // A failed parse leaves DateTime.MinValue, so an unreadable date counts as expired.
            DateTime.TryParse(dt, out endOffer);
        }

        TimeSpan timeToCurrentDate = endOffer.Subtract(DateTime.Now);
        if (timeToCurrentDate.TotalSeconds > 0)
            return timeToCurrentDate;

        PlayerPrefs.SetString("offerEndDate", string.Empty);
        return TimeSpan.Zero;
    }

    public static void SetCurrentSpecialOfferEvent(string specialOffer) 
    {
        PlayerPrefs.SetString("currentSpecialOfferEvent", specialOffer);
        PlayerPrefs.Save();
    }

    public static void RemoveSpecialOffer()
    {
        // A zero span stores the current time, so the next TimeToEndOffer call returns zero and
        // clears the key.
        SetTimeToEndOffer(TimeSpan.Zero);
        SetSpecialOffer(String.Empty);
        SetCurrentSpecialOfferEvent(String.Empty);
        SpecialOfferButton.UpdateSpecialOffer();
    }

    public static string GetCurrentSpecialOfferEvent()
    {
        return PlayerPrefs.GetString("currentSpecialOfferEvent", String.Empty); 
    }

    public static void SetTimeToEndOffer(TimeSpan timeToEnd)
    {
        DateTime endOffer = DateTime.Now;
        endOffer = endOffer.Add(timeToEnd);

        PlayerPrefs.SetString("offerEndDate", endOffer.ToString());
        PlayerPrefs.Save();
    }
    
    public static bool SpecialOfferShowed(string specialofer)
    {
        // Returns true while the flag is still 0, that is, until SetSpecialOffer has stored 1 for
        // this name.
        return (UnityEngine.PlayerPrefs.GetInt("specialoffer" + specialofer, 0) == 0);
    }

    public static void SetSpecialOffer (string specialofer)
    {
        UnityEngine.PlayerPrefs.SetInt("specialoffer" + specialofer, 1);
        UnityEngine.PlayerPrefs.Save();
    }
    
    public static void SendSpecialOfferEvent ()
    {
    }

	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}
}
