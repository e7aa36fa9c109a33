/*
 * Runs the main character screen. Its buttons cycle through action, pose, dance and emotion
 * indices on the CloneEri swaper, and Back and StartNewScene load the neighbouring build index
 * after destroying the banner. The two button groups slide in on any input and slide out again
 * after 5 seconds. Every EriCloneOk event also advances the action, so a newly shown character
 * starts moving.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIMainSceneManager : MonoBehaviour
{
    /// <summary>
    /// Dance ids continue after the pose ids 0 to 16, so the three arrays give separate numbers for
    /// the swaper.
    /// </summary>
    int[] listAction = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 };

    int[] listPose = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13 ,14,15,16};

    int[] listDance = { 17, 18, 19, 20, 21, 22, 23, 24 };


    [SerializeField]
    private CloneEri swaper;

    [SerializeField]
    private Transform[] listButtonHide;

    [SerializeField]
    private Transform[] listRight;

    /// <summary>
    /// Emotions go to the swaper as 1 to 8, while indexEmo stays between 0 and 7.
    /// </summary>
    int MAX_EMO = 8;
    int indexAction;
    int indexEmo;
    int indexDance;
    int indexPose;
    /// <summary>
    /// Positions saved in Start; every move is worked out from them, so repeated slides do not
    /// drift.
    /// </summary>
    Vector3[] listOriPos;
    Vector3[] listOriPosRight;

    bool isOut;


    void OnEnable()
    {
        CloneEri.EriCloneOk += CloneEriDone;
    }

    void OnDisable()
    {
        CloneEri.EriCloneOk -= CloneEriDone;
    }


    /// <summary>
    /// Positions must be captured before SetFLag, since Move reads listOriPos and listOriPosRight.
    /// </summary>
    void Start()
    {
        if (listButtonHide != null && listButtonHide.Length > 0)
        {
            listOriPos = new Vector3[listButtonHide.Length];
            for (int i = 0; i < listButtonHide.Length; i++)
            {
                listOriPos[i] = listButtonHide[i].position;
            }
        }

        if (listRight != null && listRight.Length > 0)
        {
            listOriPosRight = new Vector3[listRight.Length];
            for (int i = 0; i < listRight.Length; i++)
            {
                listOriPosRight[i] = listRight[i].position;
            }
        }

        SetFLag();
    }

    void CloneEriDone(string nameEri)
    {
        Action();
    }

    /// <summary>
    /// With true, the left group slides 500 units left and the right group 500 units down from the
    /// saved spots; with false, they jump to those offsets and slide back. Button i takes 0.5*(i+1)
    /// s, so the third one takes 1.5 s, giving a staggered motion. Setting the start position first
    /// makes each tween begin from a known place.
    /// </summary>
    void Move(bool planIsOut = false)
    {
        if (listButtonHide != null && listButtonHide.Length > 0)
        {
            for (int i = 0; i < listButtonHide.Length; i++)
            {

                if (planIsOut)
                {
                    listButtonHide[i].position = listOriPos[i];
                    iTween.MoveTo(listButtonHide[i].gameObject, iTween.Hash("position", listOriPos[i] + Vector3.left * 500, "time", 0.5f * (i + 1)));
                }
                else
                {
                    listButtonHide[i].position = listOriPos[i] + Vector3.left * 500;
                    iTween.MoveTo(listButtonHide[i].gameObject, iTween.Hash("position", listOriPos[i], "time", 0.5f * (i + 1)));
                }
            }
        }
        if (listRight != null && listRight.Length > 0)
        {
            for (int i = 0; i < listRight.Length; i++)
            {

                if (planIsOut)
                {
                    listRight[i].position = listOriPosRight[i];
                    iTween.MoveTo(listRight[i].gameObject, iTween.Hash("position", listOriPosRight[i] - Vector3.up * 500, "time", 0.5f * (i + 1)));
                }
                else
                {
                    listRight[i].position = listOriPosRight[i] - Vector3.up * 500;
                    iTween.MoveTo(listRight[i].gameObject, iTween.Hash("position", listOriPosRight[i], "time", 0.5f * (i + 1)));
                }
            }
        }

    }

    void SetFLag()
    {
        Move(true);
        isOut = false;
    }

    /// <summary>
    /// Input only counts while the buttons are hidden; showing them cancels any pending SetFLag and
    /// schedules a new one in 5 seconds.
    /// </summary>
    void Update()
    {
        if (Input.anyKey && !isOut)
        {
            CancelInvoke("SetFLag");
            Move(false);
            isOut = true;
            Invoke("SetFLag", 5);
        }
    }

    /// <summary>
    /// The index grows before use, so the first call plays listAction[1]; after 9 it wraps to 0.
    /// </summary>
    public void Action()
    {
        indexAction++;

        indexAction %= listAction.Length;


        swaper.PlayAction(listAction[indexAction]);
    }

    public void Pose()
    {
        indexPose++;
        indexPose %= listPose.Length;
        swaper.PlayPose(listPose[indexPose]);
    }

    public void Dance()
    {
        indexDance++;
        indexDance %= listDance.Length;
        swaper.PlayDance(listDance[indexDance]);
    }

    /// <summary>
    /// Clears the current emotion before moving on; with indexEmo at 7 it calls ResetEmo(8), wraps
    /// to 0 and plays emotion 1.
    /// </summary>
    public void Feel()
    {
        swaper.ResetEmo(indexEmo + 1);
        indexEmo++;

        indexEmo %= MAX_EMO;

       swaper.PlayEmo(indexEmo + 1);
    }

    public void Quit()
    {
        Application.Quit();
    }
    /// <summary>
    /// The banner is destroyed before the previous build index is loaded.
    /// </summary>
    public void Back()
    {

        Ads bViewBase = GetComponent<Ads>();
        if (bViewBase != null)
        {
            bViewBase.DestroyBaner();
        }
        SceneManager.LoadScene(Application.loadedLevel - 1);
    }

    /// <summary>
    /// Moves on only when CheckUnlock accepts the current character; otherwise it writes a prompt
    /// in the unlock label, and without a UIInApAndAds component it does nothing.
    /// </summary>
    public void StartNewScene()
    {
        UIInApAndAds check = GetComponent<UIInApAndAds>();
        if (check != null)
        {
            if (check.CheckUnlock(CloneEri.NAME_ERI_NOW))
            {
                Ads bViewBase = GetComponent<Ads>();
                if (bViewBase != null)
                {
                    bViewBase.DestroyBaner();
                }

                SceneManager.LoadScene(Application.loadedLevel + 1);
            }
            else
            {
                check.textUnlock.text = "Please\nUnlock\nGirl!";
            }
        }
    }
}
