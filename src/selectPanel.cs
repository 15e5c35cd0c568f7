/*
 * Drives the main selection grid for work, vehicle, diet, home, relation and lesson. init first
 * sets the font size and name length for the language. It then shows each current choice's
 * shortened name and icon. When an id is 0, a language-table label is shown instead, and vehicle,
 * relation and lesson also restore a default button sprite. Each button plays the menu sound and
 * opens a career selection panel of that type. AdJustForIPX fits the grid into the screen height
 * left between the person and event panels.
 */
using UnityEngine;
using UnityEngine.UI;

public class selectPanel : MonoBehaviour
{
    public Text _txtWork;
    public Text _txtVehicle;
    public Text _txtDiet;
    public Text _txtHome;
    public Text _txtRelate;
    public Text _txtLesson;

    public GameObject _careerScroll;

    public RectTransform[] Selections;
    public RectTransform[] AdjustButtons;

    public Image ImgWork;
    public Image ImgHome;
    public Image ImgDiet;
    public Image ImgRela;
    public Image ImgLess;
    public Image ImgCarr;

    /// <summary>
    /// Each flag records that its icon has already been enlarged, so repeated updates do not scale
    /// it again. The vehicle, relation and lesson flags are cleared when their default sprite
    /// restores the native size.
    /// </summary>
    private bool _isWorkAdjust;
    private bool _isVehicleAdjust;
    private bool _isDietAdjust;
    private bool _isHomeAdjust;
    private bool _isRelateAdjust;
    private bool _isLessonAdjust;

    [SerializeField]
    private RectTransform PanelPerson;
    [SerializeField]
    private RectTransform PanelEvent;

    /// <summary>
    /// UpdateLang resets the sizes and the name limit for each language, so 12 only holds until it
    /// runs.
    /// </summary>
    private int EngSize = 30;
    private int CnSize = 32;
    private int wordLength = 12;

    void Start()
    {
        // Config is read before init because every updater looks up names in it.
        GameSaveTool.GetInstance().ReadConfig();
        init();
    }

    public void init(){
        UpdateLang();
        UpdateWork ();
        UpdateVehicle();
        UpdateDiet();
        UpdateHome ();
        UpdateRelate ();
        UpdateLesson ();
    }

    void UpdateLang()
    {
        bool isCn = GameSaveTool.GetInstance()._isChinese;
        _txtWork.fontSize = isCn ? CnSize : EngSize;
        _txtVehicle.fontSize = isCn ? CnSize : EngSize;
        _txtDiet.fontSize = isCn ? CnSize : EngSize;
        _txtHome.fontSize = isCn ? CnSize : EngSize;
        _txtLesson.fontSize = isCn ? CnSize : EngSize;
        _txtRelate.fontSize = isCn ? CnSize : EngSize;
        // This is the limit passed to GetOmitedString: 5 for Chinese and 10 for English.
        wordLength = isCn ? 5 : 10;
    }

    public void UpdateWork(){
        int workID = PlayerData.GetInstance()._curWorkID;
        string name = (workID == 0) ? Tools.GetLang(1) : GameSaveTool.GetInstance().GetWorkInfo(workID).name;
        _txtWork.text = Tools.GetOmitedString(name,wordLength);
        // With no job, only the label changes and the icon keeps its current sprite and size.
        if (workID==0) {
            return;
        }
        ImgWork.sprite = Tools.LoadSprite("imgWork/" + workID);
        // Scaling multiplies the current rect, so a second pass would compound. For example, a
        // 100x100 icon becomes 160x160 once and would reach 256x256 twice.
        if (!_isWorkAdjust) {
            _isWorkAdjust = true;
            RectTransform transform = ImgWork.GetComponent<RectTransform>();
            float width = transform.rect.width * 1.6f;
            float height = transform.rect.height * 1.6f;
            transform.sizeDelta = new Vector2(width,height);
        }
    }

