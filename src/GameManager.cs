/*
 * Runs a solitaire round in which a card of range 13 goes to the target pile alone, and other
 * cards go there in pairs whose ranges sum to 13. The stock (pack) deals one card at a time onto a
 * waste pile (place). Clicks arrive through CheckCardOpen, which selects, pairs or deals cards,
 * records each move as a GameEvent in History, and keeps CurrentCard as the pending selection
 * between clicks. A table card counts as free only when no other table card lies more than 0.1
 * lower and within CardWidth horizontally; IsThereMoves, Hint and CheckCardLock share that test
 * and the same search order. CheckWin ends the round on an empty table or, once the stock is
 * spent, offers the no-moves dialog, while the remaining methods drive the timer, stock flips and
 * their reversal, and face-down cards in the close mode.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {
    /// <summary>
    /// Set in both OnEnable and Start; OnEnable runs first, so the reference is ready before this
    /// object's Start and is re-pointed whenever a manager is enabled again.
    /// </summary>
    public static GameManager instance = null;
    /// <summary>
    /// Карта для отображения
    /// </summary>
    public CardInformation CurrentCard;
    /// <summary>
    /// Стол, левая часть игры
    /// </summary>
    public GameObject table;
    /// <summary>
    /// Колода, правый верхний угол
    /// </summary>
    public GameObject pack;
    /// <summary>
    /// Игровое поле, средняя верхняя часть игры
    /// </summary>
    public GameObject place;
    /// <summary>
    /// Поле целей, справа
    /// </summary>
    public GameObject target;
    /// <summary>
    /// Звук открывания карты
    /// </summary>
    public AudioClip CardSound;
    /// <summary>
    /// Диалог выигрыша
    /// </summary>
    public GameObject WinDialog;
    /// <summary>
    /// Звук выигрыша
    /// </summary>
    public AudioClip WinSound;
    /// <summary>
    /// Диалог проигрыша
    /// </summary>
    public GameObject LoseDialog;
    /// <summary>
    /// Звук проигрыша
    /// </summary>
    public AudioClip LoseSound;
    /// <summary>
    /// Таймер
    /// </summary>
    public GameObject TimerObject;
    /// <summary>
    /// Покупка подсказок
    /// </summary>
    public GameObject BuyHintsDialog;
    /// <summary>
    /// Нет ходов
    /// </summary>
    public GameObject NoMovesDialog;

    /// <summary>
    /// Ширина карты
    /// </summary>
    public float CardWidth;
    /// <summary>
    /// Высота карты
    /// </summary>
    public float CardHeight;
    /// <summary>
    /// Цвет карты при указании
    /// </summary>
    public Color32 HintColor = new Color32(180, 180, 180, 255);
    /// <summary>
    /// Первая карта для подсказки
    /// </summary>
    [HideInInspector]
    public SpriteRenderer srHintFirst = null;
    /// <summary>
    /// Static, so it outlives scene reloads and counts game starts across rounds; Start resets it
    /// to 0 only when an ad is actually shown.
    /// </summary>
    private static int StartsSinceReclame = 0;
    /// <summary>
    /// Per-instance flag that lets the no-moves dialog appear at most once per game; it is set
    /// inside ShowNoMovesDialog after the 0.5 s delay, not when CheckWin schedules the dialog.
    /// </summary>
    private bool NoMovesShowed = false;
    /// <summary>
    /// Goes from 1 to 2 to 3 as the stock runs down to a single child, so EnableLast runs at most
    /// twice per game. CheckWin reads 3 as no reopenings left.
    /// </summary>
    private int reopen_count = 1;
    // Use this for initialization
    void Start () {
        instance = this;
        // GetInt returns 0 for a missing key, so with no saved choice the game is untimed and
        // open.
        Settings.IsTimeGame = (PlayerPrefs.GetInt("TYPE_TIME") == 1);
        Settings.IsCloseGame = (PlayerPrefs.GetInt("TYPE_GAME") == 1);

        if (Settings.IsTimeGame)
        {
            TimerObject.SetActive(true);
        }
        else
        {
            TimerObject.SetActive(false);
        }
        // Every third start shows an ad: starts 1 and 2 only count, and start 3 shows the ad and
        // resets the counter to 0. If ShowReclame has no instance, the counter keeps growing and
        // the ad shows on the next start that has one.
        StartsSinceReclame++;
        if (StartsSinceReclame >= 3)
        {
            if (ShowReclame.instance != null)
            {
                StartsSinceReclame = 0;
                ShowReclame.instance.Show();
            }
        }
	}
    void OnEnable()
    {
        instance = this;
    }
    /// <summary>
    /// Starts the countdown on TimerObject's TimerScript; with no TimerObject assigned it only logs
    /// a message.
    /// </summary>
    public void StartTimer()
    {
        if (TimerObject != null)
        {
            TimerObject.GetComponent<TimerScript>().StartTimer();
        }
        else
        {
            print("Timer is null");
        }
    }
    /// <summary>
    /// Handles a click on a card and returns true only when a card moved, either dealt from the
    /// stock or sent to target. A first click selects a card, or sends a 13 straight to target. A
    /// second click on the same card deselects it, and a second click on a card whose range sums to
    /// 13 with it sends both cards to target.
    /// </summary>
    public bool CheckCardOpen(CardInformation other)
    {
        // Any hint tint left on srHintFirst is cleared first, even when the click is then refused.
        if (srHintFirst != null)
        {
            srHintFirst.color = Color.white;
            srHintFirst = null;
        }
        // Every click is refused while any card tagged card has a CardBeautyMove that has not
        // reached its end, so the positions and parents read below are settled.
        GameObject[] arCardAnim = GameObject.FindGameObjectsWithTag("card");
        foreach (GameObject card in arCardAnim)
        {
            if (card.GetComponent<CardBeautyMove>())
            {
                if (!card.GetComponent<CardBeautyMove>().MovedEnd)
                {
                    return false;
                }
            }
        }
        if (other.IsPack)
        {
            // Only the top stock card may be dealt: any pack card with a larger PackNumber rejects
            // the click, e.g. with PackNumbers 3, 5 and 7 only 7 opens. Children without
            // CardInformation are skipped.
            for (int i = 0; i < pack.transform.childCount; i++)
            {
                Transform child = pack.transform.GetChild(i);
                if (!child.GetComponent<CardInformation>())
                {
                    continue;
                }
                if (other.PackNumber < child.GetComponent<CardInformation>().PackNumber)
                    return false;
            }
            if (AudioScript.instance != null)
            {
                AudioScript.instance.PlaySound(CardSound);
            }
            // The event captures the card's position, parent and flags before any of them change
            // below.
            GameEvent ge = new GameEvent();
            ge.FirstCard = other;
            ge.FirstStartPosition = other.transform.position.Copy();
            ge.FirstParent = other.transform.parent;
            ge.FirstIsPack = other.IsPack;
            ge.FirstIsPlace = other.IsPlace;
            GetComponent<History>().Save(ge);

            other.GetComponent<CardClosed>().Open();
            // The dealt card flies to 0.1 in front of the current top of place in z, so place must
            // already hold at least one child.
            Vector3 position = place.transform.GetChild(place.transform.childCount - 1).position;
            position.z -= 0.1f;
            other.gameObject.GetComponent<CardBeautyMove>().Move(position, 20.0f);
            // With IsPack false and IsPlace true, later clicks on this card take the selection
            // branch instead of the dealing branch.
            other.IsPack = false;
            other.gameObject.transform.SetParent(place.transform);
            other.IsPlace = true;

            

            if (CurrentCard != null)
            {
                CurrentCard.GetComponent<SpriteRenderer>().color = Color.white;
                CurrentCard = null;
            }
            // Read after the card was reparented to place, so this counts what is left in pack
            // without the dealt card.
            if (pack.transform.childCount == 1)
            {
                if (reopen_count < 3)
                {
                    reopen_count++;
                    pack.GetComponent<CardPack>().EnableLast();
                }
            }
            return true;
        } 
        else
        {
            bool isLast = false;
            if (CurrentCard == null)
            {
                // A covered table card cannot be selected. The test is the same free-card rule as
                // CheckCardLock and is skipped for place cards and in the close mode.
                if (!Settings.IsCloseGame && !other.IsPlace)
                {
                    for (int i = 0; i < table.transform.childCount; i++)
                    {
                        Transform child = table.transform.GetChild(i);
                        if (child.transform.position.y < other.transform.position.y - 0.1f)
                        {
                            if (Mathf.Abs(child.transform.position.x - other.transform.position.x) < CardWidth)
                            {
                                return false;
                            }
                        }
                    }
                }
                
                CurrentCard = other;

                // A 13 needs no partner, so it moves to target at once and the selection is
                // cleared again.
                if (CurrentCard.range == 13)
                {
                    GameEvent ge = new GameEvent();
                    ge.FirstCard = CurrentCard;
                    ge.FirstStartPosition = CurrentCard.transform.position.Copy();
                    ge.FirstParent = CurrentCard.transform.parent;
                    ge.FirstIsPack = CurrentCard.IsPack;
                    ge.FirstIsPlace = CurrentCard.IsPlace;
                    if (CurrentCard.IsPlace)
                    {
                        // Counted before the reparent below, so 1 means the moving card is the
                        // last one on place; the event then goes to CardPack.OpenLastCard instead
                        // of being saved to History here.
                        if (place.transform.childCount == 1)
                        {
                            isLast = true;
                        }
                    }
                    Vector3 position = target.transform.position;
                    // Each card on target sits 0.1 nearer in z than the one below, e.g. with 4
                    // cards already there the new one goes to target's z minus 0.4.
                    position.z -= 0.1f * target.transform.childCount;
                    CurrentCard.GetComponent<CardBeautyMove>().Move(position, 10.0f);
                    CurrentCard.transform.SetParent(target.transform);
                    CurrentCard.IsTarget = true;
                    CurrentCard.IsPlace = false;
                    CurrentCard = null;
                    if (isLast)
                    {
                        pack.GetComponent<CardPack>().OpenLastCard(ge);
                    }
                    else
                    {
                        GetComponent<History>().Save(ge);
                    }
                    return true;
                }
                // A selected card that is not a 13 is tinted HintColor and the click returns
                // false.
                CurrentCard.GetComponent<SpriteRenderer>().color = HintColor;
            }
            else
            {
                
                // Clicking the selected card again deselects it and returns false.
                if (CurrentCard == other)
                {
                    CurrentCard.GetComponent<SpriteRenderer>().color = Color.white;
                    CurrentCard = null;
                } 
                else if (Mathf.Abs(CurrentCard.range + other.range) == 13)
                {
                    // Only the second card is checked for cover here, because the selected card
                    // passed that check when it was picked.
                    if (!Settings.IsCloseGame && !other.IsPlace)
                    {
                        for (int i = 0; i < table.transform.childCount; i++)
                        {
                            Transform child = table.transform.GetChild(i);
                            if (child.transform.position.y < other.transform.position.y - 0.1f)
                            {
                                if (Mathf.Abs(child.transform.position.x - other.transform.position.x) < CardWidth)
                                {
                                    return false;
                                }
                            }
                        }
                    }

                    // If either card of the pair comes from place and place holds just one card,
                    // the event goes to the stock's last-card handling instead of History.
                    if (CurrentCard.IsPlace || other.IsPlace)
                    {
                        if (place.transform.childCount == 1)
                        {
                            isLast = true;
                        }
                    }
                    if (AudioScript.instance)
                    {
                        AudioScript.instance.PlaySound(CardSound);
                    }

                    GameEvent ge = new GameEvent();
                    ge.FirstCard = CurrentCard;
                    ge.FirstStartPosition = CurrentCard.transform.position.Copy();
                    ge.FirstParent = CurrentCard.transform.parent;
                    ge.FirstIsPack = CurrentCard.IsPack;
                    ge.FirstIsPlace = CurrentCard.IsPlace;
                    ge.SecondCard = other;
                    ge.SecondStartPosition = other.transform.position.Copy();
                    ge.SecondParent = other.transform.parent;
                    ge.SecondIsPack = other.IsPack;
                    ge.SecondIsPlace = other.IsPlace;

                    Vector3 position = target.transform.position;
                    position.z -= 0.1f * target.transform.childCount;
                    CurrentCard.GetComponent<CardBeautyMove>().Move(position, 10.0f);
                    CurrentCard.GetComponent<SpriteRenderer>().color = Color.white;
                    CurrentCard.gameObject.transform.SetParent(target.transform);
                    CurrentCard.IsTarget = true;
                    CurrentCard.IsPlace = false;
                    // The second card of the pair lands 0.1 in front of the first.
                    position.z -= 0.1f;
                    other.GetComponent<CardBeautyMove>().Move(position, 10.0f);
                    other.gameObject.transform.SetParent(target.transform);
                    other.IsTarget = true;
                    other.IsPlace = false;
                    CurrentCard = null;
                    if (isLast)
                    {
                        pack.GetComponent<CardPack>().OpenLastCard(ge);
                    }
                    else
                    {
                        GetComponent<History>().Save(ge);
                    }
                    return true;
                }
            }
        }
        // Reached after a plain selection, a deselect, or a second card that does not sum to 13
        // with the selected one; in that last case the selection stays.
        return false;
    }
    /// <summary>
    /// Checks for the end of a round and returns right after a win, so the no-moves check never
    /// runs on an empty table.
    /// </summary>
    public void CheckWin()
    {
        if (table != null)
        {
            if(table.transform.childCount == 0)
            {
                Settings.WinGame();
                // The dialog is parented to the object named CanvasUI, which must exist in the
                // scene, then set to unit scale at local z −10.
                GameObject go_win = (GameObject)Instantiate(WinDialog, new Vector3(0, 1, -20), Quaternion.identity);
                GameObject canvas = GameObject.Find("CanvasUI");
                go_win.transform.SetParent(canvas.transform);
                go_win.transform.localScale = Vector3.one;
                go_win.transform.localPosition = new Vector3(0, 0, -10);
                if (AudioScript.instance != null)
                {
                    AudioScript.instance.PlaySound(WinSound);
                }
                TimerObject.GetComponent<TimerScript>().StopTimer();
                // The analytics label combines both modes, e.g. a close, untimed game logs
                // game_close_notime.
                string code = "game";
                if (Settings.IsCloseGame)
                {
                    code += "_close";
                }
                else
                {
                    code += "_open";
                }
                if (Settings.IsTimeGame)
                {
                    code += "_time";
                }
                else
                {
                    code += "_notime";
                }
                CGoogleAnalytics.LogEvent("GAME", code, "WIN_GAME", 1);
                return;
            }
        }
        // No moves is judged only when the dialog has not been shown yet, the stock is down to one
        // inactive child and reopen_count has reached 3. The dialog then appears after 0.5 s
        // through Invoke, which finds ShowNoMovesDialog by name, so renaming that method breaks
        // it.
        if (!NoMovesShowed)
        {
            if(pack.transform.childCount == 1)
            {
                if (!pack.transform.GetChild(0).gameObject.activeSelf)
                {
                    if (reopen_count == 3)
                    {
                        if (!IsThereMoves())
                        {
                            Invoke("ShowNoMovesDialog", 0.5f);
                            return;                           
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Shows the no-moves dialog under CanvasUI and sets NoMovesShowed so CheckWin does not
    /// schedule it again.
    /// </summary>
    private void ShowNoMovesDialog()
    {
        GameObject canvas = GameObject.Find("CanvasUI");
        GameObject dialog = (GameObject)Instantiate(NoMovesDialog, new Vector3(0, 0, -20), Quaternion.identity);
        dialog.transform.SetParent(canvas.transform);
        dialog.transform.localScale = Vector3.one;
        NoMovesShowed = true;
    }
    /// <summary>
    /// Returns true when a move exists, checked in this order: a face-up free 13 on the table; a
    /// face-up pair of table cards summing to 13, both free; a 13 on top of place; a face-up free
    /// table card summing to 13 with the top of place. The stock is not considered, and in the
    /// close mode a face-up card counts as free without a cover test.
    /// </summary>
    private bool IsThereMoves()
    {
        // Children are scanned from the last index down, and each is paired only with lower
        // indices, so every pair is tried once; with children 0..3, child 3 meets 2, 1 and 0, and
        // child 2 meets 1 and 0.
        for (int i = table.transform.childCount - 1; i >= 0; i--)
        {
            Transform child = table.transform.GetChild(i);
            if (child.GetComponent<CardInformation>().range == 13 && !child.GetComponent<CardClosed>().IsClosed)
            {
                if (Settings.IsCloseGame)
                {
                    return true;
                }
                else
                {
                    if (CheckCardLock(child.GetComponent<CardInformation>()))
                    {
                        return true;
                    }
                }
            }
            else if (child.GetComponent<CardClosed>())
            {
                if (!child.GetComponent<CardClosed>().IsClosed)
                {
                    for (int j = i - 1; j >= 0; j--)
                    {
                        Transform child_j = table.transform.GetChild(j);
                        if (!child_j.GetComponent<CardClosed>().IsClosed)
                        {
                            if (child.GetComponent<CardInformation>().range + child_j.GetComponent<CardInformation>().range == 13)
                            {
                                if (Settings.IsCloseGame)
                                {
                                    return true;
                                }
                                if (CheckCardLock(child.GetComponent<CardInformation>()) && CheckCardLock(child_j.GetComponent<CardInformation>()))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
        }
        // The top of place is its last child, so place must not be empty here.
        Transform child_place = place.transform.GetChild(place.transform.childCount - 1);
        if (child_place.GetComponent<CardInformation>().range == 13 && !child_place.GetComponent<CardClosed>().IsClosed)
        {
            return true;
        }
        for (int i = table.transform.childCount - 1; i >= 0; i--)
        {
            Transform child = table.transform.GetChild(i);
            if (child.GetComponent<CardClosed>())
            {
                if (!child.GetComponent<CardClosed>().IsClosed)
                {
                    if (child.GetComponent<CardInformation>().range + child_place.GetComponent<CardInformation>().range == 13)
                    {
                        if (Settings.IsCloseGame)
                        {
                            return true;
                        }
                        if (CheckCardLock(child.GetComponent<CardInformation>()))
                        {
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Ends a timed round as lost: shows LoseDialog under CanvasUI, plays LoseSound and logs a
    /// label built like the win label, e.g. lose_open_time.
    /// </summary>
    public void TimeOver()
    {
        GameObject dialog = (GameObject)Instantiate(LoseDialog, new Vector3(0, 1, -20), Quaternion.identity);
        GameObject canvas = GameObject.Find("CanvasUI");
        dialog.transform.SetParent(canvas.transform);
        dialog.transform.localScale = Vector3.one;
        dialog.transform.localPosition = new Vector3(0, 0, -10);

        if (AudioScript.instance != null)
        {
            AudioScript.instance.PlaySound(LoseSound);
        }
        string code = "lose";
        if (Settings.IsCloseGame)
        {
            code += "_close";
        }
        else
        {
            code += "_open";
        }
        if (Settings.IsTimeGame)
        {
            code += "_time";
        }
        else
        {
            code += "_notime";
        }
        CGoogleAnalytics.LogEvent("GAME", code, "LOSE_GAME", 1);
    }
    /// <summary>
    /// With no hints left, opens the buy dialog instead. Otherwise finds the first move in the same
    /// order as IsThereMoves and animates its one or two cards; HintPressed is called only when a
    /// move is found. A table holding exactly one card gets no hint.
    /// </summary>
    public void Hint()
    {
        if (HintSctipt.instance.GetHints() == 0)
        {
            GameObject canvas = GameObject.Find("CanvasUI");
            GameObject dialog = (GameObject)Instantiate(BuyHintsDialog, new Vector3(0, 0, -20), Quaternion.identity);
            dialog.transform.SetParent(canvas.transform);
            dialog.transform.localScale = Vector3.one;
        }
        else
        {
            if (table.transform.childCount != 1)
            {
                for (int i = table.transform.childCount - 1; i >= 0; i--)
                {
                    Transform child = table.transform.GetChild(i);
                    if (child.GetComponent<CardInformation>().range == 13 && !child.GetComponent<CardClosed>().IsClosed)
                    {
                        if (Settings.IsCloseGame)
                        {
                            if (HintSctipt.instance)
                            {
                                HintSctipt.instance.HintPressed();
                            }
                            child.GetComponent<CardInformation>().HintAnimation();
                            return;
                        }
                        if (CheckCardLock(child.GetComponent<CardInformation>()))
                        {
                            if (HintSctipt.instance)
                            {
                                HintSctipt.instance.HintPressed();
                            }
                            child.GetComponent<CardInformation>().HintAnimation();
                            return;
                        }
                    }
                    else if (child.GetComponent<CardClosed>())
                    {
                        if (!child.GetComponent<CardClosed>().IsClosed)
                        {
                            for (int j = i - 1; j >= 0; j--)
                            {
                                Transform child_j = table.transform.GetChild(j);
                                if (!child_j.GetComponent<CardClosed>().IsClosed)
                                {
                                    if (child.GetComponent<CardInformation>().range + child_j.GetComponent<CardInformation>().range == 13)
                                    {
                                        if (Settings.IsCloseGame)
                                        {
                                            if (HintSctipt.instance)
                                            {
                                                HintSctipt.instance.HintPressed();
                                            }
                                            child.GetComponent<CardInformation>().HintAnimation();
                                            child_j.GetComponent<CardInformation>().HintAnimation();
                                            return;
                                        }
                                        if (CheckCardLock(child.GetComponent<CardInformation>())
                                            && CheckCardLock(child_j.GetComponent<CardInformation>()))
                                        {
                                            if (HintSctipt.instance)
                                            {
                                                HintSctipt.instance.HintPressed();
                                            }
                                            child.GetComponent<CardInformation>().HintAnimation();
                                            child_j.GetComponent<CardInformation>().HintAnimation();
                                            return;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // The top of place is tried alone as a 13, then against each face-up table card.
                Transform child_place = place.transform.GetChild(place.transform.childCount - 1);
                if (child_place.GetComponent<CardInformation>().range == 13 && !child_place.GetComponent<CardClosed>().IsClosed)
                {
                    if (HintSctipt.instance)
                    {
                        HintSctipt.instance.HintPressed();
                    }
                    child_place.GetComponent<CardInformation>().HintAnimation();
                }
                else
                {
                    for (int i = table.transform.childCount - 1; i >= 0; i--)
                    {
                        Transform child = table.transform.GetChild(i);
                        if (child.GetComponent<CardClosed>())
                        {
                            if (!child.GetComponent<CardClosed>().IsClosed)
                            {
                                if (child.GetComponent<CardInformation>().range + child_place.GetComponent<CardInformation>().range == 13)
                                {
                                    if (Settings.IsCloseGame)
                                    {
                                        if (HintSctipt.instance)
                                        {
                                            HintSctipt.instance.HintPressed();
                                        }
                                        child.GetComponent<CardInformation>().HintAnimation();
                                        child_place.GetComponent<CardInformation>().HintAnimation();
                                        return;
                                    }
                                    if (CheckCardLock(child.GetComponent<CardInformation>()))
                                    {
                                        if (HintSctipt.instance)
                                        {
                                            HintSctipt.instance.HintPressed();
                                        }
                                        child.GetComponent<CardInformation>().HintAnimation();
                                        child_place.GetComponent<CardInformation>().HintAnimation();
                                        return;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Returns true when no other table card lies more than 0.1 below the card and less than
    /// CardWidth away horizontally. With CardWidth 1 and the card at (0, 2), a card at (0.6, 1.5)
    /// blocks it, but cards at (1.2, 1.5) or (0.6, 1.95) do not. The card itself is skipped; it is
    /// never 0.1 below itself, so the unskipped loops in CheckCardOpen agree.
    /// </summary>
    private bool CheckCardLock(CardInformation card)
    {
        for (int i = table.transform.childCount - 1; i >= 0; i--)
        {
            CardInformation card2 = table.transform.GetChild(i).GetComponent<CardInformation>();
            if (card2 == card)
            {
                continue;
            }
            if (card2.transform.position.y < card.transform.position.y - 0.1f)
            {
                if (Mathf.Abs(card2.transform.position.x - card.transform.position.x) < CardWidth)
                {
                    return false;
                }
            }
        }
        return true;
    }
    /// <summary>
    /// Flips the waste back into the stock: clears any selection, saves an IsFlipPack event first,
    /// then walks CardPack.cards from the end. The first card found on place (highest index) stays
    /// there. Every other place card is closed, reparented to pack and set at the pack position
    /// with z lowered 0.1 per index, e.g. index 3 at −0.3, so higher indices lie in front.
    /// </summary>
    public void RestorePackCards()
    {
        if (CurrentCard)
        {
            CurrentCard.GetComponent<SpriteRenderer>().color = Color.white;
            CurrentCard = null;
        }
        GameEvent ge = new GameEvent();
        ge.IsFlipPack = true;
        GetComponent<History>().Save(ge);

        System.Collections.Generic.List<GameObject> cards = pack.GetComponent<CardPack>().cards;
        bool is_first = false;
        for(int i=cards.Count-1; i>=0; i--)
        {
            CardInformation card = cards[i].GetComponent<CardInformation>();
            if (card.IsPlace)
            {
                if (!is_first)
                {
                    is_first = true;
                    continue;
                }
                card.IsPack = true;
                card.IsPlace = false;
                card.GetComponent<CardClosed>().Close();
                card.transform.SetParent(pack.transform);
                Vector3 pos = pack.transform.position;
                pos.z -= i * 0.1f;
                card.transform.position = pos;
            }
        }
    }
    /// <summary>
    /// Reverses a flip: each card in CardPack.cards still marked IsPack is opened and moved to
    /// place, with z lowered by 0.1 times (Count − i). With 5 cards, index 4 goes to −0.1 and index
    /// 0 to −0.5, so lower indices end in front.
    /// </summary>
    public void HistoryRestorePackCards()
    {
        // Re-enables the last stock card. reopen_count stays: it rose when the stock ran down,
        // which this undo does not reverse.
        pack.GetComponent<CardPack>().EnableLast();
        System.Collections.Generic.List<GameObject> cards = pack.GetComponent<CardPack>().cards;
        for (int i = cards.Count - 1; i >= 0; i--)
        {
            if (cards[i].GetComponent<CardInformation>())
            {
                CardInformation card = cards[i].GetComponent<CardInformation>();
                if (card.IsPack)
                {
                    card.IsPack = false;
                    card.IsPlace = true;
                    card.GetComponent<CardClosed>().Open();
                    card.transform.SetParent(place.transform);
                    Vector3 pos = place.transform.position;
                    pos.z -= (cards.Count - i) * 0.1f;
                    card.transform.position = pos;
                }
            }
        }
    }
    /// <summary>
    /// Close mode only. Turns face up each table card that no later sibling covers; covering means
    /// a y difference above 0.1 in either direction and a horizontal distance below CardWidth. The
    /// last child is always opened, and this method never closes a card.
    /// </summary>
    public void OpenCards()
    {
        if (!Settings.IsCloseGame)
        {
            return;
        }
        for (int i = 0; i < table.transform.childCount; i++)
        {
            bool is_open = true;
            CardInformation card = table.transform.GetChild(i).GetComponent<CardInformation>();
            if (i == table.transform.childCount - 1)
            {
                card.GetComponent<CardClosed>().Open();
                break;
            }
            for (int j = i + 1; j < table.transform.childCount; j++)
            {
                CardInformation card2 = table.transform.GetChild(j).GetComponent<CardInformation>();
                if (Mathf.Abs(card2.transform.position.y - card.transform.position.y) > 0.1f)
                {
                    if (Mathf.Abs(card2.transform.position.x - card.transform.position.x) < CardWidth)
                    {
                        is_open = false;
                        break;
                    }
                }
            }
            if (is_open)
            {
                card.GetComponent<CardClosed>().Open();
            }
        }
    }
    /// <summary>
    /// Close mode only. Turns face down each table card that a later sibling lies more than 0.1
    /// below and within CardWidth of; uncovered cards keep their state, except the last child,
    /// which is opened.
    /// </summary>
    public void CloseCards()
    {
        if (!Settings.IsCloseGame)
        {
            return;
        }
        for (int i = 0; i < table.transform.childCount; i++)
        {
            CardInformation card = table.transform.GetChild(i).GetComponent<CardInformation>();
            if (i == table.transform.childCount - 1)
            {
                card.GetComponent<CardClosed>().Open();
                break;
            }
            for (int j = i + 1; j < table.transform.childCount; j++)
            {
                CardInformation card2 = table.transform.GetChild(j).GetComponent<CardInformation>();
                if (card2.transform.position.y < card.transform.position.y - 0.1f)
                {
                    if (Mathf.Abs(card2.transform.position.x - card.transform.position.x) < CardWidth)
                    {
                        card.GetComponent<CardClosed>().Close();
                        break;
                    }
                }
            }
        }
    }
}
