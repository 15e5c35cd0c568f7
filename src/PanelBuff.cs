/*
 * Ability panel. It sets its title in the saved language and fills Parent with one BuffProty entry
 * for each of the BuffType values 1, 2 and 3. The back button destroys the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelBuff : MonoBehaviour
{
    [SerializeField]
    Text txtTitle;
    [SerializeField]
    Transform Parent;
    [SerializeField]
    GameObject buffProty;

    // Start is called before the first frame update
    void Start()
    {
        UpdateLang();
        InitBuffs();
    }

    void UpdateLang()
    {
        bool isChinese = GameSaveTool.GetInstance()._isChinese;
        txtTitle.text = isChinese ? "属性增益" : "Ability upgrade";
    }

    void InitBuffs()
    {
        // The loop starts at 1, so BuffType value 0 gets no entry.
        for (int i = 1; i <= 3; i++)
        {
            GameObject buffIns = Instantiate(buffProty, Parent);
            buffIns.GetComponent<BuffProty>().InitWithInfo((BuffType)i);
        }
    }

    public void OnClickBack()
    {
        Destroy(gameObject);
    }
}
