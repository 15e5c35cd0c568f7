/*
 * Modal notice configured by Init from a NoticeParamer, whose main and sub action types are kept
 * for the button handlers. Start names the object, fires the animator's Start trigger, and
 * schedules an interstitial ad half a second later. Confirm runs an optional sub action on the HUD
 * and then closes, telling PlayerData the notice is finished only when there is no sub action. The
 * shop button maps the main type to a shop goods ID, opens the shop, returns to the title, or just
 * closes. ShutDown closes from outside and reports whether it was a money notice.
 */
using UnityEngine;
using UnityEngine.UI;

public class noticePanel : Singleton<noticePanel>
{
    public Text txtContent;
    public Text txtTitle;
    public Image imgTitle;
    public Button btnConfirm;
    public Button btnShop;
    public Button btnVideo;
    public Text txtOk;
    public Text txtBuy;
    public Animator ImageAC;
    
    [SerializeField]
    private GameObject BtnSeason;

    private NoticeExeType noticeExeType;
    private NoticeSubExeType noticeSubExeType;

    // Use this for initialization
    void Start()
    {
        gameObject.name = "NOTICE_PANEL";
        ImageAC.SetTrigger("Start");
        // Invoke looks the method up by its string name, so renaming ShowAds stops the ad without
        // any compile error.
        Invoke("ShowAds", 0.5f);

    }
    void ShowAds()
    {
        AdsManager.Instance.ShowIntersialAds();
    }

    /// <summary>
    /// A null or empty label falls back to the default localized text; otherwise the caller's text
    /// is used as given.
    /// </summary>
    void UpdateLang(string negative, string positive)
    {
        bool isZN = GameSaveTool.GetInstance()._isChinese;
        if (string.IsNullOrEmpty(negative))
        {
            txtOk.text = isZN ? "好" : "OK";
        }  else
        {
            txtOk.text = negative;
        }

        if (string.IsNullOrEmpty(positive))
        {
            txtBuy.text = isZN ? "购买" : "Buy";
        }
        else
        {
            txtBuy.text = positive;
        }



    }

    public void Init(NoticeParamer paramer)
    {
        noticeExeType = paramer.noticeExeType;
        noticeSubExeType = paramer.noticeSubType;
        // The season button gets the main type first, stays hidden, and is shown later only while
        // a season is active.
        BtnSeason.GetComponent<BtnSeason>().InitWithExeType(paramer.noticeExeType);
        BtnSeason.SetActive(false);
        if (noticeExeType == NoticeExeType.BackToTitle)
        {
            imgTitle.gameObject.SetActive(false);
            // A BackToTitle notice ignores the title, content and image path in paramer and shows
            // a fixed ending message.
            txtContent.text = GameSaveTool.GetInstance()._isChinese ? "你已经通关，游戏结束。" : "You've accomplish the mission,game's over";
        }
        else
        {
            txtTitle.text = paramer.title;
            txtContent.text = paramer.content;
            Sprite imgTitleSprite = Resources.Load<Sprite>(paramer.titlePath);
            imgTitle.sprite = imgTitleSprite;
            // The image is sized to the sprite's pixel rect; titlePath must name a Sprite under
            // Resources, because reading rect from a missing sprite throws.
            imgTitle.GetComponent<RectTransform>().sizeDelta = new Vector2(imgTitleSprite.rect.width, imgTitleSprite.rect.height);


        }

        btnShop.gameObject.SetActive(false);

        if (SeasonManager.Instance.isSeason)
        {
            BtnSeason.SetActive(true);
        }
        else
        {
            BtnSeason.SetActive(false);
            Vector3 tempPos = btnConfirm.transform.localPosition;
            // Without the season button the confirm button is centered horizontally, keeping its y
            // and z.
            btnConfirm.transform.localPosition = new Vector3(0, tempPos.y, tempPos.z);
        }


        //买钱功能只显示 视频购买
        if (paramer.noticeExeType == NoticeExeType.BuyMoney)
        {
            btnConfirm.gameObject.SetActive(true);
            BtnSeason.SetActive(false);
            Vector3 localpos = btnVideo.transform.localPosition;
            btnVideo.transform.localPosition = new Vector3(0, localpos.y, localpos.z);
            Vector3 localPosC = btnConfirm.transform.localPosition;
            btnConfirm.transform.localPosition = new Vector3(0, localPosC.y);
        }

        UpdateLang(paramer.txtNegative, paramer.txtPositive);

    }

