/*
 * Tracks, for each outfit, whether the player may go on with the character shown: owned, locked,
 * unlocked for this run by a rewarded video, or waiting for a connection, and updates the unlock
 * label to match. The state is rebuilt from SaveGame on every enable, then kept current by
 * CheckBuy, which runs when CloneEri reports a character or Inap reports a purchase. BuyOutfit
 * offers the video for a locked outfit, and Ads calls TryAds once that video finishes.
 * Connectivity is tested by fetching a web page with a blocking HTTP request.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Net;
using System.IO;


[RequireComponent(typeof(Inap))]
public class UIInApAndAds : MonoBehaviour
{

    public enum StateEri
    {
        No,
        OK,
        Offline,
        OK_Ads,
        Wait_Ads
    }

    [SerializeField]
    public Text textUnlock;

    [SerializeField]
    private GameObject AdsVideo;

    [SerializeField]
    private GameObject ButtonAds;

    /// <summary>
    /// Static, so it lasts for the whole run across instances but is never saved; an outfit listed
    /// here is not offered the video button again.
    /// </summary>
    static List<string> TryAdsAlready = null;
    Dictionary<string, StateEri> listUnlock;
    /// <summary>
    /// OK_Ads counts as unlocked; No, Offline and Wait_Ads do not, and a name missing from the
    /// dictionary gives false.
    /// </summary>
    public bool CheckUnlock(string _nameEri)
    {
        return listUnlock.ContainsKey(_nameEri) && (listUnlock[_nameEri] == StateEri.OK || listUnlock[_nameEri] == StateEri.OK_Ads);
    }

    /// <summary>
    /// InitData runs before the handlers are attached, so callbacks always find a filled
    /// dictionary; OnDisable removes the same handlers.
    /// </summary>
    void OnEnable()
    {
        InitData();
        CloneEri.EriCloneOk += CheckBuy;
        Inap.PuchasingOK += PuchasingDone;
    }

    void OnDisable()
    {
        CloneEri.EriCloneOk -= CheckBuy;
        Inap.PuchasingOK -= PuchasingDone;
    }

    //Init data for sava
    void InitData()
    {
        // The dictionary is cleared on reuse because Add throws on a key that is already present.
        if (listUnlock == null)
        {
            listUnlock = new Dictionary<string, StateEri>();
        }
        else
        {
            listUnlock.Clear();
        }

        foreach (string nameEri in SaveGame.NAME_ERI)
        {

            if (SaveGame.GetOutfit(nameEri))
            {
                listUnlock.Add(nameEri, StateEri.OK);
            }
            else
            {
                listUnlock.Add(nameEri, StateEri.No);
            }
        }
    }

    //Check Status eri, buyed, free, process 
    void CheckBuy(string nameEri)
    {

        if (!SaveGame.GetOutfit(nameEri))
        {
            textUnlock.gameObject.SetActive(true);
            listUnlock[nameEri] = StateEri.No;

            textUnlock.text = "Tap To\nUnlock";
        }
        else
        {
            // NAME_ERI[1] is owned from a fresh save but still needs a connection: offline it gets
            // Wait_Ads, which CheckUnlock rejects.
            if (nameEri == SaveGame.NAME_ERI[1])
            {
                if (!CheckInternetConnection())
                {
                    textUnlock.gameObject.SetActive(true);
                    textUnlock.text = "Online To\nUnlock";
                    listUnlock[nameEri] = StateEri.Wait_Ads;
                }
                else
                {
                    textUnlock.gameObject.SetActive(false);
                    listUnlock[nameEri] = StateEri.OK_Ads;
                }
            }
            else
            {
                textUnlock.gameObject.SetActive(false);
                listUnlock[nameEri] = StateEri.OK;
            }


        }
    }

    //When eri have ads , after xem ads try
    public void TryAds()
    {
        // The unlock is kept only in memory for this run; a later CheckBuy on an outfit that is
        // still unbought sets it back to No.
        if (TryAdsAlready == null)
        {
            TryAdsAlready = new List<string>();
        }

        if (!TryAdsAlready.Contains(CloneEri.NAME_ERI_NOW))
        {
            TryAdsAlready.Add(CloneEri.NAME_ERI_NOW);
        }

        listUnlock[CloneEri.NAME_ERI_NOW] = StateEri.OK_Ads;
        textUnlock.gameObject.SetActive(false);
    }

    /// <summary>
    /// Saves the unlock again and reruns CheckBuy so the label and state reflect the purchase at
    /// once.
    /// </summary>
    void PuchasingDone(string nameEri)
    {
        SaveGame.UnlockOutfit(nameEri);

        CheckBuy(nameEri);
    }

    public void BuyEriNow()
    {
        GetComponent<Inap>().BuyProductID(CloneEri.NAME_ERI_NOW);
    }


    public void BuyOutfit()
    {
        if (!SaveGame.GetOutfit(CloneEri.NAME_ERI_NOW))
        {
            //Try ads 
            if (AdsVideo != null)
            {

                AdsVideo.SetActive(true);
                if (ButtonAds != null)
                {
                    Ads adsMob = GetComponent<Ads>();
                    // Hides the video button when there is no Ads component, no video is ready, or
                    // this outfit already used its video this run.
                    if (adsMob == null || !adsMob.videoAdsIsReady() || (TryAdsAlready != null && TryAdsAlready.Contains(CloneEri.NAME_ERI_NOW)))
                    {
                        ButtonAds.SetActive(false);
                    }
                    else
                    {
                        ButtonAds.SetActive(true);
                    }
                }
            }
        }
        else
        {
            //ok , check online
            if (!CheckInternetConnection())
            {
                textUnlock.gameObject.SetActive(true);
                textUnlock.text = "You are\nOffline";
            }
            else
            {
                textUnlock.gameObject.SetActive(false);
            }
        }
    }


    /// <summary>
    /// Returns the first 80 characters of a 2xx response body, or an empty string for other
    /// statuses and for any exception; a shorter body leaves '\0' characters in the unfilled slots,
    /// and they are still appended.
    /// </summary>
    string GetHtmlFromUri(string resource)
    {
        string html = string.Empty;
        HttpWebRequest req = (HttpWebRequest)WebRequest.Create(resource);
        // The game waits for the answer, so a slow network counts as offline after 3 s.
        req.Timeout = 3000;
        req.ReadWriteTimeout = 3000;
        try
        {
            using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
            {
                // For example, 200 and 204 pass, while 299 and 404 fail.
                bool isSuccess = (int)resp.StatusCode < 299 && (int)resp.StatusCode >= 200;
                if (isSuccess)
                {
                    using (StreamReader reader = new StreamReader(resp.GetResponseStream()))
                    {
                        //We are limiting the array to 80 so we don't have
                        //to parse the entire html document
                        char[] cs = new char[80];
                        reader.ReadBlock(cs, 0, cs.Length);
                        foreach (char ch in cs)
                        {
                            html += ch;
                        }
                    }
                }
            }
        }
        catch
        {
            return string.Empty;
        }
        return html;
    }

    /// <summary>
    /// With noads set it returns true without touching the network; otherwise any answer whose
    /// first 80 characters lack the marker text counts as offline.
    /// </summary>
    bool CheckInternetConnection()
    {
        if (SaveGame.noads)
        {
            return true;
        }
        string htmlText = GetHtmlFromUri("http://google.com");
        if (htmlText == string.Empty)
        {
            return false;
        }
        else if (!htmlText.Contains("schema.org/WebPage"))
        {
            return false;
        }
        else
        {
            return true;
        }
    }
}
