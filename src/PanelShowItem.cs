/*
 * Plays a pop-up when an item is acquired. The item image, or a group of family figures for
 * relation ids above 7, tweens toward a per-type destination with iTween, and a sound plays after
 * a delay. PlayerData's _isShowingItem stays true from ShowItem until Vanish fires EXIST_TIME
 * later and ResetStatus hides the panel and restores the transforms. Vehicles instead slide
 * linearly from a start marker and play their own sound at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class PanelShowItem : MonoBehaviour {

    public Image ImgItem;

    //related folks
    public GameObject GOFolks;
    public GameObject FolksRelate;
    public GameObject FolksSon;
    public GameObject FolksDoughter;
    public GameObject FolksGrandSon;

    /// <summary>
    /// The tweens run for EXIST_TIME minus DELAY_TIME, 1.5 - 0.2 = 1.3 s by default, so they end
    /// before Vanish hides the panel.
    /// </summary>
    public float EXIST_TIME = 1.5f;         //True exist time
    /// <summary>
    /// The family tween starts 0.1 s before this delay ends.
    /// </summary>
    public float DELAY_TIME = 0.2f;      //True sound time and iTween time

    /// <summary>
    /// Indexed by CareerType's integer value, so it needs an entry for each type that reaches an
    /// animation.
    /// </summary>
    public RectTransform[] Destinations;

    private Coroutine coroutine;

    //Vehicle
    public RectTransform VEHICLE_START;
    public RectTransform VEHICLE_DESTINY;

    public void ShowItem(CareerType type,int id) {

        PlayerData.GetInstance()._isShowingItem = true;

        this.gameObject.SetActive(true);

        // A show replaced mid-tween never ran ResetStatus, so position and scale are restored
        // here.
        ImgItem.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
        ImgItem.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        ImgItem.gameObject.SetActive(true);
        GOFolks.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
        GOFolks.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        GOFolks.SetActive(false);

        string imgPath = string.Empty;

        // A second ShowItem within EXIST_TIME stops the earlier Vanish, so it cannot hide the
        // panel early.
        if (coroutine != null) {
            StopCoroutine(coroutine);
        }
        coroutine = StartCoroutine(Vanish());

        // Vehicles skip this delayed sound because StartCarAnimation plays theirs.
        StartCoroutine(PlayEffect(type == CareerType.VehicleType));

        // This path loads nothing from Resources. For ids other than 8, 9 and 10, the children
        // keep their previous state.
        if (type == CareerType.RelateType && id > 7) {

            GOFolks.SetActive(true);
            FolksRelate.SetActive(true);

            switch (id) {

                case 8:
                    FolksSon.SetActive(true);
                    FolksDoughter.SetActive(false);
                    FolksGrandSon.SetActive(false);
                    break;
                case 9:
                    FolksSon.SetActive(true);
                    FolksDoughter.SetActive(true);
                    FolksGrandSon.SetActive(false);
                    break;
                case 10:
                    FolksSon.SetActive(true);
                    FolksDoughter.SetActive(true);
                    FolksGrandSon.SetActive(true);
                    break;
            }

            StartRelateAnimation(Destinations[(int)type].position);
            return;
        }

        switch (type)
        {
            case CareerType.DietType:
                imgPath = "imgDiet/";
                break;
            case CareerType.HomeType:
                imgPath = "imgHouse/";
                break;
            case CareerType.LessonType:
                imgPath = "imgLesson/";
                break;
            case CareerType.RelateType:
                // Id 3 loads imgRelate/relate3, while other types use the id alone, as in
                // imgDiet/3.
                imgPath = "imgRelate/relate";       //when equal to relate only
                break;
            case CareerType.VehicleType:
                imgPath = "imgVehicle/";
                break;
            case CareerType.WorkType:
                imgPath = "imgWork/";
                break;
        }

        Sprite sp = Resources.Load(imgPath + id, typeof(Sprite)) as Sprite;
        ImgItem.sprite = sp;
        // Sizes the image to the sprite's native pixel size; a missing resource leaves sp null and
        // this line throws.
        ImgItem.GetComponent<RectTransform>().sizeDelta = sp.rect.size;

        if (type == CareerType.VehicleType)
        {
            StartCarAnimation();
        }
        else
        {
            StartAnimation(type);
        }
    }

    public void OnClickClose() {

    }

    /// <summary>
    /// Relation items only move; every other type also shrinks to zero scale over the same time
    /// with the same easing.
    /// </summary>
    private void StartAnimation(CareerType type) {

        Vector3 destiny = Destinations[(int)type].position;

        Hashtable ht = new Hashtable();

        ht.Add("time", EXIST_TIME-DELAY_TIME);
        ht.Add("easeType", iTween.EaseType.easeOutBounce);
        ht.Add("x", destiny.x);
        ht.Add("y", destiny.y);
        ht.Add("z", destiny.z);

        iTween.MoveTo(ImgItem.gameObject, ht);

        if (type == CareerType.RelateType) {
            return;
        }

        Hashtable ht2 = new Hashtable();

        ht2.Add("scale", new Vector3(0f, 0f));
        ht2.Add("time", EXIST_TIME-DELAY_TIME);
        ht2.Add("easeType", iTween.EaseType.easeOutBounce);

        iTween.ScaleTo(ImgItem.gameObject, ht2);
    }

    private void StartRelateAnimation(Vector3 desPos){

        ImgItem.gameObject.SetActive(false);

        Hashtable ht = new Hashtable();

        ht.Add("time", EXIST_TIME - DELAY_TIME);
        ht.Add("delay", DELAY_TIME-0.1f);
        ht.Add("easeType", iTween.EaseType.easeOutBounce);
        ht.Add("x", desPos.x);
        ht.Add("y", desPos.y);
        ht.Add("z", desPos.z);

        iTween.MoveTo(GOFolks, ht);

        Hashtable ht2 = new Hashtable();

        ht2.Add("scale", new Vector3(0f, 0f));
        ht2.Add("time", EXIST_TIME-DELAY_TIME);
        ht2.Add("delay", DELAY_TIME-0.1f);
        ht2.Add("easeType", iTween.EaseType.easeOutBounce);

        iTween.ScaleTo(GOFolks, ht2);

    }

    //Vehicle
    private void StartCarAnimation(){

        // The image starts at the start marker's local position at double scale and moves toward
        // the destination marker's world position.
        Vector3 depart = VEHICLE_START.localPosition;
        Vector3 destiny = VEHICLE_DESTINY.position;

        ImgItem.GetComponent<RectTransform>().localPosition = depart;
        ImgItem.GetComponent<RectTransform>().localScale = new Vector3(2f, 2f);

        Hashtable ht = new Hashtable();

        ht.Add("time", EXIST_TIME - DELAY_TIME);
        ht.Add("easeType", iTween.EaseType.linear);
        ht.Add("x", destiny.x);
        ht.Add("y", destiny.y);
        ht.Add("z", destiny.z);

        iTween.MoveTo(ImgItem.gameObject, ht);

        Tools.GetAudioSystem().PlayVehicleAudio();
    }

    IEnumerator PlayEffect(bool BNotPlay = false) {

        yield return new WaitForSeconds(DELAY_TIME);

        if (!BNotPlay) {
            Tools.GetAudioSystem().PlayShowItemAudio();
        }
    }

    IEnumerator Vanish() {

        yield return new WaitForSeconds(EXIST_TIME);

        PlayerData.GetInstance()._isShowingItem = false;
        ResetStatus();
    }

    /// <summary>
    /// Deactivating the panel also stops its remaining coroutines, such as a pending PlayEffect.
    /// </summary>
    private void ResetStatus() {

        this.gameObject.SetActive(false);
        ImgItem.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
        ImgItem.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        ImgItem.gameObject.SetActive(true);
        GOFolks.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
        GOFolks.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        GOFolks.SetActive(false);
        ImgItem.sprite = default(Sprite);
    }

}
