/*
 * Runs a one-time stock tutorial. Start starts it only when it has not been completed and money
 * exceeds 250. The tutorial then waits for a frame in which no stock is held, pauses the game and
 * dims the screen. Control then moves in a fixed order: the tutorial stock cell, then Buy, then
 * Sell, with a hand marker moved each step. Other code must call OnBuyVeryStockSuccess and then
 * OnSellStockSuccess to advance and finish it. AddPush places price markers on the stock graph.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class NewStockTutorial : Singleton<NewStockTutorial> {
	[SerializeField] Transform SelectStock;
	[SerializeField] GameObject ImageShadow;
	[SerializeField] Transform btnSell;
	[SerializeField] Transform btnBuy;
	[SerializeField] GameObject HandProty;
	[SerializeField] GameObject PushProty;
	[SerializeField] GameObject StockGraphics;

	GameObject CurHand;
	GameObject CurPush;

	/// <summary>
	/// Clone of SelectStock placed over the shadow. The hand marker is its child, so destroying the
	/// clone removes the hand too.
	/// </summary>
	GameObject TutorialStock;	//教学期间的股票


	/// <summary>
	/// Read by the purchase panel to switch into tutorial behaviour and to leave pausing and
	/// resuming to this class.
	/// </summary>
	public bool isTutorialling {
		get;
		private set;
	}

	void Start () {
		ImageShadow.SetActive(false);
		isTutorialling = false;

		PlayerData pd = PlayerData.GetInstance();
		if (pd._stockTutorialArcheved == 0 && pd._curMoney > 250) {
			StartCoroutine(WaitForShowTutorial());
		}
	}

	IEnumerator WaitForShowTutorial() {
		// Loops one frame at a time until IsPurchased is false, and adds one more frame before
		// showing anything.
		while(StockSaves.GetInstance().IsPurchased()) {
			yield return new WaitForEndOfFrame();
        }
		yield return new WaitForEndOfFrame();

		isTutorialling = true;
		PlayerData.GetInstance().PauseGame();
		ImageShadow.SetActive(true);

		TutorialStock = Instantiate(SelectStock.gameObject, ImageShadow.transform);
		TutorialStock.transform.position = SelectStock.position;
		// The clone copies the on-screen rect size of the original, so it covers the real cell
		// exactly.
		TutorialStock.GetComponent<RectTransform>().sizeDelta = SelectStock.GetComponent<RectTransform>().rect.size;
		TutorialStock.gameObject.SetActive(true);

        TutorialStock.GetComponent<Button>().onClick.AddListener(OnClickTutorialStock);

		AddHand(TutorialStock);
	}

	void OnClickTutorialStock() {
		Destroy(TutorialStock);
		// The hand was a child of the destroyed clone, so only the reference is left to clear.
		CurHand = null;
		btnBuy.SetAsLastSibling();
		AddHand(btnBuy.gameObject);
	}

	public void OnBuyVeryStockSuccess() {
		Destroy(CurHand);
		CurHand = null;
		// Shadow goes last first and Sell last after it, so among shared siblings Sell ends above
		// the shadow and Buy below.
		ImageShadow.transform.SetAsLastSibling();
		PlayerData.GetInstance().AddADay();

		btnSell.SetAsLastSibling();
		AddHand(btnSell.gameObject);
	}

	public void OnSellStockSuccess() {
		ImageShadow.SetActive(false);

		if (CurHand) {
			Destroy(CurHand);
			CurHand = null;
		}
		if (CurPush) {
			Destroy(CurPush);
			CurPush = null;
        }

		isTutorialling = false;

		// Save
		PlayerData pd = PlayerData.GetInstance();
		// Setting the flag and saving stops Start from running the tutorial again on later loads.
		pd._stockTutorialArcheved = 1;
		pd.SaveGameData();

		pd.ResumeGame();
    }

	/// <summary>
	/// Keeps at most one hand by destroying the previous one before making a new child of the
	/// target.
	/// </summary>
	void AddHand(GameObject entity) {
		if (CurHand) {
			Destroy(CurHand);
        }
		CurHand = Instantiate(HandProty, entity.transform);
	}

	/// <summary>
	/// Example: graph height 400 and percent 0.25 raise the marker by 100 from the prefab's local
	/// position. The first marker is green and every later one is red.
	/// </summary>
	public void AddPush(float percent, float money) {
		if (CurPush) {
			Destroy(CurPush);
        }
		CurPush = Instantiate(PushProty, StockGraphics.transform);
		float ypos = StockGraphics.GetComponent<RectTransform>().rect.height * percent;
		CurPush.transform.localPosition += new Vector3(0, ypos);

		string formatColor = isRedTime ? "<color=#FF0000>{0:F1}</color>" : "<color=#176a00>{0:F1}</color>";
		CurPush.GetComponentInChildren<Text>().text = string.Format(formatColor, money);
		isRedTime = true;
	}
	bool isRedTime = false;
}
