using UnityEngine;

public class PlatformShop : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}

	public void Buy(string stuffID) {
    #if !UNITY_EDITOR
        AndroidBuyStuff(stuffID);
    #endif
    }

	public void Report(long money) {
        GetJo().Call("Report", money);
    }

	AndroidJavaObject GetJo() {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        return jo;
    }

	//买东西
	public void AndroidBuyStuff(string stuffID) {
        AndroidJavaObject jo = GetJo();
        
        jo.Call("AndroidPurchase", stuffID);
	}

	//买东西的回调
	public void AndroidBuyStuffSuccess (string stuffID)
	{
		PlayerData.GetInstance().GetShopItemSuccess(stuffID);
	}

	public void ReportWhenPrSuc(int age) {
        GetJo().Call("ReportWhenPrSuc", age);
    }

	#region 弹评价框

	public void ShowComment() {
		bool bChinese = GameSaveTool.GetInstance()._isChinese;
		string desc = bChinese ? "如果您喜欢这个游戏，请留下你们的意见。" : "If you like our game,please leave us a review and you will get 500 coins.";
		string BtnComment = bChinese ? "现在去评论（500金币）" : "Write Now (500 coins)";
		string BtnNext = bChinese ? "残忍地拒绝" : "Remind me tomorrow";
		// CommentOver resumes the game.
		PlayerData.GetInstance().PauseGame();
		GetJo().Call("ShowComment", desc, BtnComment, BtnNext);
	}


	// 确定回调
	public void CommentOver(string code){
		PlayerData.GetInstance().ResumeGame();
		if (code == "Comment"){
			GameSaveTool.GetInstance().SetCommented();
		  	PlayerData.GetInstance().UpdateMoney(PlayerData.GetInstance()._curMoney + 500);
		}else{
			GameSaveTool.GetInstance().SetRefuseCommented();
		}
	}


	#endregion



	#region 买东西
	//购买成功回调
	public void IAPSuccess (string bookID)
	{
		PlayerData.GetInstance().GetShopItemSuccess (string.Empty);
	}
	//购买失败回调
	public void IAPFailed (string errorMsg)
	{
		PlayerData.GetInstance().GetItemFailed();
	}
	#endregion
	 #region 发送本地通知

	public void AddLocalNotification() {
		bool bChinese = GameSaveTool.GetInstance()._isChinese;
		string tips1;
		if (PlayerData.GetInstance()._curRelateID == 0 && !PlayerData.GetInstance()._isPersidentArchive) {
			tips1 = bChinese ? "未来的总统阁下，你的幕僚长正在等候着你的全程安排。" : "The future President, your chief of staff is waiting for your entire arrangement.";
		}else{
			string format = bChinese ? "{0}正在{1}焦急地等待着你，请你在半小时内赶到。" : "The {0} is waiting for you anxiously in your {1}. Please arrive in half an hour.";
			tips1 = string.Format(format, GameSaveTool.GetInstance().GetRelateInfo(PlayerData.GetInstance()._curRelateID).name, GameSaveTool.GetInstance().GetHomeInfo(PlayerData.GetInstance()._curHomeID).name);
		}
		string tips2;
		if (PlayerData.GetInstance()._isPersidentArchive) {
			tips2 = bChinese ? "总统阁下，议会又在弹骇你不作为了，快看看去。" : "Lord of the President, the parliament is impeaching you and please go to deal with it.";
		}else{
			tips2 = bChinese ? "未来的总统阁下，选举资金很是吃紧，快点去筹备点资金吧。" : "The future president, your campaign funds are not enough and please go to raise funds.";
		}
		AndroidPushNotices(tips1, tips2);
	}

	void AndroidPushNotices(string tips1, string tips2) {
        AndroidJavaObject jo = GetJo();
		string valueTips = tips1 + "|" + tips2;
		jo.Call("PushNotices", valueTips);
	}
	 #endregion    
}