    public void UpdateVehicle(){
        int id = PlayerData.GetInstance()._curVehicleID;
        string name = id == 0 ? Tools.GetLang(6) : GameSaveTool.GetInstance().GetVehicleInfo(id).name;
        _txtVehicle.text = Tools.GetOmitedString(name, wordLength);
        // With no vehicle, the default button sprite is restored at native size. The flag is
        // cleared so the next vehicle is scaled by 2.5 again.
        if (id == 0) {
            Sprite sp = Tools.LoadSprite("mainScene/btnVehicle");
            ImgCarr.sprite = sp;
            ImgCarr.GetComponent<RectTransform>().sizeDelta = new Vector2(sp.rect.width,sp.rect.height);
            _isVehicleAdjust=false;
        } else {
            ImgCarr.sprite = Tools.LoadSprite("imgVehicle/" + id);
            if (!_isVehicleAdjust) {
                _isVehicleAdjust = true;
                RectTransform transform = ImgCarr.GetComponent<RectTransform>();
                float width = transform.rect.width * 2.5f;
                float height = transform.rect.height * 2.5f;
                transform.sizeDelta = new Vector2(width, height);
            }
        }
    }

    public void UpdateDiet(){
        int dietID = PlayerData.GetInstance()._curDietID;
        string name = (dietID == 0) ? Tools.GetLang(2) : GameSaveTool.GetInstance().GetDietInfo(dietID).name;
        _txtDiet.text = Tools.GetOmitedString(name,wordLength);
        // With no diet, the icon keeps its last sprite and enlarged size, and the flag stays set.
        if (dietID==0) {
            return;
        }
        ImgDiet.sprite = Tools.LoadSprite("imgDiet/" + dietID);
        if (!_isDietAdjust) {
            _isDietAdjust = true;
            RectTransform transform = ImgDiet.GetComponent<RectTransform>();
            float width = transform.rect.width * 1.3f;
            float height = transform.rect.height * 1.3f;
            transform.sizeDelta = new Vector2(width, height);
        }
    }

    public void UpdateHome(){
        int homeID = PlayerData.GetInstance()._curHomeID;
        string name = (homeID == 0) ? Tools.GetLang(4) : GameSaveTool.GetInstance().GetHomeInfo(homeID).name;
        _txtHome.text = Tools.GetOmitedString(name,wordLength);
        if (homeID==0) {
            return;
        }
        ImgHome.sprite = Tools.LoadSprite("imgHouse/" + homeID);
        if (!_isHomeAdjust) {
            _isHomeAdjust = true;
            RectTransform transform = ImgHome.GetComponent<RectTransform>();
            float width = transform.rect.width * 1.5f;
            float height = transform.rect.height * 1.5f;
            transform.sizeDelta = new Vector2(width, height);
        }
    }

    public void UpdateRelate(){
        int relateID = PlayerData.GetInstance()._curRelateID;
        string name = (relateID == 0) ? Tools.GetLang(5) : GameSaveTool.GetInstance().GetRelateInfo(relateID).name;
        _txtRelate.text = Tools.GetOmitedString(name,wordLength);
        if (relateID==0) {
            Sprite sp = Tools.LoadSprite("mainScene/btnRelate");
            ImgRela.sprite = sp;
            ImgRela.GetComponent<RectTransform>().sizeDelta = new Vector2(sp.rect.width,sp.rect.height);
            _isRelateAdjust = false;
            return;
        } else if (relateID > 8) {
            relateID = 8;
        }
        ImgRela.sprite = Tools.LoadSprite("imgRelate/icon/" + relateID);
        if (!_isRelateAdjust) {
            _isRelateAdjust = true;
            RectTransform transform = ImgRela.GetComponent<RectTransform>();
            float width = transform.rect.width * 1.3f;
            float height = transform.rect.height * 1.3f;
            transform.sizeDelta = new Vector2(width, height);
        }
    }

