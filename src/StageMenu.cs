/*
 * Drives the horizontally scrolling tale-selection screen. It has one page per tale, a row of
 * toggles, left and right arrows, and EasyTouch swipe gestures that drag the page strip. Awake
 * fixes how many pages exist, and Start and every Show rebuild each page's locked or open look
 * from star totals and bought tales. Every page change goes through DoTween, which tweens the
 * strip and resyncs the toggles and arrows. Two timed flags gate input: canSwipe drops for half a
 * second after each action, and canClickButton drops while a finger drags and returns half a
 * second after a tween starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StageMenu :Menu {
	public Animator ani;
	/// <summary>
	/// Page strip that DoTween and On_Swipe move; page n sits at a local x of minus WW times n.
	/// </summary>
	public GameObject stageMenu;
    public GameObject leftButton;
    public GameObject rightButton;
    public GameObject buttoNoAds;

    public List<GameObject> toggles = new List<GameObject>();
    public List<GameObject> stages = new List<GameObject>();
    /// <summary>
    /// Index of the shown page. MoveLeft and MoveRight keep it between 0 and countOfStages, while
    /// BT_Toggle sets it directly from its argument.
    /// </summary>
    public int curToggle = 0;

    float coef = 1f;
    /// <summary>
    /// Tween duration in seconds. On_Swipe overwrites it from the drag length, and the new value
    /// also applies to later button-driven tweens.
    /// </summary>
    public float time = 1f;
    /// <summary>
    /// Width of one page in design units, used both as the page step and as the scale for swipe
    /// thresholds.
    /// </summary>
    public int WW = 800; //ширина экрана в Unity
    bool canSwipeManual = true;
    /// <summary>
    /// Screen pixels per design unit, set in OnEnable; gesture positions are divided by it so they
    /// can be compared with WW.
    /// </summary>
    float coefScreen = 1f;
    bool canClickButton = true;

    /// <summary>
    /// Index of the last page, not a page count: pages 0 through countOfStages are shown, so a
    /// value of 4 means five pages.
    /// </summary>
    public int countOfStages = 0;
    public bool canSwipe;

    void Start() 
    {
        CheckToggles();
        InitStages();

        buttoNoAds.SetActive(false);
	}

    /// <summary>
    /// Runs before Start, so the page index is fixed before CheckToggles and InitStages walk the
    /// lists. Both toggles and stages need at least countOfStages + 1 entries.
    /// </summary>
    void Awake()
    {
        // When the stored value is 1, the pages are one per entry of starsForOpenStage plus the
        // final page; otherwise the last index is 4.
        if (Progress.LoadLevel(1, 10, "open") == 1)
        {
            countOfStages = GameManager.instance.starsForOpenStage.Count;
        }
        else
        {
            countOfStages = 4;
        }

        for (int i = 0; i < toggles.Count; i++)
        {
            if (i <= countOfStages)
                toggles[i].SetActive(true);
            else
                toggles[i].SetActive(false);
        }

        for (int i = 0; i < stages.Count; i++)
        {
            if (i <= countOfStages)
                stages[i].SetActive(true);
            else 
                stages[i].SetActive(false);
        }
    }


    public void BT_Facebook()
    {        
        GameManager.instance.SoundClick();
        LinksManager.Facebook();
    }
    public void BT_Twitter()
    {        
        GameManager.instance.SoundClick();
        LinksManager.Twitter();
    }

    /// <summary>
    /// Marks only the current toggle as on. It hides the left arrow on page 0 and the right arrow
    /// on the last page, so on page 2 of 0..4 both arrows are visible.
    /// </summary>
    void CheckToggles()
    {
        for (int i = 0; i <= countOfStages; i++)
        {
            if (curToggle == i)
                toggles[i].GetComponent<BToggle>().isOn = true;
            else
                toggles[i].GetComponent<BToggle>().isOn = false;
        }

        if (curToggle == 0)
        {
            leftButton.SetActive(false);
        }
        else
        {
            leftButton.SetActive(true);
        }
        if (curToggle == countOfStages)
        {
            rightButton.SetActive(false);
        }
        else
        {
            rightButton.SetActive(true);
        }
    }

    /// <summary>
    /// Sets each page's look. Every page below the last reads starsForOpenStage at its own index,
    /// so that list needs at least countOfStages entries.
    /// </summary>
    public void InitStages()
    {

        for (int i = 0; i <= countOfStages; i++)
        {
            // Each page before the last is a tale whose star threshold is compared with the total
            // stars.
            if (i != countOfStages)
            { 
                stages[i].GetComponent<Stage>().comingSoon.SetActive(false);
                if (Progress.TotalStars(0) < GameManager.instance.starsForOpenStage[i])
                {
                    // Page i is tale i + 1, matching the tale numbers passed to BT_UnlockTale and
                    // Progress.SetTale. A bought tale opens without the stars, except on page 0,
                    // which stays locked in this branch.
                    if (i > 0 && Progress.GetTale(i + 1))
                    {
                        stages[i].GetComponent<Stage>().locker.SetActive(false);
                        if (stages[i].GetComponent<Stage>().buttonShop != null)
                            stages[i].GetComponent<Stage>().buttonShop.SetActive(false);

                        stages[i].GetComponent<Stage>().comics.SetActive(true);
                        stages[i].GetComponent<Button>().interactable = true;
                        stages[i].GetComponent<Stage>().plateStars.SetActive(false);
                    }
                    else
                    {
                        stages[i].GetComponent<Button>().interactable = false;
                        stages[i].GetComponent<Stage>().plateStars.SetActive(true);
                        stages[i].GetComponent<Stage>().comics.SetActive(true);
                        stages[i].GetComponent<Stage>().locker.SetActive(true);
                        if (stages[i].GetComponent<Stage>().buttonShop != null)
                            stages[i].GetComponent<Stage>().buttonShop.SetActive(true);
                        // Shows progress toward the threshold, e.g. "12/30" for 12 collected stars
                        // against 30 required.
                        stages[i].GetComponent<Stage>().countOfStars.text = Progress.TotalStars(0) + "/" + GameManager.instance.starsForOpenStage[i];

                    }
                }
                else
                {
                    stages[i].GetComponent<Stage>().locker.SetActive(false);
                    if (stages[i].GetComponent<Stage>().buttonShop != null)
                        stages[i].GetComponent<Stage>().buttonShop.SetActive(false);
                    stages[i].GetComponent<Button>().interactable = true;
                    stages[i].GetComponent<Stage>().comics.SetActive(true);
                    stages[i].GetComponent<Stage>().plateStars.SetActive(false);
                }

            }
            else
            {
                // The last page always appears open and clickable, with its header shown and no
                // star counter.
                stages[i].GetComponent<Button>().interactable = true;
                stages[i].GetComponent<Image>().enabled = true;
                stages[i].GetComponent<Stage>().comingSoon.SetActive(false);
                stages[i].GetComponent<Stage>().Header.gameObject.SetActive(true);
                stages[i].GetComponent<Stage>().countOfStars.gameObject.SetActive(false);
                stages[i].GetComponent<Stage>().plateStars.SetActive(false);
                stages[i].GetComponent<Stage>().locker.SetActive(false);
                stages[i].GetComponent<Stage>().comics.SetActive(true);
                if (stages[i].GetComponent<Stage>().buttonShop != null)
                    stages[i].GetComponent<Stage>().buttonShop.SetActive(false);


            }
        }
    }

    /// <summary>
    /// Rebuilds the pages on every Show so unlocks made in other menus appear. It then hides the
    /// shutter and re-enables buttons, which a drag may have left disabled.
    /// </summary>
    public override void Show()
    {
        base.Show();
        ManualUpdate();
        MenuManager.instance.shutter.Hide();
        canClickButton = true;

        MenuManager.instance.HUDMenu.Show();
    }

    public void ManualUpdate() {
		InitStages();
	}

    public void BT_Toggle(int toggle)
    {
        if (canClickButton)
        {            
            StartCoroutine(Canswipe());
            // The click sound plays only on a real page change, but the tween still restarts when
            // the page stays the same.
            if (curToggle != toggle)
            {
                GameManager.instance.SoundClick();
            }
            curToggle = toggle;
            DoTween();
        }
    }

    public void BT_Left()
    {
        if (canClickButton)
        {
            GameManager.instance.SoundClick();
            MoveLeft();
        }
    }

    /// <summary>
    /// At page 0 the tween still runs, which snaps a dragged strip back to the current page;
    /// MoveRight does the same at the last page.
    /// </summary>
    void MoveLeft()
    {        
        StartCoroutine(Canswipe());
        if (curToggle > 0)
        {
            curToggle--;
            DoTween();
        }
        else
        {
            DoTween();
        }
    }
    
    public void BT_Right()
    {
        if (canClickButton)
        {
            MoveRight();
            GameManager.instance.SoundClick();
        }
    }

    void MoveRight()
    {       
        StartCoroutine(Canswipe());
        if (curToggle < countOfStages)
        {
            curToggle++;
            DoTween();
        }
        else
        {
            DoTween();
        }
    }

    /// <summary>
    /// Only tales 2 to 5 map to a store product; any other value just plays the click.
    /// </summary>
    public void BT_UnlockTale(int tale)
    {
        if (canClickButton)
        {
            StartCoroutine(Canswipe());
            GameManager.instance.SoundClick();
            if (tale == 2)
            {
                StoreManager.instance.Buy("World2");
            }
            else if (tale == 3)
            {
                StoreManager.instance.Buy("World3");
            }
            else if (tale == 4)
            {
                StoreManager.instance.Buy("World4");
            }
            else if (tale == 5)
            {
                StoreManager.instance.Buy("World5");
            }

        }
    }

    public void BT_Stage(int stage)
    {
        if (canClickButton)
        {
            StartCoroutine(Canswipe());
            GameManager.instance.SoundClick();
            // Stage 6 opens an external link instead of a level; any other value becomes
            // currentStage.
            if (stage != 6)
            {
                GameManager.instance.currentStage = stage;
                // A stored value of 1 goes through the cartoon. Otherwise the shutter closes, and
                // its callback opens the level menu and hides this one.
                if (Progress.AvailableLevel(stage) == 1)
                {                    
                    BT_Cartoon();
                }
                else
                {
                    MenuManager.instance.shutter.Show(sh_BT_Stage);
                }
            }
            else
            {                               
                LinksManager.Game_2();
            }
        }
    }

    void sh_BT_Stage()
    {
        MenuManager.instance.GetLevelMenu().Show();
        Hide();
    }

    /// <summary>
    /// Music stops at once, but the scene swap waits for the shutter to call t_StartCartoon.
    /// </summary>
    public void BT_Cartoon()
    {
        MenuManager.instance.shutter.Show(t_StartCartoon);
        SoundManager.instance.StopMusic();
        
    }

    void t_StartCartoon()
    {
        Background.Set(GameManager.instance.currentStage);
        GameManager.instance.LoadCartoon();

        MenuManager.instance.cartoonMenu.Show();
        MenuManager.instance.HUDMenu.Hide();
        Hide();
    }

    public void DoTween()
    {
        // Converts the page's local offset to a world x for iTween; for example, page 2 with WW
        // 800 targets a local x of -1600. The duration is coef times time.
        iTween.MoveTo(stageMenu, iTween.Hash("x", transform.TransformPoint(-WW * curToggle, 0, 0).x, "time", coef * 1f * time));
        CheckToggles();
        // Buttons stay blocked until half a second after the tween starts.
        StartCoroutine(CanClickButton());
    }

    public void BT_Back()
    {
        if (canClickButton)
        {
            StartCoroutine(Canswipe());
            GameManager.instance.SoundClick();
            MenuManager.instance.shutter.Show(sh_BT_Back);
        }
    }

    void sh_BT_Back()
    {
        
        Hide();
        MenuManager.instance.HUDMenu.Hide();
        MenuManager.instance.mainMenu.Show();
    }

    public void BT_Shop()
    {
        if (canClickButton)
        {
            StartCoroutine(Canswipe());
            GameManager.instance.SoundClick();
            StoreManager.instance.Buy("noads");
        }
    }

	public void A_Hide()
	{
		Hide();
	}

    /// <summary>
    /// Polls every frame, so the no-ads button hidden in Start reappears unless Progress.Ads is 1.
    /// </summary>
    void Update()
    {
        CheckMenusOnScene();
    }

    void CheckMenusOnScene()
    {
        if (Progress.Ads == 1)
        {
            buttoNoAds.SetActive(false);
        }
        else
        {
            buttoNoAds.SetActive(true);
        }
    }

    void OnDisable()
    {
        UnsubscribeEvent();
    }

    void OnEnable()
    {
        canSwipe = true;
        // For example, a 1600-pixel-wide screen with WW 800 gives 2.
        coefScreen = (float)Screen.width / WW;
        // These subscriptions are paired with removals in OnDisable, so re-enabling the menu does
        // not add the handlers twice.
        EasyTouch.On_Swipe += On_Swipe;
        EasyTouch.On_SwipeStart += On_SwipeStart; //если хотим ловить это событие
        EasyTouch.On_SwipeEnd += On_SwipeEnd; //если хотим ловить это событие
    }
    void UnsubscribeEvent()
    {
        EasyTouch.On_Swipe -= On_Swipe;
        EasyTouch.On_SwipeStart -= On_SwipeStart;
        EasyTouch.On_SwipeEnd -= On_SwipeEnd;
    }

    void On_SwipeStart(Gesture gesture)
    {
    }

    void BT_Return()
    {
        DoTween();
    }

    void On_SwipeEnd(Gesture gesture)
    {

        if (canSwipe && canSwipeManual)
        {
            // Compares the finger's travel, converted to design units, with WW / 2.5. With WW 800
            // and coefScreen 2, a 700-pixel drag gives 350, which is above 320, so the page
            // changes; shorter drags snap back.
            if (Mathf.Abs(gesture.startPosition.x - gesture.position.x) / coefScreen > WW / 2.5f)
            {
                // A finger moving left reveals the next page, so a Left swipe calls MoveRight and
                // a Right swipe calls MoveLeft.
                if (gesture.swipe.ToString() == "Left")
                {
                    MoveRight();
                    StartCoroutine(Canswipe());
                }
                else if (gesture.swipe.ToString() == "Right")
                {
                    MoveLeft();
                    StartCoroutine(Canswipe());
                }
                else
                {
                    BT_Return();
                    StartCoroutine(Canswipe());
                }
            }
            else
            {
                BT_Return();
                StartCoroutine(Canswipe());
            }
        }
    }

    /// <summary>
    /// Blocks swipe handling for half a second. Several actions start it, and each run sets
    /// canSwipe back to true when it ends.
    /// </summary>
    IEnumerator Canswipe()
    {
        canSwipe = false;
        yield return new WaitForSeconds(0.5f);
        canSwipe = true;
    }

    IEnumerator CanClickButton()
    {
        yield return new WaitForSeconds(0.5f);
        canClickButton = true;
    }

    /// <summary>
    /// Makes the strip follow the finger while dragging; the page itself changes only in
    /// On_SwipeEnd.
    /// </summary>
    void On_Swipe(Gesture gesture)
    {
        if (canSwipe && canSwipeManual)
        {
            // Drag offset in design units, positive when the finger moves right.
            float diff = -(gesture.startPosition.x - gesture.position.x) / coefScreen;
            // Damped pull used past the first or last page: the offset is scaled down again and
            // halved. With coefScreen 2, a 400-pixel drag to the right gives a diff of 200 and a
            // changeLim of 50.
            float changeLim = (diff / coefScreen) / 2;

            float dragDistance = (gesture.startPosition.x - gesture.position.x);
            // Longer drags give shorter tweens: 200 pixels with WW 800 gives 0.75 seconds, and any
            // drag of 400 pixels or more is held at 0.5.
            time = (WW - Mathf.Abs(dragDistance)) / WW;
            if (time < 0.5f) time = 0.5f;


            // Buttons stay disabled until DoTween's delayed coroutine restores them.
            canClickButton = false;
            if (gesture.swipe != EasyTouch.SwipeDirection.Other)
            {
                if (diff < WW)
                {
                    if (curToggle == 0)
                    {
                        // Dragging right on the first page pulls the strip by the damped offset,
                        // while dragging left moves it by the full offset; the last-page branch
                        // mirrors this in the other direction.
                        if (dragDistance < 0)
                            stageMenu.transform.localPosition = new Vector3((-WW * curToggle) + changeLim, stageMenu.transform.localPosition.y, stageMenu.transform.localPosition.z);
                        else
                            stageMenu.transform.localPosition = new Vector3((-WW * curToggle) + diff, stageMenu.transform.localPosition.y, stageMenu.transform.localPosition.z);
                    }
                    else if (curToggle == countOfStages)
                    {
                        if (dragDistance > 0)
                            stageMenu.transform.localPosition = new Vector3((-WW * curToggle) + changeLim, stageMenu.transform.localPosition.y, stageMenu.transform.localPosition.z);
                        else
                            stageMenu.transform.localPosition = new Vector3((-WW * curToggle) + diff, stageMenu.transform.localPosition.y, stageMenu.transform.localPosition.z);
                    }
                    else
                    {
                        stageMenu.transform.localPosition = new Vector3((-WW * curToggle) + diff, stageMenu.transform.localPosition.y, stageMenu.transform.localPosition.z);
                    }
                }
            }
        }
    }
}
