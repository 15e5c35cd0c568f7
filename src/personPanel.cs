/*
 * Fills the player status panel with name, age, remaining years out of 100, date, avatar faces,
 * home image and family members. Start runs each updater once, and the public updaters can be
 * called again when PlayerData changes. Avatar, home and family changes run as coroutines. Each
 * one waits while PlayerData._isShowingItem is true, so the panel does not switch during an item
 * animation. The history button opens a career review panel next to this one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class personPanel : MonoBehaviour
{
    public Image _imgHome;
    public Image _imgSon;
    public Image _imgDoughter;
    public Image _imgGrandson;

    public Text _txtName;
    public Text _txtAge;
    public Text _txtLife;
    public Text _txtDate;

    public PlayerFaces PlayerFace;
    public PlayerFaces SingleFace;
    public PlayerFaces MuiltFace;

    public GameObject History;
    public Text txtHistory;

    void Start()
    {
        updateImg ();
        updateName ();
        updateAge ();
        UpdateDate ();
        UpdateHouse ();
        UpdateLang();
    }

    void UpdateLang()
    {
        bool isCn = GameSaveTool.GetInstance()._isChinese;
        txtHistory.text = isCn ? "职业历程" : "Career review";
        // English uses a smaller font, 20 against 30.
        txtHistory.fontSize = isCn ? 30 : 20;
    }

    public void updateImg(){
        UpdatePlayer ();
        UpdateRelate ();
    }

    public void updateName(){
        _txtName.text = PlayerData.GetInstance ()._name;
    }

    public void updateAge(){
        // Language entry 7 is the format for the age. Remaining life is refreshed here because it
        // depends on age.
        _txtAge.text = string.Format(Tools.GetLang(7),PlayerData.GetInstance ()._curAge);
        UpdateLife ();
    }

    public void UpdateDate()
    {
        _txtDate.text = Tools.formatDate(PlayerData.GetInstance()._curTime);
        // Each of the three face views is redrawn whenever the date changes.
        PlayerFace.UpdatePlayerFaces();
        SingleFace.UpdatePlayerFaces();
        MuiltFace.UpdatePlayerFaces();
    }

    public void UpdateLife(){
        // Remaining years count up to 100. For example, age 37 gives 63, and any age above 100
        // gives a negative number.
        int life = 100 - PlayerData.GetInstance()._curAge;
        string space = string.Empty;
        // In English, "s" is passed as the second format argument unless exactly one year remains.
        if (!GameSaveTool.GetInstance()._isChinese&&life!=1) {
            space = "s";
        }
        _txtLife.text = string.Format(Tools.GetLang(8),life, space);
    }

    public void UpdatePlayer(){
        // With no job (id 0), the avatar is left unchanged.
        if (PlayerData.GetInstance()._curWorkID==0) {
            return;
        }
        StartCoroutine (ShowPlayerChange());//still using _isShowingItem to not change while showing animation
    }

    IEnumerator ShowPlayerChange()
    {
        // Yielding 0 waits one frame, so this checks once per frame until the animation flag
        // clears.
        while(PlayerData.GetInstance()._isShowingItem==true)
        {
            //wait until bool=false . wit next frame
            yield return 0;
        }

        PlayerFace.UpdatePlayer();
    }

	public void UpdateHouse(){
		int homeid = PlayerData.GetInstance ()._curHomeID;
		// Home id 0 means no home, and the current image is kept.
		if (homeid == 0) {
			return;
		}
		StartCoroutine (ShowHouseChange(homeid));//still using _isShowingItem to not change while showing animation
	}

	IEnumerator ShowHouseChange(int houseID){
		while (PlayerData.GetInstance()._isShowingItem) {
			yield return 0;
		}

		// Home sprites are loaded from Resources by id. For example, id 3 loads imgHome/imgHome3.
		var homePath = "imgHome/imgHome" + houseID;
		_imgHome.sprite = Resources.Load(homePath, typeof(Sprite)) as Sprite;
	}
    
    public void UpdateRelate(){
        // Hides every family visual at once, so none shows the old state while the coroutine
        // waits.
        SingleFace.gameObject.SetActive(false);
        MuiltFace.gameObject.SetActive(false);
        _imgSon.gameObject.SetActive(false);
        _imgDoughter.gameObject.SetActive(false);
        _imgGrandson.gameObject.SetActive(false);
        StartCoroutine (ShowRelateChange());//still using _isShowingItem to not change while showing animation
    }

    IEnumerator ShowRelateChange(){
        while (PlayerData.GetInstance()._isShowingItem) {
            yield return 0;
        }
        if (PlayerData.GetInstance()._curRelateID==0) {
            SingleFace.gameObject.SetActive(false);
            MuiltFace.gameObject.SetActive(false);
            _imgSon.gameObject.SetActive(false);
            _imgDoughter.gameObject.SetActive(false);
            _imgGrandson.gameObject.SetActive(false);
        }else{
            RelateCell info = GameSaveTool.GetInstance().GetRelateInfo(PlayerData.GetInstance()._curRelateID);
            // Ids up to 7 use the single face. Ids 8, 9 and 10 use the group face and add the son,
            // then the daughter, then the grandson in turn. Any other id above 7 shows the group
            // face with the child images left hidden.
            if (info.id <= 7) {
                SingleFace.gameObject.SetActive(true);
                SingleFace.UpdatePlayer();
                MuiltFace.gameObject.SetActive(false);
                _imgSon.gameObject.SetActive(false);
                _imgDoughter.gameObject.SetActive(false);
                _imgGrandson.gameObject.SetActive(false);
            } else {
                SingleFace.gameObject.SetActive(false);
                MuiltFace.gameObject.SetActive(true);
                if (info.id==10) {
                    _imgSon.gameObject.SetActive(true);
                    _imgDoughter.gameObject.SetActive(true);
                    _imgGrandson.gameObject.SetActive(true);
                }else if(info.id==9){
                    _imgSon.gameObject.SetActive(true);
                    _imgDoughter.gameObject.SetActive(true);
                    _imgGrandson.gameObject.SetActive(false);
                }else if(info.id==8){
                    _imgSon.gameObject.SetActive(true);
                    _imgDoughter.gameObject.SetActive(false);
                    _imgGrandson.gameObject.SetActive(false);
                }
            }
        }
    }

    public void OnClickHistory()
    {
        Tools.GetAudioSystem().PlayMenuAudio();
        // The review panel is created under the same parent as this panel.
        Instantiate(History,transform.parent);
    }

    public void AdJustForIPX(){
        RectTransform trans = GetComponent<RectTransform>();
        // Each call lowers the panel by another 14 local units.
        trans.localPosition -= new Vector3(0,14,0);
    }
}
