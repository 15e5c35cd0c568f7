/*
 * Fills one row of the activity selection list and handles its accept button. init shows a regular
 * activity from ActiveCell data; InitWithSpecial shows a shop offer instead. Accepting a special
 * row buys the offer. During the main tutorial, accepting tells the tutorial panel to finish and
 * closes the list. Otherwise it runs the activity through PlayerData and closes the list by
 * sending ShutDown to the selection panel. Refresh reruns init so that affordability is checked
 * again.
 */
using UnityEngine;
using UnityEngine.UI;

public class activeProty: MonoBehaviour
{
    public Text txtName;
    public Text txtPrice;
    public Text txtAmount;
    public Text txtAccept;
    public Button btnAccept;
    public Image imgIcon;
    public Image imgContent;

    private ActiveType _type;
    private int _selectID;
    private ActiveCell _info;

    //购买行为都写在商品里
    private bool _isSpecial;

    public GameObject ImgMoneyBack;
    public GameObject ImgSpecial;
    public Text TxTShop;
    public Text TxTMark;

    private ShopGoodsCell _ShopInfo;

    public void init(ActiveType type, ActiveCell info)
    {
        _type = type;
        _selectID = info.id;
        _info = info;

        txtName.text = info.name;
        txtPrice.text = info.price + "";


        txtAmount.text = "+" + info.plus;

        string path = string.Empty;
        string headPath =string.Empty;
        // The type picks both the folder of the content image, whose file name is the activity id,
        // and the header icon path; an unknown type leaves both paths empty.
        switch (type)
        {
            case ActiveType.EnterAc:
                path = "imgMood/";
                headPath = "mainScene/happiness";
                break;
            case ActiveType.SocialAc:
                path = "imgSocial/";
                headPath = "mainScene/relate";
                break;
            case ActiveType.SportsAc:
                path = "imgSports/";
                headPath = "mainScene/health";
                break;
            default:
                break;
        }
        path = path + info.id;
        imgContent.sprite = Resources.Load(path, typeof(Sprite)) as Sprite;

        // Enables the button only when the player can afford the price and PlayerData reports this
        // activity as available.
        if (info.price > PlayerData.GetInstance()._curMoney || !PlayerData.GetInstance().GetActivesAvaliable(type, info.id))
        {
            btnAccept.interactable = false;
        }
        else
        {
            btnAccept.interactable = true;
        }

        txtAccept.text = "+" + info.plus +"";


        Sprite sp = Tools.LoadSprite(headPath);
        imgIcon.sprite = sp;
        // Sizes the icon to the sprite's native size; if the sprite fails to load, sp is null and
        // this line throws.
        imgIcon.GetComponent<RectTransform>().sizeDelta = sp.rect.size;

        //教学中除了？????? 只能点一个
        if (PlayerData.GetInstance()._isTutorialing && _selectID != 1)
        {
            btnAccept.interactable = false;
        }
    }

    public void InitWithSpecial(ActiveType activeType)
    {
        _isSpecial = true;
        _type = activeType;

        int goodsID = 0;
        // Maps each activity type to a shop goods id; any other type keeps 0.
        switch (activeType)
        {
            case ActiveType.SportsAc:
                goodsID = 1;
                break;
            case ActiveType.EnterAc:
                goodsID = 2;
                break;
            case ActiveType.SocialAc:
                goodsID = 3;
                break;
        }

        _ShopInfo = GameSaveTool.GetInstance().GetShopGoodsInfo(goodsID);

        // Hides the money background, icon and gain text, and shows the shop price and the special
        // marker in their place.
        ImgMoneyBack.SetActive(false);
        imgIcon.gameObject.SetActive(false);
        txtAccept.gameObject.SetActive(false);
        TxTShop.gameObject.SetActive(true);
        ImgSpecial.SetActive(true);

        bool isChinese = GameSaveTool.GetInstance()._isChinese;
        TxTShop.text = isChinese ? _ShopInfo.price + "" : _ShopInfo.usdPrice + ""; 
        TxTMark.text = isChinese ? "￥" : "$";

        txtName.text = _ShopInfo.desc;
        txtName.horizontalOverflow = HorizontalWrapMode.Wrap;

        Sprite sp = Resources.Load(_ShopInfo.path, typeof(Sprite)) as Sprite;
        imgContent.sprite = sp;
        imgContent.GetComponent<RectTransform>().sizeDelta = new Vector2(sp.rect.width,sp.rect.height);

    }

    public void onAcceptClick()
    {
        Tools.GetAudioSystem().PlayAcceptAudio();

        //进行购买
        if (_isSpecial)
        {
            DoSpecialActive();
            return;
        }

        // During the tutorial no activity is performed; the tutorial panel, if it is found at that
        // path, handles the step.
        if (PlayerData.GetInstance()._isTutorialing)
        {
            GameObject tuObj = GameObject.Find("Canvas/TUTORIAL_PANEL");
            if (tuObj)
            {
                tuObj.GetComponent<TutorialProty>().OnFinishPanel();
            }


            shutDown();
            return;
        }


        PlayerData.GetInstance().DoSomeActives(_type, _selectID);
        shutDown();
    }

    private void DoSpecialActive()
    {
        PlayerData.GetInstance().BuyShopItem(_ShopInfo,false);
    }

    public void Refresh()
    {
        if (!_isSpecial)
        {
            init(_type, _info);
        }
    }

    private void shutDown()
    {
        GameObject canvas = GameObject.Find("Canvas");
        Transform trans = canvas.transform.Find("STRING_ACTIVE_SELECT_PANEL");
        if (trans)
        {
            // SendMessage calls the panel's method by its name, so renaming ShutDown there stops
            // the panel from closing, with no compile error.
            trans.gameObject.SendMessage("ShutDown");
        }
    }
}
