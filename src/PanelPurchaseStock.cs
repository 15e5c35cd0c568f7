/*
 * Lets the player buy or sell a number of shares of one stock. InitWithStockID must be called
 * after instantiation. It pauses the game, loads price and holdings, and sets the upper amount
 * limit. Plus, minus and max change the amount within limits, and confirm passes the trade to
 * StockSaves. In the stock tutorial, it clones the relevant buttons onto an overlay with a hand
 * marker to steer the player through plus then confirm, or through max then confirm.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelPurchaseStock : MonoBehaviour {
	[SerializeField] Animator ImageAc;
	[SerializeField] Text txtTitle;
	[SerializeField] Text txtDescName;
	[SerializeField] Text txtName;
	[SerializeField] Text txtDescPrice;
	[SerializeField] Text txtPrice;
	[SerializeField] Text txtDescCost;
	[SerializeField] Text txtCost;
	[SerializeField] Text txtAmount;
	[SerializeField] Text txtCancel;
	[SerializeField] Text txtConfirm;
	[SerializeField] Button btnPlus;
	[SerializeField] Button btnMax;
	[SerializeField] Button btnComfirm;
	[SerializeField] GameObject ImgTutorial;
	[SerializeField] GameObject HandProty;

	private int _stockID;
	private float _stockCurrentPrice;
	private int _stockHoldAmount;
	private int _stockAmount;
	/// <summary>
	/// Upper bound for the amount, set in InitWithStockID. Plus and Max respect it; the tutorial
	/// Plus does not.
	/// </summary>
	private int _maxAmount = 1;
	private bool _bPurchase = true;

	GameObject CurrentButton;

	void Start () {
		ImageAc.SetTrigger("Start");
        UpdateLang();
    }
		
	void UpdateLang () {
		bool isChinese = GameSaveTool.GetInstance()._isChinese;
		txtDescName.text = isChinese ? "名称" : "Name";
		txtDescPrice.text = isChinese ? "价格" : "Price";
		txtDescCost.text = isChinese ? "金币" : "Coin";
		txtCancel.text = isChinese ? "取消" : "Cancel";
		txtConfirm.text = isChinese ? "确定" : "Confirm";
	}

	public void InitWithStockID(int stockID, bool bPurchase) {
		PlayerData.GetInstance().PauseGame();
		_bPurchase = bPurchase;

		bool isChinese = GameSaveTool.GetInstance()._isChinese;
		_stockID = stockID;
		StockCell config = GameSaveTool.GetInstance().GetStockInfo(stockID);
		StockFile saveInfo = StockSaves.GetInstance().GetVeryStockInfo(stockID);
		_stockCurrentPrice = saveInfo.currentPrice;
		_stockHoldAmount = saveInfo.purchaseAmount;
		_stockAmount = 1;

		txtName.text = isChinese ? config.stockName : config.stockNameEn;
		txtPrice.text = string.Format("{0:F1}",_stockCurrentPrice);
		UpdateAmount();
		if (bPurchase) {
			txtTitle.text = isChinese ? "购买" : "Purchase";
			WorkCell workData = GameSaveTool.GetInstance().GetWorkInfo(PlayerData.GetInstance()._curWorkID);
			// Buy limit is the smallest of three counts. With price 12.5, a work price of 1000
			// gives 80, 500 money gives 40, and holding 9980 leaves room for 20. The limit is then
			// 20.
			int maxWork = (int)(workData.price / _stockCurrentPrice);
			int maxHold = (int)(PlayerData.GetInstance()._curMoney / _stockCurrentPrice);
			int maxPosses = 10000 - _stockHoldAmount;
			_maxAmount = maxWork < maxHold ? maxWork : maxHold;
			_maxAmount = _maxAmount < maxPosses ? _maxAmount : maxPosses;
		}else{
			txtTitle.text = isChinese ? "卖出" : "Sell Out";
			// Selling is capped at shares held.
			_maxAmount = saveInfo.purchaseAmount;
		}

		// Hints are delayed half a second before the overlay buttons are cloned.
		if (Singleton<NewStockTutorial>.Instance.isTutorialling) {
			if (bPurchase) {	//买入教学
				Invoke("ShowBuyTutorial", 0.5f);
			} else {	//卖出教学
				Invoke("ShowSellTutorial", 0.5f);
            }
        }
    }

	void UpdateAmount() {
		txtAmount.text = Tools.formatMoneyWithComma(_stockAmount, 3);
		// Cost is truncated to an int before formatting, so fractional coins are not shown.
		txtCost.text = Tools.formatMoneyWithComma(Mathf.Abs((int)(_stockAmount * _stockCurrentPrice)), 3);
	}

	void OnDestroy() {
		// During the tutorial the game stays paused, because NewStockTutorial resumes it when the
		// tutorial ends.
		if (! Singleton<NewStockTutorial>.Instance.isTutorialling){
			PlayerData.GetInstance().ResumeGame();
		}
    }


	public void OnClickPlus() {
		if (Singleton<NewStockTutorial>.Instance.isTutorialling) {
			// Tutorial fixes the amount at 10 regardless of the limit.
			_stockAmount = 10;
		}else{
			_stockAmount ++;
			if (_stockAmount > _maxAmount) {
				_stockAmount = _maxAmount;
			}
        }
		UpdateAmount();
	}

	public void OnClickMinus() {
		-- _stockAmount;
		// Amount never drops below zero.
		if (_stockAmount < 0) {
			_stockAmount = 0;
		}
		UpdateAmount();
	}

	public void OnClickMax() {
		_stockAmount = _maxAmount;
		UpdateAmount();
	}

	public void OnClickClose(){
		Destroy(this.gameObject);
	}

	public void OnClickConfirm() { 
		// Skips trades worth under one coin, including an amount of zero, and leaves the panel
		// open.
		if (_stockAmount * _stockCurrentPrice < 1f) { 
			return;
        }
        if (_bPurchase)
        {
            StockSaves.GetInstance().PurchaseStock(_stockID, _stockAmount);
        }
		else { 
            StockSaves.GetInstance().SellOutStock(_stockID, _stockAmount);
        }
		Destroy(this.gameObject);
    }

	void ShowBuyTutorial() {
		ImgTutorial.SetActive(true);
		// Clone sits on the tutorial overlay at the real button's position, so it shows above the
		// dim layer.
		Button plus = Instantiate(btnPlus, ImgTutorial.transform);
		plus.transform.position = btnPlus.transform.position;
		plus.onClick.AddListener(OnClickPlusTutorial);
		AddHand(plus.gameObject);
		CurrentButton = plus.gameObject;
	}

	void OnClickPlusTutorial() {
		Destroy(CurrentButton);

		Button btnComfirm = Instantiate(this.btnComfirm, ImgTutorial.transform);
		btnComfirm.transform.position = this.btnComfirm.transform.position;
		btnComfirm.onClick.AddListener(OnClickPurchaseTutorial);
		AddHand(btnComfirm.gameObject);
		CurrentButton = btnComfirm.gameObject;
    }

	/// <summary>
	/// Removes only the tutorial clone; the trade itself goes through the original confirm button's
	/// handlers.
	/// </summary>
	void OnClickPurchaseTutorial() {
		Destroy(CurrentButton);
	}

	void ShowSellTutorial() { 
		ImgTutorial.SetActive(true);
		Button max = Instantiate(btnMax, ImgTutorial.transform);
		max.transform.position = btnMax.transform.position;
		max.onClick.AddListener(OnClickMaxTutorial);
		AddHand(max.gameObject);
		CurrentButton = max.gameObject;
	}

	void OnClickMaxTutorial() {
		Destroy(CurrentButton);

		Button btnComfirm = Instantiate(this.btnComfirm, ImgTutorial.transform);
		btnComfirm.transform.position = this.btnComfirm.transform.position;
		btnComfirm.onClick.AddListener(OnClickPurchaseTutorial);
		AddHand(btnComfirm.gameObject);
		CurrentButton = btnComfirm.gameObject;
	}

	void AddHand(GameObject entity) {
		GameObject hand = Instantiate(HandProty, entity.transform);
		// Fixed local offset puts the hand beside the button it points at.
		hand.transform.localPosition = new Vector3(45, -60);
	}

}
