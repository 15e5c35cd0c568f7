/*
 * Grants a lottery prize after a delay. A coroutine on this component waits, then credits money
 * (id 0), a card (3001 or 3002, saved at once) or an attribute (any other id). It then shows the
 * prize icon with its Chinese or English name.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Grants a lottery prize after a delay and shows it; it outlives PanelLottery, which may close first.
/// </summary>
public class LotteryManager : MonoBehaviour
{
    public void ShowGetLotteryItem(PanelLottery.ItemInfo item, float delay)
    {
        // The coroutine stops if this GameObject is deactivated or destroyed, and the prize is
        // then never granted.
        StartCoroutine(GetLotteryItem(item, delay));
    }

    IEnumerator GetLotteryItem(PanelLottery.ItemInfo item, float delay)
    {
        yield return new WaitForSeconds(delay);

        PlayerData pd = PlayerData.GetInstance();
        if (item.itemID == 0)
        {
            pd.AddMoney(item.amount);
        }
        else if (item.itemID == 3001 || item.itemID == 3002)
        {
            pd.AddPlayerCard(item.itemID, item.amount);
            pd.SaveGameData();
        }
        else
        {
            pd.AddPlayerAttribute(item.itemID, item.amount);
        }

        string text = GameSaveTool.GetInstance()._isChinese ? item.nameCN : item.nameEN;
        GameObject.Find("GameSystem").GetComponent<GameSystem>().ShowGetItem(item.path, text);
    }
}
