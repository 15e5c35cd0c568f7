/*
 * Runs a step-by-step stock trading tutorial. StartTutorial pauses the game, dims the screen and
 * points a hand at a tutorial stock item. The stock click and the buy callback then move the hand
 * to the buy button, advance a day and, one second later, move it to the sell button.
 * AfterSellStock clears the hand and the price marker, marks the tutorial as achieved, resumes the
 * game and saves. AddHand and AddPush destroy the previous instance first, so CurHand and CurPush
 * each hold at most one object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StockTutorial : MonoBehaviour
{
    public RectTransform StockItem;
    public GameObject TutorialStock;
    public GameObject ImageShadow;

    public RectTransform btnSell;
    public RectTransform btnBuy;

    public GameObject HandProty;
    public GameObject PushProty;

    public GameObject StockGrapics;

    private GameObject CurHand;
    private GameObject CurPush;

    private bool isRedTime = false;

    private void Awake()
    {
        TutorialStock.SetActive(false);
        ImageShadow.SetActive(false);
    }


    public void StartTutorial()
    {
        PlayerData.GetInstance()._isStockTutorial = true;
        PlayerData.GetInstance().PauseGame();

        ImageShadow.SetActive(true);

        TutorialStock.GetComponent<RectTransform>().position = StockItem.position;
        TutorialStock.gameObject.SetActive(true);

        AddHand(this.TutorialStock);
    }

    public void OnClickVeryStock()
    {
        TutorialStock.gameObject.SetActive(false);
        // Making the buy button the last sibling draws it above the shadow overlay, so the button
        // the hand points at stays visible.
        btnBuy.SetAsLastSibling();
        AddHand(btnBuy.gameObject);
    }

    public void AfterBuyStock()
    {
        Destroy(CurHand);
        CurHand = null;

        ImageShadow.SetActive(false);
        // Making the shadow the last sibling puts it on top again, so the next step's
        // SetAsLastSibling lifts only that one button above it.
        ImageShadow.GetComponent<RectTransform>().SetAsLastSibling();

        PlayerData.GetInstance().AddADay();
        StartCoroutine(ShowSellStock());

    }


    public IEnumerator ShowSellStock()
    {
        yield return new WaitForSeconds(1f);
        ImageShadow.SetActive(true);
        btnSell.SetAsLastSibling();

        AddHand(btnSell.gameObject);

    }

    public void AfterSellStock()
    {
        Destroy(CurHand);
        CurHand = null;

        Destroy(CurPush);
        CurPush = null;

        ImageShadow.SetActive(false);

        ImageShadow.GetComponent<RectTransform>().SetAsLastSibling();

        PlayerData.GetInstance()._isStockTutorial = false;
        PlayerData.GetInstance()._stockTutorialArcheved = 1;
        PlayerData.GetInstance().ResumeGame();

        PlayerData.GetInstance().SaveGameData();
    }
    private void AddHand(GameObject entity)
    {
        if (CurHand)
        {
            Destroy(CurHand);
        }
        CurHand = Instantiate(HandProty,entity.transform);
    }

    public void ShowPush(float percent, int money)
    {
        AddPush(percent,money);
    }

    private void AddPush(float percent, int money)
    {
        if (CurPush)
        {
            Destroy(CurPush);
        }
        CurPush = Instantiate(PushProty, StockGrapics.transform);

        //h * percent
        float offsetY = StockGrapics.GetComponent<RectTransform>().rect.height * percent;

        RectTransform rectTran = CurPush.GetComponent<RectTransform>();
        rectTran.localPosition = rectTran.localPosition + new Vector3(0, offsetY);

        string colorFormat = isRedTime ? "<color=#FF0000>{0}</color>" : "<color=#176a00>{0}</color>";
        CurPush.GetComponentInChildren<Text>().text = string.Format(colorFormat, money);
        // Only the first marker shows in green; after that isRedTime stays true and every later
        // marker is red.
        isRedTime = true;
    }

    private void OnDestroy()
    {
        // Clears the tutorial flag even when the object is destroyed before AfterSellStock runs.
        PlayerData.GetInstance()._isStockTutorial = false;
    }
}
