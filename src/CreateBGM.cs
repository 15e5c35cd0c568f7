/*
 * When its scene starts, creates the long-lived audio and manager objects. Background music and
 * the audio system are created only if no object with their name exists; they are renamed to that
 * name and kept across scene loads, so returning to the scene does not duplicate them. The ads and
 * tips prefabs are guarded by the names ADS_MANAGER and TIPS_MANAGER. Every entry in Managers is
 * instantiated on each Start without a check.
 */
using UnityEngine;

/// <summary>
/// 生成常驻游戏BGM
/// </summary>
public class CreateBGM : MonoBehaviour
{
    public GameObject BackGroundMusic;

    public GameObject AudioSystem;

    [SerializeField]
    GameObject AdsManagerProty;

    [SerializeField]
    GameObject LessonTipsExtraProty;
    [SerializeField]
    private GameObject[] Managers;

    // Start is called before the first frame update
    void Start()
    {
        CreateBGMIns();
    }

    private void CreateBGMIns()
    {
        if (!GameObject.Find("BackGroundMusic"))
        {
            GameObject BGM = Instantiate(BackGroundMusic, transform.parent);
            // The rename lets the Find above recognize the object on later loads, since
            // Instantiate appends "(Clone)".
            BGM.name = "BackGroundMusic";
            DontDestroyOnLoad(BGM);
        }

        if (!GameObject.Find("AudioSystem"))
        {
            GameObject tools = Instantiate(AudioSystem, transform.parent);
            tools.name = "AudioSystem";
            DontDestroyOnLoad(tools);
        }

        if (!GameObject.Find("ADS_MANAGER"))
        {
            Instantiate(AdsManagerProty);
        }

        if (!GameObject.Find("TIPS_MANAGER"))
        {
            Instantiate(LessonTipsExtraProty);
        }

        foreach (var manager in Managers)
        {
            Instantiate(manager);
        }
    }
}
