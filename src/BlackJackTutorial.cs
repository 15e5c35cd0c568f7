/*
 * Runs a scripted first-play tutorial on the blackjack table, started only if it was never
 * finished and the player has more than 10 money. It raises an overlay panel and places copies of
 * the first chip button and the deal button on it, each marked with a pointing hand. Each copy
 * forwards its click to the real button and then advances currentStep. BlackJackManager reads
 * isTutorialling to deal from GetTutorialCards and calls NextStep from ShowEnd. As a result, step
 * 3 hides the panel during the round, and step 4 closes the tutorial and marks it finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BlackJackTutorial : Singleton<BlackJackTutorial>
{
    public bool isTutorialling { get; private set; }

    [SerializeField] private GameObject PanelTutorial;
    [SerializeField] private Button btnChip1;
    [SerializeField] private Button btnDeal;
    [SerializeField] private GameObject HandProty;

    GameObject currentObj = null;
    int currentStep;

    Coroutine CurrentCoroutine;
    // Use this for initialization
    void Start()
    {
        if (!PlayerData.GetInstance().isBlackJackTutorial && PlayerData.GetInstance()._curMoney > 10)
        {
            CurrentCoroutine = StartCoroutine(StartTutorial());
        }
        else
        {
            PanelTutorial.gameObject.SetActive(false);
            isTutorialling = false;
        }
    }
    protected void OnDestroy()
    {
        if (CurrentCoroutine != null)
        {
            StopCoroutine(CurrentCoroutine);
        }
    }
    IEnumerator StartTutorial()
    {
        PanelTutorial.transform.SetAsLastSibling();
        PanelTutorial.SetActive(true);
        isTutorialling = true;
        currentStep = 0;

        // Waits one card-time before showing the first step.
        yield return new WaitForSeconds(BlackJackManager.TIME_PER_CARD);
        // Cleared so that OnDestroy does not try to stop a coroutine that has already ended.
        CurrentCoroutine = null;
        NextStep();
    }

    // return player card and bank card
    public List<Card> GetTutorialCards()
    {
        // Consumed front-first by the manager: two cards to the player, two to the bank, and one
        // for the bank's first hit.
        List<int> cards = new List<int> { 0,37,46,1,22 };
        List<Card> result = new List<Card>();
        foreach(int i in cards)
        {
            result.Add(new Card(i));
        }
        return result;
    }

    private void OnClickChip1()
    {
        btnChip1.onClick.Invoke();
        NextStep();
    }
    private void OnClickDeal()
    {
        btnDeal.onClick.Invoke();
        NextStep();
    }


    public void NextStep()
    {
        currentStep++;

        // The panel is re-shown on every step; steps 3 and 4 hide it again.
        PanelTutorial.gameObject.SetActive(true);
        if (currentObj != null)
        {
            Destroy(currentObj);
            currentObj = null;
        }
        switch(currentStep)
        {
            case 1:
                Step1();
                break;
            case 2:
                Step2();
                break;
            case 3:
                Step3();
                break;
            case 4:
                Step4();
                break;
        }
    }

    void Step1()
    {
        Button btn = Instantiate(btnChip1, PanelTutorial.transform);
        btn.transform.position = btnChip1.transform.position;
        // Silences the copy's first serialized click handler. OnClickChip1 then fires the real
        // button's handlers once before advancing.
        btn.onClick.SetPersistentListenerState(0, UnityEngine.Events.UnityEventCallState.Off);
        btn.onClick.AddListener(OnClickChip1);

        AddHand(btn.gameObject);
        currentObj = btn.gameObject;
    }
    void Step2()
    {
        Button btn = Instantiate(btnDeal, PanelTutorial.transform);
        btn.transform.position = btnDeal.transform.position;
        btn.onClick.SetPersistentListenerState(0, UnityEngine.Events.UnityEventCallState.Off);
        // Forced interactable so the deal copy can be pressed regardless of the real button's
        // current state.
        btn.GetComponent<btnGray>().CustomInteract = true;
        btn.onClick.AddListener(OnClickDeal);

        AddHand(btn.gameObject);
        currentObj = btn.gameObject;
    }
    void Step3()
    {
        PanelTutorial.gameObject.SetActive(false);
    }
    void Step4()
    {
        PanelTutorial.gameObject.SetActive(false);
        isTutorialling = false;
        PlayerData.GetInstance().SetBlackJackTutorialFinish();
    }
    void AddHand(GameObject entity)
    {
        GameObject obj = Instantiate(HandProty, entity.transform);
        // Places the hand 50 units right of and 50 units below the button's pivot.
        obj.transform.localPosition = new Vector3(50, -50);
    }

}