    public void OnClickClose()
    {
        Tools.GetAudioSystem().PlayMenuAudio();
        CloseNoticePanel();
    }

    public void OnConfirmClick()
    {
        Tools.GetAudioSystem().PlayMenuAudio();
        //调转子panel 去购买物品
        ExecuteSub(noticeSubExeType);
        // A sub action leaves bFinished false, so FinishedNotice is not called and the panel is
        // only destroyed.
        CloseNoticePanel(noticeSubExeType==NoticeSubExeType.None);
    }

    void ExecuteSub(NoticeSubExeType exeType)
    {
        // Depends on the HUD having renamed itself in its Start; with no HUD found, nothing runs
        // and the panel still closes.
        GameObject hudPanel = GameObject.Find("Canvas/HUD_PANEL_NAME");
        if (hudPanel)
        {
            hudPanel hudPanelG = hudPanel.GetComponent<hudPanel>();
            if (hudPanelG)
            {
                switch (exeType)
                {
                    case NoticeSubExeType.GoEntain:
                        hudPanelG.ShowEntertain(true);
                        break;
                    case NoticeSubExeType.GoSocial:
                        hudPanelG.ShowSocial(true);
                        break;
                    case NoticeSubExeType.GoSports:
                        hudPanelG.ShowSports(true);
                        break;
                    default:
                        break;
                }
            }
        }
    }

    /// <summary>
    /// bFinished defaults to true, so OnClickClose and ShutDown always report the notice as
    /// finished before destroying it.
    /// </summary>
    public void CloseNoticePanel(bool bFinished= true)
    {
        if (bFinished)
        {
            PlayerData.GetInstance().FinishedNotice();
        }
        GameObject.Destroy(this.gameObject);
    }

    public void OnShopClick()
    {
        //按钮只能购买物品，购买钱 关闭
        int type = 0;
        switch (noticeExeType)
        {
            case NoticeExeType.None:
                break;
            case NoticeExeType.RecoverHappiness:
                // Happiness, health and relation map to goods IDs 2, 1 and 3 for GetShopGoodsInfo.
                type = 2;
                break;
            case NoticeExeType.RecoverHealth:
                type = 1;
                break;
            case NoticeExeType.RecoverRelate:
                type = 3;
                break;
            case NoticeExeType.BackToTitle:
                // type stays 0 here, so after returning to the title the last else branch also
                // destroys the panel.
                PlayerData.GetInstance().BackToStartScene();
                break;
            default:
                break;
        }
        if (type != 0)
        {
            ShopGoodsCell shopGoods = GameSaveTool.GetInstance().GetShopGoodsInfo(type);
            // A purchase keeps the notice open; only the None and BackToTitle cases destroy it
            // here.
            PlayerData.GetInstance().BuyShopItem(shopGoods, false);
        }
        else if (noticeExeType == NoticeExeType.BuyMoney)
        {
            PlayerData.GetInstance().ShowShop();
        }
        else
        {
            GameObject.Destroy(this.gameObject);
        }

    }

    public bool ShutDown()
    {
        CloseNoticePanel();
        // The type field is still readable here because it was stored in Init and is unaffected by
        // the Destroy request.
        bool isbuymonkey = (noticeExeType == NoticeExeType.BuyMoney);

        return isbuymonkey;
    }
}
