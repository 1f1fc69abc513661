using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class Universe : MonoBehaviour {
    public static Universe instance;

    public List<GameObject> eggs = new List<GameObject>();
    public int countOfEggsOnLevel;
    [HideInInspector]
    public int popiedEggs;
    public int countOfArrows;
    [HideInInspector]
    public bool preWin;
    [HideInInspector]
    public bool isWin;
    [HideInInspector]
    public bool isLose;
    [HideInInspector]
    public bool isRevive;
    [HideInInspector]
    public bool isAlarmy;
    [HideInInspector]
    public bool isDoings;
    [HideInInspector]
    public bool canTap;
    [HideInInspector]
    public int tutorialQue;
    [HideInInspector]
    public bool firstTap;
    public int coinsWin = 3;
    private bool checkeggs;
    public GameObject coin_fx;
    public GameObject platform;
    public GameObject confetti;
    public GameObject tutorial;
    public List<GameObject> tutorialslds = new List<GameObject>();
    void Awake ()
    {

        DontDestroyOnLoad(gameObject);
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
        SetTutorial();
    }
    void SetTutorial()
    {
        if(tutorialslds.Count> 0)
        {
            for(int i = 0; i < tutorialslds.Count; i++)
            {
                tutorialslds[i].SetActive(false);
            }
            tutorialslds[tutorialQue].SetActive(true);
        }
    }

    // Use this for initialization
    void Start () {
   
    }

    public void MakePop()
    {
        
            firstTap = true;
            if (countOfArrows > 0)
            {
                countOfArrows--;
            }
            else
            {
                isLose = true;
            }
        
    }
    void SetCanTap()
    {
        canTap = true;
    }

    void CheckEgges()
    {
        if(!checkeggs)
        {
            countOfEggsOnLevel = eggs.Count;
            checkeggs = true;
        }
    }
    // Update is called once per frame
    void Update () {
        CheckEgges();
        CheckWin();
        CheckLose();
	
	}
    void CheckWin()
    {
        if (popiedEggs == countOfEggsOnLevel)
        {
            isWin = true;
        }
    }
    void CheckLose()
    {
        if (!isWin)
        {
            if (isLose)
            {
                StartCoroutine(RevivePanel());
            }
        }
    }
    IEnumerator RevivePanel()
    {
        if (GameManager.instance.couldRevive)
        {
            if (!isRevive)
            {
                isRevive = true;
                WindowManager.instance.ShowWindow("Revive");
            }
            else
            {
                DoLose();
            }
        }
        else {
            yield return new WaitForSeconds(1.5f);
            DoLose();
           
        }
    }
    bool isCoin;
    void CoinFX()
    {
        if (!isCoin)
        {
            isCoin = true;
            GameObject coin = (GameObject)Instantiate(coin_fx);
            coin.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height - 100, 10));
            Destroy(coin, 2);
            WindowManager.instance.CoinsCount(coinsWin);
            StartCoroutine(DoWinIE());

        }
    }
    IEnumerator DoWinIE()
    {
        yield return new WaitForSeconds(2f);
        DoWin();
    }
    public void DoWin()
    {
        WindowManager.instance.ParseAndAddData("addCoins", coinsWin.ToString());
        WindowManager.instance.ParseAndAddData("isPlayedBefore", "yes");
        WindowManager.instance.ParseAndAddData("countOfLevel", GameManager.instance.countOfLevel.ToString());
        WindowManager.instance.ShowWindow("Win");
        
    }

    void RestartLevel()
    {
        GameManager.instance.RestartLevel();
    }
    void DoLose()
    {
        WindowManager.instance.ShowWindow("Lose");
    }
}
