/*
 * Runs a Unity Texas Hold'em table. It builds a Holdem.Table with the human at seat 0 and randomly
 * chosen AI players in the other seats, binds each player to a PlayerUI found under uiRoot, and
 * animates dealing, betting, board cards and showdown with iTween and coroutines. Control moves
 * through NextMove. Every action and animation calls it back when it ends, and it either pays a
 * winner, starts the next seat's turn (buttons for the human, a random delay for an AI) or deals
 * the next street, chosen by how many cards seat 0's hand holds. moveCount, turnTimer,
 * communityCards, dealerCoin and playerUIs carry state between these steps, so InitUI must run
 * before MatchStart. After a win, PlayWithInitialize is invoked again five seconds later to build
 * a fresh table.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Unity component that owns the table model and every on-screen seat. All the timing of a hand
/// runs through its coroutines and delayed actions.
/// </summary>
public class Prototype : MonoBehaviour
{
    /// <summary>
    /// Scene references for one seat, filled by InitPlayerUI from fixed child paths under that
    /// seat's root.
    /// </summary>
    [System.Serializable]
    public class PlayerUI
    {
        public Transform root;
        public GameObject player;
        public Text name;
        public Text money;
        public Transform tag;
        public CGFade bet;
        /// <summary>
        /// Target transforms that dealt hole cards fly to; index 0 and 1 match hole cards 0 and 1.
        /// </summary>
        public Transform[] cardSlots;
        /// <summary>
        /// Live card instances for this seat's hole cards, created under GetCardInstanceRoot;
        /// StartGameAnim replaces the array with a new two-element one each deal.
        /// </summary>
        public GameObject[] cards;
        /// <summary>
        /// Face-up card images shown at showdown; index 0 and 1 match hand indices 0 and 1 in the
        /// highlight loop.
        /// </summary>
        public Transform[] showDownCards;
        public PlayerUI()
        {
            ;
        }
    }

    /// <summary>
    /// Pairs a seat's UI with a hole-card index (0 or 1), so the deal coroutine knows which slot to
    /// fly to and which cards entry to fill.
    /// </summary>
    class CardBindData
    {
        public readonly PlayerUI ui;
        public readonly int index;

        public CardBindData(PlayerUI _ui, int _index)
        {
            ui = _ui;
            index = _index;
        }
    }

    /// <summary>
    /// Static, so it is shared by every instance. It sets how many seats are played, and seats from
    /// PlayerAmount up to 8 are shown as invite placeholders.
    /// </summary>
    public static int PlayerAmount;

    public Transform uiRoot;

    /// <summary>
    /// Replaced by a new Table in every PlayWithInitialize; the initial instance only exists until
    /// then.
    /// </summary>
    private Holdem.Table pokerTable = new Holdem.Table();
    /// <summary>
    /// Keyed by player object, so lookups go through pokerTable[index] to find the seat's UI;
    /// cleared and rebuilt by InitPlayerUI.
    /// </summary>
    private Dictionary<Holdem.Player, PlayerUI> playerUIs = new Dictionary<Holdem.Player, PlayerUI>();

    /// <summary>
    /// Starting chip stack for every seat; PlayWithInitialize throws when it is below 1.
    /// </summary>
    public int buyInAmount = 0;

    public GameObject cardPrefab;

    /// <summary>
    /// Seconds a turn timer runs. It also bounds the AI thinking delay, Random.Range(1,
    /// turnDuration - 1), so with 10 the AI acts after 1 to 9 seconds.
    /// </summary>
    public float turnDuration;

    /// <summary>
    /// Fed the pocket cards on the first move, the opponent count on each AI action and the board
    /// after each street; reset at showdown.
    /// </summary>
    private HoldemHand.ChackProbability checkProbability = new HoldemHand.ChackProbability();

    public Text fold;
    public Text check;
    public Text[] call;
    public Text bet;
    public Color btnDisableColor;

    public Transform[] communityCardPos;

    /// <summary>
    /// Board card instances in deal order: the three flop cards, then the turn and the river
    /// appended. Index k is board card k, which ShowDown relies on when it maps hand index j to
    /// communityCards[j - 2].
    /// </summary>
    private List<GameObject> communityCards = new List<GameObject>();

    public Text pot;

    public Text potCycle;

    public Text result;

    public Transform chipPos;
    public GameObject chipPrefab;

    /// <summary>
    /// Assumes each button label Text is a direct child of its Button object.
    /// </summary>
    GameObject GetButtonGameObject(Text t)
    {
        return t.transform.parent.gameObject;
    }

    Button GetButton(Text t)
    {
        return GetButtonGameObject(t).GetComponent<Button>();
    }

    void Start()
    {
        PlayWithInitialize();
    }

    /// <summary>
    /// Builds a whole new table and UI. It runs at Start and again five seconds after every win, so
    /// each match begins with fresh stacks of buyInAmount.
    /// </summary>
    void PlayWithInitialize()
    {
        if (PlayerAmount < 2)
            PlayerAmount = 4; // test

        if(buyInAmount < 1)
        {
            throw new System.Exception();
        }

        // Seat 0 is the human player; the rest are PlayerAmount - 1 AIPlayers, each given a kind
        // from GetRandomAI.
        Holdem.PlayerList players = new Holdem.PlayerList();

        Holdem.Player user = new Holdem.Player("Alvinix", buyInAmount);
        players.Add(user);

        var aiplayers = GetRandomAI();
        foreach (var p in aiplayers)
        {
            players.Add(new Holdem.AIPlayer(buyInAmount, 0, p));
        }

        pokerTable = new Holdem.Table(players);

        // InitUI has to run before MatchStart, because MatchStart reads playerUIs and commandUI.
        InitUI();

        MatchStart();
    }

    // Fold
    void OnClickFold()
    {
        // Disables the command buttons first so a second action can't be sent while the fold
        // animates.
        commandUI.SetDisable();
        var p = pokerTable[0];
        // After the fold, StartTurnAnim refreshes money and schedules NextMove one second later;
        // the coroutine dims the seat to alpha 0.1 after one second.
        p.Fold(pokerTable.getPot());
        StartTurnAnim(p);
        StartCoroutine(CoroutineEndFold(playerUIs[p]));
    }

    void OnFold()
    {
        ;
    }

    // Check
    void OnClickCheck()
    {
        // The human always sits at index 0, so button actions apply to pokerTable[0];
        // StartTurnAnim then schedules the next move.
        var p = pokerTable[0];
        p.Check(pokerTable.getPot());

        StartTurnAnim(p);
    }

    void OnClickCall()
    {
        var p = pokerTable[0];
        p.Call(pokerTable.getPot());

        StartTurnAnim(p);
    }

    void OnCheck()
    {
        ;
    }

    // Raise
    void OnClickRaise(int raise)
    {
        // raise is the amount chosen in PlayerCommandUI.
        var p = pokerTable[0];

        // When the current seat has something to call the action is a Raise, otherwise it opens
        // the betting with Bet. Both receive the index one seat before the current one.
        int cost = pokerTable[pokerTable.getCurrentIndex()].getAmountToCall(pokerTable.getPot());
        if (cost != 0)
            pokerTable[0].Raise(raise, pokerTable.getPot(), pokerTable.decrementIndex(pokerTable.getCurrentIndex()));
        else
            pokerTable[0].Bet(raise, pokerTable.getPot(), pokerTable.decrementIndex(pokerTable.getCurrentIndex()));

        StartTurnAnim(p);

        return;
    }

    void OnBet()
    {
        ;
    }

    // Dealer
    GameObject dealerCoin;

    void UpdateDealerUI()
    {
        UpdateDealerUI(playerUIs[pokerTable[pokerTable.getDealerPosition()]]);
    }

    void UpdateDealerUI(PlayerUI ui) {
        dealerCoin = ui.root.Find("AddInfo/Dealer_coin").gameObject;
        dealerCoin.SetActive(true);
    }
            
    /// <summary>
    /// Marks the dealer coin and the small- and big-blind popups on the seats the table reports for
    /// this match.
    /// </summary>
    void StartDealerUI() {
        PlayerUI ui = playerUIs[pokerTable[pokerTable.getDealerPosition()]];
        UpdateDealerUI(ui);
        ui = playerUIs[pokerTable[pokerTable.getSmallBlindPosition()]];
        ui.root.Find("Popup/im/smblind").gameObject.SetActive(true);
        ui = playerUIs[pokerTable[pokerTable.getBigBlindPosition()]];
        ui.root.Find("Popup/im/bigblind").gameObject.SetActive(true);
    }

    /// <summary>
    /// Undoes the 0.1 alpha that folded seats were dimmed to in the previous match.
    /// </summary>
    void ResetPlayerAlpha()
    {
        foreach (var p in playerUIs)
        {
            p.Value.player.GetComponent<CanvasGroup>().alpha = 1;
        }
    }

    void UpdatePotAmount()
    {
        pot.text = MoneyFormatter.ToString(pokerTable.getPot().Amount);
    }

    /// <summary>
    /// Shows the pot's per-cycle amount; it is refreshed only when a street ends.
    /// </summary>
    void UpdatePotAmountPotCycle()
    {
        potCycle.text = MoneyFormatter.ToString(pokerTable.getPot().PotAmountInCycle);
    }

    void MatchStart()
    {
        // moveCount is reset below, so the following NextMove counts as move 1, which pays the
        // blinds and starts the deal.
        ResetPlayerAlpha();

        UnfocusButtons();
        commandUI.SetState(PlayerCommandUI.State.Wait);

        pokerTable.startNextMatch();
        pokerTable.DealHoleCards();
        StartDealerUI();
        moveCount = 0;
        UpdatePotAmount();
        UpdatePotAmountPotCycle();
        NextMove();
    }

    void UpdateTagUI(string name)
    {
        // Always acts on the seat at the table's current index. The tag string is also the name of
        // the child to show, such as "fold" or "smblind".
        var playerUI = playerUIs[pokerTable[pokerTable.getCurrentIndex()]];
        InactiveAll(playerUI.tag.transform);
        playerUI.tag.transform.Find(name).gameObject.SetActive(true);
    }

    void UpdateMoney(int index)
    {
        UpdateMoney(pokerTable[index]);
    }

    /// <summary>
    /// Also refreshes the pot label, since every stack change here comes with chips moving to or
    /// from the pot.
    /// </summary>
    void UpdateMoney(Holdem.Player p)
    {
        playerUIs[p].money.text = MoneyFormatter.ToString(p.ChipStack, true);
        
        UpdatePotAmount();
    }

    void PayBlind()
    {
        // StartPayAnim draws at the current-index seat, so the index is moved one seat on before
        // the big blind is paid and animated.
        pokerTable.PaySmallBlind();
        StartPayAnim("smblind", pokerTable.SmallBlind);
        UpdateMoney(pokerTable.getSmallBlindPosition());

        pokerTable.setCurrentIndex(pokerTable.incrementIndex(pokerTable.getCurrentIndex()));
        pokerTable.PayBigBlind();
        StartPayAnim("bigblind", pokerTable.BigBlind);
        UpdateMoney(pokerTable.getBigBlindPosition());
    }

    /// <summary>
    /// Hides the turn timer, which also stops an auto-fold (see OnTurnOver). It then pops the tag
    /// from 0.7 scale to 1 over 0.3 s, with easeOutBack overshooting slightly.
    /// </summary>
    void StartTagAnim(PlayerUI ui, string tag)
    {
        InactiveTimeLimit(ui);
        UpdateTagUI(tag);

        float kModifyScale = 0.7f;

        // Bu Bus 조합이 가장 자연스러움
        float time = 0.3f;
        iTween.EaseType easeType = iTween.EaseType.easeOutBack;

        ui.tag.gameObject.SetActive(true);
        ui.tag.localScale = new Vector3(kModifyScale, kModifyScale, kModifyScale);
        iTween.ScaleTo(ui.tag.gameObject, iTween.Hash("scale", Vector3.one, "time", time, "easetype", easeType));
    }

    /// <summary>
    /// Waits one second so the fold tag can be seen, then dims the seat and clears its popups;
    /// ResetPlayerAlpha restores it next match.
    /// </summary>
    IEnumerator CoroutineEndFold(PlayerUI ui)
    {
        yield return new WaitForSeconds(1);
        ui.player.GetComponent<CanvasGroup>().alpha = 0.1f;
        ClearUI(ui);
    }

    void StartTurnAnim(Holdem.Player p)
    {
        // Money actions show the chip popup with the player's AmountInPot; every other action
        // shows a tag. Both branches schedule NextMove after one second, and that is what moves
        // play on after each action.
        UpdateMoney(p);

        if (p.LastAction == "call" || p.LastAction == "bet" || p.LastAction == "raise" || p.LastAction == "allin")
        {
            StartAction(1, NextMove);
            StartPayAnim(p.LastAction, p.AmountInPot);
        }
        else
        {
            StartAction(1, NextMove);
            var playerUI = playerUIs[p];
            StartTagAnim(playerUI, p.LastAction);
            if (p.LastAction == "fold") StartCoroutine(CoroutineEndFold(playerUI));
        }
        // 다음턴으로 넘김(stop for animation)
    }

    /// <summary>
    /// Children are collected into a list before the loop that destroys them.
    /// </summary>
    void SafeDestroyAll(Transform p)
    {
        List<GameObject> removeList = new List<GameObject>();

        foreach (Transform t in p)
        {
            removeList.Add(t.gameObject);
        }

        foreach (var go in removeList)
        {
            // Hidden at once, because Destroy only removes the object at the end of the current
            // frame.
            go.SetActive(false);
            Destroy(go);
        }
    }

    /// <summary>
    /// Hides every card instance, including all hole cards, then re-shows the board cards, leaving
    /// only the board visible; showdown shows hands through showDownCards instead.
    /// </summary>
    void InactiveCardInstancesExcludeCommunityCards()
    {
        foreach(Transform t in GetCardInstanceRoot())
        {
            t.gameObject.SetActive(false);
        }
        foreach(GameObject go in communityCards)
        {
            go.SetActive(true);
        }
    }

    void ClearCardInstances()
    {
        SafeDestroyAll(GetCardInstanceRoot());
    }

    Transform GetCardInstanceRoot()
    {
        // Card instances for every seat live under the human seat's "Instances" child, so clearing
        // that one root clears them all.
        PlayerUI playerUI = playerUIs[pokerTable[0]];
        return playerUI.root.Find("Instances");
    }


    IEnumerator CoroutinStartGameAnim(List<CardBindData> target)
    {
        // Every 0.2 s one card starts a 1.5 s flight. After the last one it waits 1.3 s more so
        // that flight ends. With 4 players that is 8 cards, about 8 × 0.2 + 1.3 = 2.9 s in all.
        float interval = 0.2f;
        float time = 1.5f;
        var easeType = iTween.EaseType.linear;

        foreach (var cbd in target)
        {
            // Stores the new instance in the seat's cards array, which StartOpenCardAnim later
            // flips by index.
            GameObject go = cbd.ui.cards[cbd.index] = Instantiate(cardPrefab, GetCardInstanceRoot());
            Transform t = cbd.ui.cardSlots[cbd.index];
            go.SetActive(true);
            iTween.ScaleTo(go, iTween.Hash("scale", t.localScale,
                "time", time, "easetype", iTween.EaseType.easeOutExpo));
            iTween.RotateTo(go, iTween.Hash("rotation", t.localRotation.eulerAngles,
                "time", time, "easetype", easeType));
            iTween.MoveTo(go, iTween.Hash("position", t.position,
                "time", time, "easetype", easeType));
            yield return new WaitForSeconds(interval);
        }
        if(time > interval)
            yield return new WaitForSeconds(time - interval);

        commandUI.EndTurn();
        // Reveals seat 0's two cards; that flip's end event is NextMove, which starts the first
        // betting turn.
        StartOpenCardAnim(0, NextMove);
    }

    /// <summary>
    /// Handle to the running timer coroutine, or null when none runs; kept so a new timer can stop
    /// the old one.
    /// </summary>
    Coroutine turnTimer;

    /**
     * 턴 타이머의 길이는 turnDuration 입니다.
     **/
    IEnumerator CoroutineTurnTimer(GameObject target)
    {
        float halfDur = 0.3f;
        var anim = iTween.EaseType.linear;
        iTween.RotateTo(target, iTween.Hash(
            "rotation", new Vector3(0, 90, 0),
            "time", halfDur, "easetype", anim));
        iTween.RotateTo(target, iTween.Hash(
            "rotation", Vector3.zero,
            "time", halfDur, "easetype", anim, "delay", halfDur));

        Transform timeLimit = target.transform.Find("Time_limit");
        timeLimit.gameObject.SetActive(true);

        Image img = timeLimit.GetComponent<Image>();
        float time = 0;
        while (true)
        {
            yield return null;
            time += Time.deltaTime;
            float p = time / turnDuration;
            img.color = Color.Lerp(Color.green, Color.red, p);
            img.fillAmount = 1 - p;
            if (img.fillAmount <= 0) break;
        }

        OnTurnOver(img.gameObject.activeSelf);
    }

    void StopTurnTimer()
    {
        if (turnTimer != null) StopCoroutine(turnTimer);
        playerUIs[pokerTable[pokerTable.getCurrentIndex()]].player.transform.Find("Time_limit").gameObject.SetActive(false);
    }

    void StartTurnTimer(GameObject target)
    {
        // Stops any earlier timer so only one runs at a time.
        if (turnTimer != null) StopCoroutine(turnTimer);
        turnTimer = StartCoroutine(CoroutineTurnTimer(target));
    }

    void OnTurnOver(bool a)
    {
        turnTimer = null;
        // Auto-folds only when it is seat 0's turn and the timer image is still shown.
        // StartTagAnim hides that image once an action is taken, so a player who already acted is
        // not folded.
        if (a && pokerTable.getCurrentIndex() == 0)
            OnClickFold();
    }

    /// <summary>
    /// Creates a card instance under the shared card root, moves and scales it to t with
    /// easeOutQuart without rotating it, and returns it for the caller to keep.
    /// </summary>
    GameObject Tween(Transform t, float time)
    {
        var easeType = iTween.EaseType.easeOutQuart;
        var tr = Instantiate(cardPrefab, GetCardInstanceRoot());
        tr.SetActive(true);
        iTween.MoveTo(tr, iTween.Hash("position", t.position, "time", time, "easetype", easeType));
        iTween.ScaleTo(tr, iTween.Hash("scale", t.localScale, "time", time, "easetype", easeType));
        return tr;
    }

    IEnumerator CoroutineStartFlopAnim()
    {
        var easeType = iTween.EaseType.easeOutQuart;
        float rotDur = 0.5f;
        float moveDur = 0.5f;
        float firstAnimLength = 1;

        // The flop starts a new board list, so indices 0 to 2 are the flop cards.
        communityCards.Clear();

        // All three cards fly stacked onto the first board position.
        for (int i = 0; i < 3; i++)
            communityCards.Add(Tween(communityCardPos[0], firstAnimLength));

        yield return new WaitForSeconds(firstAnimLength);
        
        // Two of the stack are hidden, so only the top card is seen flipping.
        communityCards[0].SetActive(false);
        communityCards[1].SetActive(false);

        float halfDur = rotDur / 2;
        iTween.RotateTo(communityCards[2], iTween.Hash(
            "rotation", new Vector3(0, 90, 0),
            "time", halfDur, "easetype", iTween.EaseType.linear));
        iTween.RotateTo(communityCards[2], iTween.Hash(
            "rotation", Vector3.zero,
            "time", halfDur, "easetype", iTween.EaseType.linear, "delay", halfDur));

        // At the half-way point the card is edge-on, so the face sprites are swapped in unseen.
        yield return new WaitForSeconds(halfDur);
        
        Holdem.Hand h = pokerTable.getCommunityCards();

        for (int i = 0; i < 3; i++)
            communityCards[i].GetComponent<Image>().sprite =
                Resources.Load<Sprite>("Card/" + h[i].GetFileName());

        // The flip ends 0.25 s after this wait begins; waiting 0.5 s lets it settle before the
        // cards spread.
        yield return new WaitForSeconds(rotDur);
        
        communityCards[0].SetActive(true);
        communityCards[1].SetActive(true);

        // Card 0 stays at position 0 while cards 1 and 2 slide to their own positions.
        iTween.MoveTo(communityCards[2], iTween.Hash("position", communityCardPos[2].position,
            "time", moveDur, "easeType", easeType));
        iTween.MoveTo(communityCards[1], iTween.Hash("position", communityCardPos[1].position,
            "time", moveDur, "easeType", easeType));

        yield return new WaitForSeconds(moveDur);
        NextMove();
    }

    void StartFlopAnim()
    {
        StartCoroutine(CoroutineStartFlopAnim());
    }

    /// <summary>
    /// i is the board index, 3 for the turn and 4 for the river; appending keeps communityCards
    /// indices equal to board indices.
    /// </summary>
    IEnumerator CoroutineTurnRiver(int i)
    {
        float firstAnimLength = 1;
        float halfDur = 0.25f;
        Transform t = communityCardPos[i];
        GameObject tr = Tween(t, firstAnimLength);
        communityCards.Add(tr);

        yield return new WaitForSeconds(firstAnimLength);

        iTween.RotateTo(tr, iTween.Hash(
            "rotation", new Vector3(0, 90, 0),
            "time", halfDur, "easetype", iTween.EaseType.linear));
        iTween.RotateTo(tr, iTween.Hash(
            "rotation", Vector3.zero,
            "time", halfDur, "easetype", iTween.EaseType.linear, "delay", halfDur));

        yield return new WaitForSeconds(halfDur);
        tr.GetComponent<Image>().sprite = 
            Resources.Load<Sprite>("Card/" + pokerTable.getCommunityCards()[i].GetFileName());
        yield return new WaitForSeconds(halfDur);

        NextMove();
    }

    void StartTurnAnim()
    {
        StartCoroutine(CoroutineTurnRiver(3));
    }

    void StartRiverAnim()
    {
        StartCoroutine(CoroutineTurnRiver(4));
    }

    /// <summary>
    /// Runs action once after delay as a coroutine on this component; StartAction is the
    /// fire-and-forget wrapper used for every timed step.
    /// </summary>
    IEnumerator CoroutineActionAfterSeconds(float delay, System.Action action)
    {
        yield return new WaitForSeconds(delay);
        action();
    }

    void StartAction(float delay, System.Action action)
    {
        StartCoroutine(CoroutineActionAfterSeconds(delay, action));
    }

    /// <summary>
    /// Flips target a quarter turn about local Y and back, 0.3 s each way, and swaps in the card
    /// sprite at the edge-on mid-point. It throws if no sprite loads from the Card/ resource path.
    /// endEvent runs at 0.6 s, once the flip ends.
    /// </summary>
    void StartOpenCardAnim(GameObject target, Holdem.CardOrigin card, System.Action endEvent)
    {
        float halfTime = 0.3f;
        Vector3 origin = (target.transform.rotation).eulerAngles; // toVector3's error, 180 to -180
        Vector3 back = (target.transform.rotation * Quaternion.Euler(0, 90, 0)).eulerAngles;

        iTween.RotateTo(target, iTween.Hash(
            "rotation", back,
            "time", halfTime, "easetype", iTween.EaseType.linear));
        iTween.RotateTo(target, iTween.Hash(
            "rotation", origin,
            "time", halfTime, "easetype", iTween.EaseType.linear, "delay", halfTime));

        StartAction(halfTime, () =>
        {
            Sprite s = Resources.Load<Sprite>("Card/" + card.GetFileName());
            if (s != null)
                target.GetComponent<Image>().sprite = s;
            else
                throw new System.Exception("Card/" + card.GetFileName());
        });

        if (endEvent != null)
            StartAction(halfTime*2, endEvent);
    }

    /// <summary>
    /// Flips both hole cards of the seat at index; only the second flip carries endEvent, so it
    /// fires once.
    /// </summary>
    void StartOpenCardAnim(int index, System.Action endEvent)
    {
        var ui = playerUIs[pokerTable[index]];
        StartOpenCardAnim(ui.cards[0], pokerTable[index].getHand()[0], null);
        StartOpenCardAnim(ui.cards[1], pokerTable[index].getHand()[1], endEvent);

    }

    void StartGameAnim()
    {
        ClearCardInstances();

        // Deals in seat order from the small blind and wraps round. With PlayerAmount 4 and small
        // blind at 2 the order is 2, 3, 0, 1. Every seat gets card 0 before any seat gets card 1.
        List<int> anim_order = new List<int>();
        int smallBlind = pokerTable.getSmallBlindPosition();

        for (int i = smallBlind; i < PlayerAmount; i++)
            anim_order.Add(i);
        for (int i = 0; i < smallBlind; i++)
            anim_order.Add(i);

        List<CardBindData> queue = new List<CardBindData>();
        
        foreach (int i in anim_order)
        {
            PlayerUI ui = playerUIs[pokerTable[i]];
            // A fresh two-element array for each deal, filled in as the coroutine creates
            // instances.
            ui.cards = new GameObject[2];
            var cbd = new CardBindData(ui, 0);
            queue.Add(cbd);
        }
        foreach (int i in anim_order)
        {
            PlayerUI ui = playerUIs[pokerTable[i]];
            var cbd = new CardBindData(ui, 1);
            queue.Add(cbd);
        }
        StartCoroutine(CoroutinStartGameAnim(queue));
    }

    void StartPayAnim(string tag, int pay)
    {
        // Always animates the seat at the current index, so callers must set the index before
        // paying.
        var ui = playerUIs[pokerTable[pokerTable.getCurrentIndex()]];

        StartTagAnim(ui, tag);

        var easeType = iTween.EaseType.easeOutQuart;
        // A duration of 0, so the fade-in and the slide into place finish at once.
        float playerInfoTime = 0;

        ui.bet.gameObject.SetActive(true);
        ui.bet.SetAlpha(0);
        ui.bet.transform.localPosition = new Vector3(0, 10, 0);

        iTween.ValueTo(ui.bet.gameObject, iTween.Hash(
            "from", (float)0,
            "to", (float)1,
            "onupdatetarget", ui.bet.gameObject,
            "onupdate", "OnFade",
            "easetype", easeType,
            "time", playerInfoTime));
        iTween.MoveTo(ui.bet.gameObject, iTween.Hash(
            "position", Vector3.zero, "time", playerInfoTime, "easeType", easeType, "islocal", true));

        ui.bet.transform.Find("im_Bet/Money").GetComponent<Text>().text = MoneyFormatter.ToString(pay);
    }

    void SetButtonInteractable(bool i)
    {
        GetButton(fold).interactable = i;
        GetButton(check).interactable = i;
        GetButton(bet).interactable = i;
    }

    void UnfocusButtons()
    {
        ;
    
    }
    void FocusButtons()
    {
        ;
    }

    /// <summary>
    /// Counts NextMove calls since MatchStart. The value 1 marks the opening move, which records
    /// the pocket, pays the blinds and deals.
    /// </summary>
    int moveCount = 0;
    /// <summary>
    /// Central step of a match, called after each action or animation ends. It first checks for a
    /// winner, then whether another player can act on this street, and otherwise moves to the next
    /// street.
    /// </summary>
    void NextMove()
    {
        moveCount++;
        
        if (moveCount.Equals(1))
        {
            checkProbability.Pocket = pokerTable[0].getHand().getCardString(false);
        }

        if (pokerTable.PlayerWon())
        {
            // The winner's seat is found by moving the index on with incrementIndexShowdown, and
            // that player collects the pot.
            pokerTable.setCurrentIndex( pokerTable.incrementIndexShowdown(pokerTable.getCurrentIndex()));
            Holdem.Player p = pokerTable[pokerTable.getCurrentIndex()];
            p.CollectMoney(pokerTable.getPot());

            UpdateMoney(p);
            var ui = playerUIs[p];
            StartWinnerUI(ui);

            // No showdown happened, so there is no hand to name, and the fixed text "Undefined" is
            // shown.
            SetMiniChat(transform.Find("Down_UI/Bg_Minipop"), p.Name, "Undefined", p.ChipStack - p.PrevChipStack);
            
        }
        else if (pokerTable.beginNextTurn())
        {
            // NextTurn: 이 스트리트에서 플레이어들이 행동할 수 있는 상태

            pokerTable.setCurrentIndex(pokerTable.incrementIndex(pokerTable.getCurrentIndex()));
            
            // The opening move starts no turn timer; the deal coroutine ends with NextMove, which
            // starts the first real turn.
            if (moveCount == 1)
            {
                PayBlind();
                StartGameAnim();
                // move on to next move (through pay anim)

            } else
            {
                // Always measured for seat 0, and used only to choose which command-panel state to
                // show.
                int amountToCall = pokerTable[0].getAmountToCall(pokerTable.getPot());


                if(pokerTable.getCurrentIndex() == 0)
                {
                    FocusButtons();
                    
                    // my turn
                    if (amountToCall > 0)
                    {
                        commandUI.SetState(PlayerCommandUI.State.MyTurnBet);
                    }
                    else
                    {
                        commandUI.SetState(PlayerCommandUI.State.MyTurnNoBet);
                    }
                } else
                {
                    // waits AI
                    System.Action aiAction = () =>
                    {
                        var ai = (Holdem.AIPlayer)pokerTable[pokerTable.getCurrentIndex()];
                        ai.MakeADecision(pokerTable.getPot(), pokerTable.decrementIndex(pokerTable.getCurrentIndex()));
                        pokerTable[pokerTable.getCurrentIndex()] = ai;
                        checkProbability.Opponents = pokerTable.getPlayers().Count;
                        StartTurnAnim(ai);

                    };
                    float gabTime = Random.Range(1, turnDuration - 1);
                    StartAction(gabTime, aiAction);

                    if(amountToCall > 0)
                    {
                        commandUI.SetState(PlayerCommandUI.State.WaitBet);
                    }
                    else
                    {
                        commandUI.SetState(PlayerCommandUI.State.WaitNoBet);
                    }

                }

                // The timer is started for whichever seat acts, human or AI.
                var ui = playerUIs[pokerTable[pokerTable.getCurrentIndex()]];
                StartTurnTimer(ui.player);

            }
        }
        else
        {
            // Showdown: 플레이어들이 베팅할 수 없는 상태
            // 플롭이나 턴 또는 리버 진행

            pokerTable.TurnCount = 0;
            // Seat 0's hand count grows with each board card: 2 deals the flop, 5 the turn, 6 the
            // river, and 7 goes to showdown.
            if (pokerTable[0].getHand().Count() == 2)
            {
                pokerTable.DealFlop();
                UpdatePotAmountPotCycle();
                ResetAfterCycled();
                StartFlopAnim();

                checkProbability.Board = pokerTable.getCommunityCards().getCardString(true);


            }
            else if (pokerTable[0].getHand().Count() == 5)
            {
                pokerTable.DealTurn();
                UpdatePotAmountPotCycle();
                ResetAfterCycled();
                StartTurnAnim();

                checkProbability.Board = pokerTable.getCommunityCards().getCardString(true);
            }
            else if (pokerTable[0].getHand().Count() == 6)
            {
                pokerTable.DealRiver();
                UpdatePotAmountPotCycle();
                ResetAfterCycled();
                StartRiverAnim();

                checkProbability.Board = pokerTable.getCommunityCards().getCardString(true);
            }
            else if (pokerTable[0].getHand().Count() == 7)
            {
                UpdatePotAmountPotCycle();
                ShowDown();
                checkProbability.Reset();
                // Returns here so the index and dealer reset below are skipped, since the match
                // ends.
                return;
            }

            ClearAllUI();
            // Putting the index on the dealer means the next NextMove advances it to the seat
            // after the dealer to open the new street.
            pokerTable.setCurrentIndex(pokerTable.getDealerPosition());

            pokerTable.getPot().AgressorIndex = pokerTable.getDealerPosition();
            UpdateDealerUI();

            commandUI.EndTurn();
        }
    }

    /// <summary>
    /// Called for every player each time a street is dealt.
    /// </summary>
    private void ResetAfterCycled()
    {
        for (int i = 0; i < pokerTable.getPlayers().Count; i++)
        {
            pokerTable[i].ResetAfterCycled();
        }
    }

    /// <summary>
    /// Stops the iTween animations on each seat's win effect.
    /// </summary>
    private void ReleaseWinFXs()
    {
        foreach (var player in playerUIs)
        {
            var fx = player.Value.root.Find("Info/Player/Player_Portlait/WinFX").gameObject;
            iTween.Stop(fx);
        }
    }

    /// <summary>
    /// Spins the win effect 180° every 3 s in a loop and pulses its fade back and forth, then hides
    /// it after 4.5 s.
    /// </summary>
    private void SetWinFX(PlayerUI ui)
    {
        GameObject fx = ui.root.Find("Info/Player/Plyaer_Portlait/WinFX").gameObject;
        fx.SetActive(true);

        var fade = fx.GetComponent<CGFadeImage>();
        if (fade == null)
            fx.AddComponent<CGFadeImage>();

        iTween.RotateTo(fx, iTween.Hash(
            "rotation", new Vector3(0,0,180),
            "time", 3f, "looptype", iTween.LoopType.loop, "easetype", iTween.EaseType.linear));
        iTween.ValueTo(fx, iTween.Hash(
            "from", (float)0,
            "to", (float)1,
            "onupdatetarget", fx,
            "onupdate", "OnFade",
            "easetype", iTween.EaseType.easeOutExpo,
            "time", 1f, "looptype", iTween.LoopType.pingPong));

        StartAction(4.5f, () => fx.SetActive(false));
    }

    GameObject CreateChip()
    {
        // Clones the chip prefab beside itself, so new chips start where the prefab sits.
        GameObject go = Instantiate(chipPrefab, chipPrefab.transform.parent);
        go.SetActive(true);
        return go;
    }

    /// <summary>
    /// After one second it hides chipPos's parent, then launches 20 chips 0.05 s apart. Each flies
    /// 0.7 s to the winner's money label and is destroyed 0.8 s after launch, so the last one lands
    /// about 2.7 s after the start.
    /// </summary>
    IEnumerator CoroutineChipAnim(PlayerUI target)
    {
        var end = target.money.transform;
        var easeType = iTween.EaseType.linear;
        float time = 0.7f;
        float interval = 0.05f;
        yield return new WaitForSeconds(1);
        chipPos.parent.gameObject.SetActive(false);

        for (int i = 0; i < 20; i++)
        {
            var chip = CreateChip();
            iTween.MoveTo(chip, iTween.Hash("position", end.position, "time", time, "easetype", easeType));
            StartAction(time + 0.1f, () => { chip.SetActive(false); Destroy(chip); });
            yield return new WaitForSeconds(interval);
        }

    }

    void StartWinnerUI(PlayerUI ui)
    {
        var winnerUi = ui.root.Find("Showdown/Winner").gameObject;
        winnerUi.SetActive(true);

        StartCoroutine(CoroutineChipAnim(ui));
        SetWinFX(ui);

        // Cancelled first so that several winners in one showdown schedule only one restart five
        // seconds later.
        CancelInvoke("PlayWithInitialize");
        Invoke("PlayWithInitialize", 5f);

        // The banner hides at 4.5 s, just before the 5 s restart.
        StartAction(4.5f, () => winnerUi.SetActive(false));

    }

    void ShowDown()
    {
        ClearAllUI();
        // results holds the seat positions of the winners; each one is paid, animated and has its
        // best hand shown below.
        var results = pokerTable.ShowDown();

        // Leaves only the board instances visible; hands are shown through each seat's showdown
        // cards.
        InactiveCardInstancesExcludeCommunityCards();

        // reveal the hands of all remaining players
        foreach (var p in pokerTable)
        {
            if (p.IsFolded()) continue;

            Holdem.Hand h = p.getHand();
            h[0].FaceUp = true;
            h[1].FaceUp = true;

            var ui = playerUIs[p];
            ui.showDownCards[0].parent.gameObject.SetActive(true);
            ui.showDownCards[0].GetComponent<Image>().sprite = Resources.Load<Sprite>("Card/" + h[0].GetFileName());
            ui.showDownCards[1].GetComponent<Image>().sprite = Resources.Load<Sprite>("Card/" + h[1].GetFileName());
        }

        foreach (int position in results)
        {
            Holdem.Player p = pokerTable[position];
            var ui = playerUIs[p];

            UpdateMoney(p);
            StartWinnerUI(ui);

            // A copy goes to getBestHand, and hand is then the player's own hand. Its index j maps
            // to cards: 0 and 1 are hole cards, and j ≥ 2 is board card j - 2.
            Holdem.Hand hand = new Holdem.Hand(p.getHand());
            Holdem.Hand bestComb = Holdem.HandCombination.getBestHand(hand);
            hand = p.getHand();

            SetMiniChat(this.transform.Find("Down_UI/Bg_Minipop"), p.Name, bestComb.ToString(), p.ChipStack - p.PrevChipStack);
            AddMadeUI(p.Name, bestComb, p.ChipStack - p.PrevChipStack);
            int HandScore = 0;
            // HandScore caps how many matching cards the loop below lights, set from the first
            // entry of getValue(). Values not listed leave it at 0, which lights nothing.
            int num = bestComb.getValue()[0];
            switch (num)
            {
                case (1): HandScore = 1; break;
                case (2): HandScore = 2; break;
                case (3): HandScore = 4; break;
                case (4): HandScore = 3; break;
                case (8): HandScore = 4; break;
                case (5):
                case (6):
                case (7):
                case (9):
                case (10): HandScore = 5; break;
            }
            bool isSuper = false; // super하이 체크용 변수
            // When the value is 1, board cards are skipped below, so only hole cards can be lit.
            if (HandScore == 1) // super 하이 인가?
                isSuper = true;

            result.transform.parent.gameObject.SetActive(true);
            result.text = bestComb.ToString();

            // Dim all
            foreach (var go in communityCards)
            {
                go.transform.Find("Dim").gameObject.SetActive(true);
            }
            foreach (var go in ui.showDownCards)
            {
                go.Find("Dim").gameObject.SetActive(true);
            }
            // highlight winner hand
            for (int i = 0; i < bestComb.Count() && HandScore > 0; ++i)
            {
                Holdem.CardOrigin cb = bestComb[i];
                for (int j = 0; j < hand.Count(); ++j)
                {
                    Holdem.CardOrigin ch = hand[j];
                    if (ch == cb && ch.getSuit() == cb.getSuit())
                    {
                        Transform t = null;
                        if (j > 1)
                        {
                            if (isSuper) continue;
                            t = communityCards[j - 2].transform;
                        }
                        else
                            t = ui.showDownCards[j].transform;
                        t.Find("Win").gameObject.SetActive(true);
                        t.Find("Dim").gameObject.SetActive(false);
                        HandScore--;
                    }
                }
            }
        }
    }

    List<int> GetRandomAI()
    {
        // One AI kind per non-human seat, drawn from 0 to 2 because the integer Random.Range
        // excludes its upper bound; PlayerAmount 4 gives three entries.
        int amount = PlayerAmount - 1;
        int kMaxAIKind = 3;
        var redefine = new List<int>();
        for (int i = 0; i < amount; ++i)
            redefine.Add(Random.Range(0, kMaxAIKind));
        return redefine;
    }

    /// <summary>
    /// Returns the existing UI for p, or creates one and registers it.
    /// </summary>
    PlayerUI GetPlayerUI(Holdem.Player p)
    {
        if (playerUIs.ContainsKey(p)) return playerUIs[p];
        PlayerUI ret = new PlayerUI();
        playerUIs.Add(p, ret);
        return ret;
    }

    void InactiveAll(Transform parent)
    {
        foreach (Transform t in parent)
        {
            t.gameObject.SetActive(false);
        }
    }

    void InactiveTimeLimit(PlayerUI ui)
    {
        ui.root.Find("Info/Player/Time_limit").gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides the timer, the dealer, showdown and popup children, and every tag. The tag object
    /// stays active with no children shown, so the next tag only has to switch on one child.
    /// </summary>
    void ClearUI(PlayerUI ui)
    {
        InactiveTimeLimit(ui);

        InactiveAll(ui.root.Find("AddInfo"));
        InactiveAll(ui.root.Find("Showdown"));
        InactiveAll(ui.root.Find("Popup"));

        ui.tag.gameObject.SetActive(true);
        InactiveAll(ui.tag.transform);

        if (dealerCoin != null)
            dealerCoin.SetActive(true);
    }

    void InitPlayerUI(Holdem.Player p, string rootName)
    {
        PlayerUI ui = GetPlayerUI(p);

        // Every lookup below is relative to this seat root, so the scene must provide these exact
        // child paths.
        ui.root = uiRoot.Find(rootName + "/Main");

        // Player Characteristics
        ui.player = ui.root.Find("Info/Player").gameObject;

        // private 플레이어 예외처리([0] = 나)
        var nameTransform = ui.root.Find("Info/im_Player_info/Player_Name");
        if (nameTransform != null)
        {
            ui.name = nameTransform.GetComponent<Text>();
            ui.name.text = p.Name;
        }


        // Player Instance
        ui.cardSlots = new Transform[2];
        ui.cardSlots[0] = ui.root.Find("Info/Cards/Card1");
        ui.cardSlots[1] = ui.root.Find("Info/Cards/Card2");

        ui.showDownCards = new Transform[2];
        ui.showDownCards[0] = ui.root.Find("Showdown/End_Card/Card_Back01");
        ui.showDownCards[1] = ui.root.Find("Showdown/End_Card/Card_Back02");

        ui.money = ui.root.Find("Info/im_Player_info/Money").GetComponent<Text>();

        ui.money.text = MoneyFormatter.ToString(p.ChipStack, true);

        ui.tag = ui.root.Find("Popup/im");

        var kBelatedTransform = ui.root.Find("Popup/bet");
        // The bet popup needs a CGFade for StartPayAnim's OnFade updates, so one is added below if
        // the scene lacks it.
        ui.bet = kBelatedTransform.GetComponent<CGFade>();

        // 베팅 FadeInOut Setting
        if (ui.bet == null)
        {
            ui.bet = kBelatedTransform.gameObject.AddComponent<CGFade>();
            if(!ui.bet.gameObject.activeSelf)
            {
                // 처음에 실행대기상태에서 실행 코루틴이 끊어지지 않도록 하기 위함
                ui.bet.gameObject.SetActive(true);
                ui.bet.gameObject.SetActive(false);
            }
        }
        ClearUI(ui);
    }

    // Clear Player UI to reuse it
    void ClearAllUI()
    {
        foreach (var p in pokerTable)
        {
            ClearUI(playerUIs[p]);
        }
    }

    /// <summary>
    /// Hides an unused seat's main view and shows its invite placeholder instead.
    /// </summary>
    void InactivePlayer(Holdem.Player p, string rootName)
    {
        var ui = GetPlayerUI(p);
        uiRoot.Find(rootName + "/Main").gameObject.SetActive(false);
        uiRoot.Find(rootName + "/invitefriend").gameObject.SetActive(true);
    }

    void InitPlayerUI()
    {
        // Cleared because each call follows a new Table, whose player objects are new keys.
        playerUIs.Clear();

        var me = pokerTable[0];
        // The human seat always uses "MyInfo", and the other seats use "PlayerInfo" plus their
        // index.
        InitPlayerUI(me, "MyInfo");

        for (int i = 1; i < PlayerAmount; i++)
        {
            InitPlayerUI(pokerTable[i], "PlayerInfo" + i);
        }

        // 초기화 전엔 Main이 비활성화상태였는데 실행중 init으로 활성화 되면
        // invite가 가려지기 때문에 예외처리 추가
        for (int i = PlayerAmount; i < 9; i++)
        {
            InactivePlayer(pokerTable[i], "PlayerInfo" + i);
        }
    }

    PlayerCommandUI commandUI;

    /// <summary>
    /// The command component is added once and reused across matches; Init and the button callbacks
    /// are bound again each time because pokerTable is a new object.
    /// </summary>
    void InitBottomUI()
    {
        Transform btnRoot = transform.Find("Down_UI/bg_btn");
        if (commandUI == null)
        {
            commandUI = btnRoot.gameObject.AddComponent<PlayerCommandUI>();
        }

        var ui = playerUIs[pokerTable[0]];

        // The emoticon panel is found beside the human seat's Main object.
        commandUI.Init(btnRoot, pokerTable, ui.root.parent.Find("Emo").GetComponent<EmoticonUI>());
        commandUI.foldAction = OnClickFold;
        commandUI.callAction = OnClickCall;
        commandUI.checkAction = OnClickCheck;
        commandUI.raiseAction = OnClickRaise;
    }

    private void InitUI()
    {
        InitPlayerUI();
        InitBottomUI();
    }

    /// <summary>
    /// Adds a MadeUI to the history list if it has none, then shows this win.
    /// </summary>
    void AddMadeUI(string winner, Holdem.Hand bestHand, int prize)
    {
        var tr = transform.Find("Down_UI/bg_minipop_chat/bg_listline_n_history");
        MadeUI ui = tr.GetComponent<MadeUI>();
        if (ui == null)
        {
            ui = tr.gameObject.AddComponent<MadeUI>();
        }

        ui.Show(pokerTable, winner, prize, bestHand);
    }

    /// <summary>
    /// Fills the two mini-chat text children found by fixed names with the winner, the prize and
    /// the hand name.
    /// </summary>
    void SetMiniChat(Transform target, string winner, string made, int prize)
    {
        Transform winText = target.Find("Username wins");
        winText.gameObject.SetActive(true);
        winText.GetComponent<Text>().text = winner + " wins " + MoneyFormatter.ToString(prize) + " with ";
        Transform madeText = target.Find("Three of a kind");
        madeText.gameObject.SetActive(true);
        madeText.GetComponent<Text>().text = made;
    }
}
