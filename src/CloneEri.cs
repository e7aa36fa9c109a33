/*
 * Loads one character prefab by name from Resources, spawns it at the spawn point and drives its
 * Animator. Awake loads the name held in the static NAME_ERI_NOW, or the first name in
 * SaveGame.NAME_ERI if there is none. Next cycles through that list. Each successful load records
 * the name in NAME_ERI_NOW and raises the static EriCloneOk callback. The Play, Reset and Emo
 * methods need a loaded character, since they go through animatorController.
 */
using UnityEngine;

public class CloneEri : MonoBehaviour
{
    [SerializeField]
    private Transform spawObject;

    public static string NAME_ERI_NOW = null;
    private int indexChar = 0;


    [HideInInspector]
    public static OneParamMethod<string> EriCloneOk;

    [HideInInspector]
    public Animator animatorController;

    [HideInInspector]
    public GameObject character;

    private void Awake()
    {

        LoadEri(NAME_ERI_NOW);
        // Next and Next(false) step on from the character shown.
        indexChar = System.Array.IndexOf(SaveGame.NAME_ERI, NAME_ERI_NOW);
    }


    public void ResetChar()
    {
        character.transform.position = Vector3.zero;
        character.transform.rotation = Quaternion.identity;
        PlayRandStanAction();
    }

    private void LoadEri(string nameEri)
    {
        if (string.IsNullOrEmpty(nameEri))
            nameEri = SaveGame.NAME_ERI[0];

        if (character != null)
        {
            // Asking for the character already shown does nothing, so its position and pose are
            // kept.
            if (character.name == nameEri)
                return;
            Destroy(character);
        }

        character = Resources.Load(PathGame.PATH_RESOURCES_ERI + nameEri) as GameObject;

        // If the resource is missing, character stays null and NAME_ERI_NOW keeps its old value.
        if (character != null)
        {
            character = GameObject.Instantiate(character, spawObject.position, spawObject.rotation) as GameObject;
            character.name = nameEri;
            NAME_ERI_NOW = nameEri;
            animatorController = character.GetComponent<Animator>();
            if (EriCloneOk != null)
                EriCloneOk(character.name);
        }
    }

    public void Next(bool isNext = true)
    {
        if (isNext)
            indexChar++;
        else
            indexChar--;
        // The index wraps both ways; for example, with 3 names, stepping forward from 2 gives 0
        // and stepping back from 0 gives 2.
        if (indexChar >= SaveGame.NAME_ERI.Length)
            indexChar = 0;

        if (indexChar < 0)
            indexChar = SaveGame.NAME_ERI.Length - 1;
        LoadEri(SaveGame.NAME_ERI[indexChar]);
    }
    public void PlayRandStanAction()
    {
        int[] indexStan = new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 };
        // The integer Random.Range excludes its upper bound, so stanId runs from 0 to 9.
        int stanId = UnityEngine.Random.Range(0, indexStan.Length);
        PlayAction(indexStan[stanId]);
    }


    public void PlayPose(int id)
    {
        // States are played by name, so the controller needs states named by the number, such as
        // "3".
        animatorController.Play(id.ToString());
    }

    public void PlayDance(int id)
    {
        animatorController.Play(id.ToString());
    }


    public void PlayAction(int index)
    {
        // PlanTrackAr sets this same "animation" parameter to 11 and 12 while the character moves.
        animatorController.SetInteger("animation", index);
    }
    public void ResetEmo(int index)
    {
        animatorController.ResetTrigger("emo" + index);
    }



    public void PlayEmo(int index)
    {
        // The trigger name is "emo" followed by the index, for example emo2.
        animatorController.SetTrigger("emo" + index);
    }
}
