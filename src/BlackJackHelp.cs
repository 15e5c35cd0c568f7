/*
 * Help popup that moves itself to the front, starts its "Start" animation, sets its texts by the
 * saved language and destroys its own object when closed.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlackJackHelp : MonoBehaviour
{
    [SerializeField] Text txtTitle;
    [SerializeField] Text txtHelp1, txtHelp2;
    [SerializeField] Animator AniHelp;       // 帮助动画
    [SerializeField] Button btnClose;

    void Start()
    {
        transform.SetAsLastSibling();
        AniHelp.SetTrigger("Start");

        btnClose.onClick.AddListener(OnClickCloseHelp);

        UpdateLang();
    }

    // 更新语言
    private void UpdateLang()
    {
        bool cn = GameSaveTool.GetInstance()._isChinese;
        txtTitle.text = cn ? "帮助" : "Help";
        // In non-Chinese mode both help texts are left empty.
        txtHelp1.text = cn ? "f" : string.Empty;
        txtHelp2.text = cn ? "f" : string.Empty;
    }

    void OnClickCloseHelp()
    {
        Destroy(gameObject);
    }
}
