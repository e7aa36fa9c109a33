/*
 * Shows a tutorial once per run for each scene type: on enable it picks the notes by scene name,
 * treating NoneAR apart from all others. It then steps through them every 3 seconds or on a tap
 * and hides itself at the end. Static flags record which set has been shown, so a later enable
 * switches the object straight off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class UINoteHowtoPlay : MonoBehaviour
{

    [SerializeField]
    private Text textNote;

    [SerializeField]
    private Image imageTip;

    [SerializeField]
    private List<Sprite>  listSprite;


    string[] noteChooseEri =
        {
        "Nice to meet you !",
        "You can <color=blue>Zoom</color> with <color=red>Two</color> finger ...",
        "and <color=blue>Rotate</color> with <color=red>One</color> finger"
        };

    string[] noteAr =
        {
        "Hey ! My Friends, please tap \n<color=green>Track AR</color>\n button ",
        "You need take a photo to make the background",
        "The photo should be a flat surface.",
        "You can <color=blue>Zoom</color> Character with <color=red>Two</color> finger ...",
        "<color=blue>Tap</color> screen to <color=red>Move</color> the girl",

        };

    string[] noteNow;
    int indexNote;
    /// <summary>
    /// Static and unsaved, so each tutorial shows again after the app restarts.
    /// </summary>
    static bool isShowAR;

    static bool isShowNoneAR = false;
    public void OnEnable()
    {
        string sceneName = Application.loadedLevelName;
        if (sceneName == "NoneAR")
        {
            if (isShowNoneAR)
            {
                gameObject.SetActive(false);
                return;
            }
            noteNow = noteChooseEri;
        }
        else
        {
            if (isShowAR)
            {
                gameObject.SetActive(false);
                return;
            }
            noteNow = noteAr;
        }
        StartCoroutine("Show");
    }

    /// <summary>
    /// listSprite is indexed like the notes, so when imageTip is set it needs at least as many
    /// sprites as notes; the tip grows from half size over 0.5 s.
    /// </summary>
    void ChanageShow()
    {
        textNote.text =  noteNow[indexNote];
        if (imageTip != null)
        {
            imageTip.transform.localScale = Vector3.one/2;
            iTween.ScaleTo(imageTip.gameObject, Vector3.one, 0.5f); 
            imageTip.sprite = listSprite[indexNote];
        }
    }

    void ShowDone()
    {
        string sceneName = Application.loadedLevelName;
        if (sceneName == "NoneAR")
        {
            isShowNoneAR = true;
        }
        else
        {
            isShowAR = true;
        }
        // The index is reset so that any later run of the tutorial starts at the first note;
        // StopCoroutine matters when a tap ends it early.
        indexNote = 0;
        StopCoroutine("Show");
        gameObject.SetActive(false);
    }
    /// <summary>
    /// A tap advances the same index, so the loop goes on from wherever the tap left it.
    /// </summary>
    IEnumerator Show()
    {
        
        while(indexNote < noteNow.Length)
        {
            ChanageShow();
            yield return new WaitForSeconds(3);
            indexNote++;
        }

        ShowDone();
    }

    /// <summary>
    /// A tap past the last note ends the tutorial at once.
    /// </summary>
    public void TapMessage()
    {
        indexNote++;
        if (indexNote < noteNow.Length)
        {
            ChanageShow();
        }
        else
        {
            ShowDone();
        }
    }
}
