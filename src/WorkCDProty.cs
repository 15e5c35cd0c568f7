/*
 * Renders one job-condition row: a "<>" marker in the text means the condition is unmet, which
 * shows the deny icon and drops the marker; the text is tab-indented and sized by language.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorkCDProty : MonoBehaviour {

    public Text txtCondition;
    public Image imgApply;
    public Image imgDeny;

    public void UpdateContent(string strContent) {
        bool isApply = !strContent.Contains("<>");
        imgApply.gameObject.SetActive(isApply);
        imgDeny.gameObject.SetActive(!isApply);

        if (!isApply) {
            // This assumes the marker leads the string, so "<>Home" becomes "Home".
            strContent = strContent.Substring(2);
        }
        strContent = "\t\t" + strContent;
        txtCondition.text = strContent;
        bool isChinese = GameSaveTool.GetInstance()._isChinese;
        txtCondition.fontSize = isChinese ? 32 : 30;
    }
}
