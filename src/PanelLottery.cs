/*
 * Runs a paid or ad-funded prize wheel. Start pauses the game, ensures a LotteryManager object
 * exists, and polls every half second to enable each spin button. A spin from coins, or from a
 * matching ad tag, starts StartRound. StartRound picks a prize by weighted roll, spins freely,
 * then slows the wheel onto the prize's angle range and passes the prize to the manager.
 * isLotteryReady blocks new spins during a round. OnDestroy resumes the game and still grants an
 * unfinished prize.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelLottery : MonoBehaviour {
	[SerializeField] private Text txtLottery;
	[SerializeField] private Text[] txtItems;
	[SerializeField] private Transform imgLottery;

	[SerializeField] private btnGray btnCoin;
	[SerializeField] private btnGray btnVideo;
	[SerializeField] private Text txtCoin;
	[SerializeField] private Text txtVideo;

	[SerializeField] private GameObject ManagerProty;
	private bool isStartRunning = false;
	private bool isVideoAwardReady = false;

	/// <summary>
	/// The manager is found by this name, so renaming it breaks GetManager.
	/// </summary>
	private readonly string ManagerName = "LotteryManager";
	/// <summary>
	/// Ad tag matched in HandlerVideoAward so that only ads started by this panel grant a spin.
	/// </summary>
	private readonly int VideoParam = 9527;
	/// <summary>
	/// Order matters: percentStage values are cumulative thresholds and must rise to 100. The
	/// resulting odds are 30, 11, 20, 5, 11, 10 and 13 percent. The entries also line up by index
	/// with txtItems.
	/// </summary>
	private readonly ItemInfo[] ItemList = new ItemInfo[]{
		new ItemInfo{
			StartEdge = -15f,
			EndEdge = 15f,
			percentStage = 30,
			itemID = 0,
			amount = 1000,
			path = "shop/gold1",
			nameCN = "金币1000",
			nameEN = "1000 coin"
		},
		new ItemInfo{
			StartEdge = 325f,
			EndEdge = 295f,
			percentStage = 41,
			itemID = 2003,
			amount = 10,
			path = "mainScene/relate",
			nameCN = "甜蜜恢复10点",
			nameEN = "Restore 10 \nsweet value"
		},
		new ItemInfo{
			StartEdge = 275f,
			EndEdge = 245f,
			percentStage = 61,
			itemID = 0,
			amount = 3000,
			path = "shop/gold2",
			nameCN = "金币3000",
			nameEN = "3000 coin"
		},
		new ItemInfo{
			StartEdge = 225f,
			EndEdge = 195f,
			percentStage = 66,
			itemID = 3001,
			amount = 2,
			path = "shop/card1",
			nameCN = "工资卡双倍卡2个月",
			nameEN = "Double salary card \nfor 2 months"
		},
		new ItemInfo{
			StartEdge = 170f,
			EndEdge = 140f,
			percentStage = 77,
			itemID = 2002,
			amount = 10,
			path = "mainScene/happiness",
			nameCN = "心情恢复10点",
			nameEN = "Restore 10 mood"
		},
		new ItemInfo{
			StartEdge = 120f,
			EndEdge = 90f,
			percentStage = 87,
			itemID = 3002,
			amount = 2,
			path = "shop/boostCard",
			nameCN = "学习加速卡2个月",
			nameEN = "Learn speed card \nfor 2 months"
		},
		new ItemInfo{
			StartEdge = 70f,
			EndEdge = 40f,
			percentStage = 100,
			itemID = 2001,
			amount = 10,
			path = "mainScene/health",
			nameCN = "健康恢复10点",
			nameEN = "Restore 10 health"
		}
	};
	public class ItemInfo{
		public float StartEdge;
		public float	EndEdge;
		public int	percentStage;
		public int	itemID;
		public int	amount;
		public string	path;
		public string nameCN;
		public string nameEN;
	}

	void Start () {
		UpdateLang();
		CreateManager();
		AdsManager.Instance.eventVideoAdsWatchedWithParam.AddListener(HandlerVideoAward);
		PlayerData.GetInstance().PauseGame();
		// Polling refreshes button state as ad readiness and money change while the game is
		// paused.
		InvokeRepeating("CheckStats", 0f, 0.5f);
	}

    void Update() {
		if (isStartRunning) {
			// Free spin at 1080 degrees a second, clockwise, while the first two seconds of a
			// round run.
			imgLottery.Rotate(new Vector3(0f, 0f, -1080 * Time.deltaTime));
        }
    }
	void CreateManager() {
		// Instantiated with no parent, so the manager outlives this panel and can still show a
		// prize after the panel closes.
		if (!GameObject.Find(ManagerName)) {
			GameObject goManger = Instantiate(ManagerProty);
			goManger.name = ManagerName;
		}
	}
	void UpdateLang() {
		bool bChinese = GameSaveTool.GetInstance()._isChinese;
		txtLottery.text =  bChinese ? "抽奖" : "GO";
		for (int i = 0 ; i < ItemList.Length ; i ++) {
			ItemInfo item = ItemList[i];
			// txtItems needs at least as many entries as ItemList, or this throws.
			txtItems[i].text = bChinese ? item.nameCN : item.nameEN;
		}
	}
	#region 状态检查 事件分配
	void CheckStats() {
		isVideoAwardReady = AdsManager.Instance.isVideoAdsReady;
		PlayerData data = PlayerData.GetInstance();
		// The coin label reads the cost 2000 and coin spins left out of 10. The video label reads
		// Free and video spins left out of 3.
		string chineseText = "2000  <color=#393947>(</color>{0}<color=#393947>/{1}</color>)";
		string englishText = "Free  <color=#393947>(</color>{0}<color=#393947>/{1}</color>)";
		txtCoin.text = string.Format(chineseText, data.mLotteryCoinTime, 10);
		txtVideo.text = string.Format(englishText, data.mLotteryVideoTime, 3);
		// Coin spins need uses left, at least 2000 money and no round running.
		if (data.mLotteryCoinTime <= 0 || data._curMoney < 2000 || !isLotteryReady) {
			btnCoin.Disable();
        }else{
			btnCoin.Enable();
        }
		if (data.mLotteryVideoTime <= 0 || !isVideoAwardReady || !isLotteryReady) {
			btnVideo.Disable();
        }else{
			btnVideo.Enable();
        }
	}

	public void OnClickClose() {
		Destroy(this.gameObject);
	}
	public void OnClickCoin() {
		if (!isLotteryReady) {
			return;
		}
		PlayerData.GetInstance().LotteryWithCoin();
		StartCoroutine(StartRound());
	}
	public void OnClickVideo() {
		if (!isLotteryReady) {
			return;
		}
		AdsManager.Instance.ShowVideoAds(VideoParam);
	}
	void HandlerVideoAward(int param) {
		if (param == VideoParam) {
			PlayerData.GetInstance().LotteryWithVideo();
			StartCoroutine(StartRound());
        }
	}
	#endregion

	#region 抽奖相关
	ItemInfo _selectItem = null;
	bool isLotteryReady = true;
	IEnumerator StartRound() {
		isStartRunning = true;
		isLotteryReady = false;
		// Roll 0–99 takes the first entry whose threshold exceeds it. For example, 35 fails 30,
		// passes 41 and wins the second entry. Since the last threshold is 100, some entry is
		// always picked.
		int randomIndex = Random.Range(0, 100);
		ItemInfo selectItem = null;
		for (int i = 0 ; i < ItemList.Length ; i ++) {
			ItemInfo item = ItemList[i];
			if (randomIndex < item.percentStage) {
				selectItem = item;
				break;
			}
		}
		// Kept in a field so OnDestroy can grant it if the panel closes mid-round.
		_selectItem = selectItem;
		yield return new WaitForSeconds(2f);
		isStartRunning = false;
		if (selectItem != null) {
			// Final angle is random within the prize's edge pair, so the wheel stops on that
			// slice.
			float destiny = Random.Range(selectItem.StartEdge, selectItem.EndEdge);
			Quaternion targetAngels = Quaternion.Euler(0f, 0f, destiny);

			float speed = -180;
			float minSpeed = -45;
			float intervalSpeed = 1f;
			float currentRotz = imgLottery.rotation.eulerAngles.z;
			float targetZ = targetAngels.eulerAngles.z;
			// distance is the clockwise travel from current to target. For example, current 100
			// and target 250 add 360 to give 210. That makes costTime 210*2/180 ≈ 2.33 s, or 140
			// frames at 60 fps, so speed rises by about 1.29 per frame.
			float plus = currentRotz < targetZ ? 360 : 0;
			float distance = currentRotz - targetZ + plus;
			float costTime = distance * 2 / Mathf.Abs(speed);
			int costFrame = (int)(costTime / Time.deltaTime) + 1;
			intervalSpeed = Mathf.Abs(speed) / costFrame;
			while (Quaternion.Angle(targetAngels , imgLottery.rotation) > 5f) {
				yield return new WaitForEndOfFrame();
				imgLottery.Rotate(new Vector3(0f, 0f, speed * Time.deltaTime));
				speed += intervalSpeed;
				// Clamp keeps at least 45 degrees a second clockwise, so the wheel still reaches
				// the 5-degree window.
				speed = speed > minSpeed ? minSpeed : speed;
			}
			yield return new WaitForSeconds(.5f);
			GetManager().ShowGetLotteryItem(selectItem, 0.1f);
		}
		_selectItem = null;
		// Reset after the prize, so OnDestroy will not grant it twice.
		isLotteryReady = true;
	}
	#endregion
	void OnDestroy() {
		PlayerData.GetInstance().ResumeGame();
		AdsManager.Instance.eventVideoAdsWatchedWithParam.RemoveListener(HandlerVideoAward);
		// A round closed before the prize is shown still pays out, with a longer delay.
		if (!isLotteryReady && _selectItem != null) {
			GetManager().ShowGetLotteryItem(_selectItem, 1.5f);
		}
	}
	LotteryManager GetManager() {
		return GameObject.Find(ManagerName).GetComponent<LotteryManager>();
	}
}
