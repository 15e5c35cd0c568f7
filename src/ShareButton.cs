/*
 * Builds a share message in Chinese or English from the player's progress and passes it to the
 * Android activity's FaceBookShare method. OnClickShare pauses the game first, and OnShareSuccess
 * resumes it. UpdateLang sets the child label to match the saved language flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShareButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
        UpdateLang();
	}

    public void UpdateLang()
    {
        Text t = GetComponentInChildren<Text>();
        // Only sets the label when a child Text exists.
        if (t){
            t.text = GameSaveTool.GetInstance()._isChinese ? "分享" : "Share";
        }
    }

    public void OnClickShare(){
        Tools.GetAudioSystem().PlayMenuAudio();
        PlayerData.GetInstance().PauseGame();
        string content = string.Empty;
        bool isCn = GameSaveTool.GetInstance()._isChinese;
        // A finished presidency shares the number of years it took. Otherwise the message names
        // the current job and its pay, looked up by _curWorkID.
        if (PlayerData.GetInstance()._isPersidentArchive)
        {
            content = isCn ? "经过了{0}年的努力奋斗，我终于完成了人生目标，成为了这个国家的总统。你也可以来试一试哦" : "After {0} years of hard work, I finally achieved my goal in life and became president of this country. You can try it, too";
            content = string.Format(content, PlayerData.GetInstance()._persidentArcheveTime);
        }else{            
            content = isCn ? "经过不断的挑战与努力学习，我目前的职位是{0},月薪达到了{1}，我的人生目标是当上总统。你也可以来试一试哦" : "After constant challenges and study hard, my current position is {0}, monthly salary reached {1}, my life goal is to become president. You can try it, too";
            WorkCell work = GameSaveTool.GetInstance().GetWorkInfo(PlayerData.GetInstance()._curWorkID);
            // The job name fills {0} and its price fills {1}.
            content = string.Format(content, work.name, work.price);
        }
        FaceBookShare(content);
    }

    /// <summary>
    /// Resumes the game that OnClickShare paused.
    /// </summary>
    public void OnShareSuccess(string code){
        PlayerData.GetInstance().ResumeGame();
    }

	public void WeChatShare(string content){
	}

	public void FaceBookShare(string content){
		// Reaches the running activity through Unity's Android player class, so this path needs an
		// Android build. The text and this object's name are passed as the call's two arguments.
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("FaceBookShare", content, gameObject.name);
	}
}
