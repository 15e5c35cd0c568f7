/*
 * Opens the shop. On Start it pauses the game unless the game is already paused, marks the shop as
 * open and plays the backdrop's Start animation. It then fills the money and card lists from the
 * shop goods table. Back resumes only a pause that this panel made, and destroying the panel
 * clears the open flag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class shopPanel : MonoBehaviour
{
    public GameObject ItemProty;

    public Transform MoneyListContent;
    public Transform CardListContent;

    public Image ImageLogo;
    public Image ImageLogoEn;
    public Animator ImageBack;

    /// <summary>
    /// True only when this panel did the pausing, so closing it does not resume a pause owned by
    /// another screen.
    /// </summary>
    private bool _isShopStop;

    void Start()
    {
        if (PlayerData.GetInstance()._isGamePause)
        {
            _isShopStop = false;
        }
        else
        {
            _isShopStop = true;
            PlayerData.GetInstance().PauseGame();
        }
        PlayerData.GetInstance()._isShopPanelOpenning = true;
        ImageBack.SetTrigger("Start");
        InitShopItem();
        UpdateLang();
    }

    void Update(){

    }

    public void UpdateLang(){
        bool isCn = GameSaveTool.GetInstance()._isChinese;
        ImageLogo.gameObject.SetActive(isCn);
        ImageLogoEn.gameObject.SetActive(!isCn);
    }

    void InitShopItem()
    {
        Dictionary<int, ShopGoodsCell> ShopDict = GameSaveTool.GetInstance()._shopGoodsDict;
        foreach (KeyValuePair<int, ShopGoodsCell> pair in ShopDict){
            Transform parent;
            // Only goods with isPromotion 0 are listed, money goods in one list and card goods in
            // the other. Every other entry is skipped.
            if (pair.Value.type == (int)ShopGoodsType.MoneyType && pair.Value.isPromotion == 0){
                parent = MoneyListContent;
            }else if(pair.Value.type == (int)ShopGoodsType.CardType && pair.Value.isPromotion == 0){
                parent = CardListContent;
            }else{
                continue;
            }
            // Each entry is a copy of the ItemProty prefab and is set up through its shopItem
            // component.
            GameObject obj = Instantiate(ItemProty, parent);
            obj.GetComponent<shopItem>().Init(pair.Value);
        }
    }
	
	public void OnClickBack()
    {
        Tools.GetAudioSystem().PlayMenuAudio();
        if (_isShopStop) {
            PlayerData.GetInstance().ResumeGame();
        }
        Destroy(gameObject);
    }

    void OnDestroy(){
        // Cleared here rather than in OnClickBack, so the flag also resets if the panel is
        // destroyed another way.
        PlayerData.GetInstance()._isShopPanelOpenning = false;
    }
}