    public void UpdateLesson(){
        int lessonID = PlayerData.GetInstance()._curLessonID;
        string name = (lessonID == 0) ? Tools.GetLang(3) : GameSaveTool.GetInstance().GetLessonInfo(lessonID).name;
        _txtLesson.text = Tools.GetOmitedString(name,wordLength);
        // With no lesson, the default button sprite is restored at native size and the 2x scale
        // can apply again later.
        if (lessonID == 0) {
            Sprite sp = Tools.LoadSprite("mainScene/btnLesson");
            ImgLess.sprite = sp;
            ImgLess.GetComponent<RectTransform>().sizeDelta = new Vector2(sp.rect.width, sp.rect.height);
            _isLessonAdjust = false;
            return;
        }
        ImgLess.sprite = Tools.LoadSprite("imgLesson/" + lessonID);
        if (!_isLessonAdjust) {
            _isLessonAdjust = true;
            RectTransform transform = ImgLess.GetComponent<RectTransform>();
            float width = transform.rect.width * 2f;
            float height = transform.rect.height * 2f;
            transform.sizeDelta = new Vector2(width, height);
        }
    }

    #region click event
    public void onClickWork(){
        Tools.GetAudioSystem().PlayMenuAudio();
        ShowSelectPanel(CareerType.WorkType);
    }

    public void onClickVehicle(){
        Tools.GetAudioSystem().PlayMenuAudio();
        ShowSelectPanel(CareerType.VehicleType);
    }

    public void onClickDiet(){
        Tools.GetAudioSystem().PlayMenuAudio();
        ShowSelectPanel(CareerType.DietType);
    }

    public void onClickHome(){
        Tools.GetAudioSystem().PlayMenuAudio();
        ShowSelectPanel(CareerType.HomeType);
    }

    public void onClickRelate(){
        Tools.GetAudioSystem().PlayMenuAudio();
        ShowSelectPanel(CareerType.RelateType);
    }

    public void onClickLesson(){
        Tools.GetAudioSystem().PlayMenuAudio();
        ShowSelectPanel(CareerType.LessonType);
    }
    #endregion

    public void ShowSelectPanel(CareerType type){
        // The new panel goes under this panel's parent and is told which type to list. It is then
        // given a fixed name.
        GameObject obj = Instantiate(_careerScroll, transform.parent);
        var comp = obj.GetComponent<careerSelectPanel>();
        if (comp) {
            comp.InitSelect(type);
        }
        obj.name = "STRING_CAREER_SELECT_PANEL";
    }

	public void AdJustForIPX(){
		// Each height adds the panel's own height to its distance from its anchor, which is the
		// space it takes at the screen edge.
		float personHeight = PanelPerson.rect.height + Mathf.Abs(PanelPerson.anchoredPosition.y);

		float eventHeight = PanelEvent.rect.height + Mathf.Abs(PanelEvent.anchoredPosition.y);
		float screenHeight = Screen.height;
		// The screen height is scaled to a 1080-wide reference. For example, 1280x720 gives
		// 1280*1080/720 = 1920. A notch takes a further 80 off.
		screenHeight = screenHeight * 1080f / Screen.width;
		if (Singleton<CheckNotch>.Instance && Singleton<CheckNotch>.Instance.IsNotch) {
			screenHeight -= 80;
		}
		// Whatever height remains goes to this grid, which is placed at eventHeight from its
		// anchor.
		float leftHeight = screenHeight - (personHeight + eventHeight);

		RectTransform rect = GetComponent<RectTransform>();

		rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, eventHeight);
		rect.sizeDelta = new Vector2(rect.rect.width, leftHeight);

		GridLayoutGroup group = GetComponent<GridLayoutGroup>();
		// The spare height after three rows of cells is split into four equal parts. For example,
		// 1000 left with 200-high cells gives (1000 - 600) / 4 = 100.
		float y = (leftHeight - 3 * group.cellSize.y) / 4;
		group.spacing = new Vector2(group.spacing.x, y);
	}
}
