using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A figure on the person card: the player by job type, or the partner or family by relate id,
/// with a happy or sad face from health and mood.
/// </summary>
public class PlayerFaces : MonoBehaviour
{
    [SerializeField] bool isRelate;
    [SerializeField] Image imgBody;
    [SerializeField] Image imgFace;

    public void UpdatePlayer()
    {
        PlayerData player = PlayerData.GetInstance();
        if (isRelate)
        {
            imgBody.sprite = Tools.LoadSprite("imgRelate/relate" + player._curRelateID);
        }
        else
        {
            imgBody.sprite = Tools.LoadSprite("imgPlayer/player" + GameSaveTool.GetInstance().GetWorkInfo(player._curWorkID).type);
        }
        UpdatePlayerFaces();
    }

    public void UpdatePlayerFaces()
    {
        PlayerData player = PlayerData.GetInstance();
        bool isHappy = player._healthPoint > 50 && player._happinessPoint > 50;
        imgFace.sprite = Tools.LoadSprite(isHappy ? "emotion/emHappy" : "emotion/emSad");
    }
}
