using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class WinnerPlayer
{
    public ViewPlayer _vp;
    public CYDARIA.Packet.SHOWDOWN_PLAYER_INFO _showdownPlayer;
    public List<int> _rankMain = new List<int>();
    public List<int> _rankSub = new List<int>();
    public WinnerPlayer(ViewPlayer vp, CYDARIA.Packet.SHOWDOWN_PLAYER_INFO playerinfo)
    {
        _vp = vp;
        IsDraw = false;
        _showdownPlayer = playerinfo;
        // Reverses best_hands in place on the packet's own array, so the chat string built later
        // in ShowDownEffectForWinner lists the cards in this reversed order.
        Array.Reverse(_showdownPlayer.best_hands);
    }
    public bool IsDraw { get; set; }
    /// <summary>
    /// Turns the five best cards into comparable lists. rank is indexed by card number (0 to 14)
    /// and holds how often each number occurs, and it is scanned in ascending number order. For
    /// hand_ranking 7 to 9, repeated numbers go to _rankMain and single numbers go to _rankSub.
    /// Example: numbers 3,3,5,9,9 give main [3,9] and sub [5]. For any other ranking, only the
    /// occurrence counts are stored in _rankMain.
    /// </summary>
    public void FindRank()
    {
        // FindRank runs once per player. A non-empty main or sub list means the ranks are already
        // built, so RankSort can call it on every comparison.
        if (_rankMain.Count != 0 || _rankSub.Count != 0)
            return;

        bool sortFlag = true;
        int[] rank = new int[15];
        Array.Clear(rank, 0, rank.Length);

        // sortFlag is false only for rankings 7, 8 and 9, which are the rankings whose lists hold
        // card numbers instead of counts.
        if (_showdownPlayer.hand_ranking < 10 && _showdownPlayer.hand_ranking >= 7)
            sortFlag = false;

        for (int i = 0; i < 5; i++)
        {
            rank[_showdownPlayer.best_hands[i].number]++;
        }
        for (int i = 0; i < rank.Length; i++)
        {
            if (rank[i] == 0)
                continue;
            SetCardRank(i, rank[i], sortFlag);
        }
    }

    /// <summary>
    /// onlySort is true when sortFlag is true. In that case the count, not the card number, is
    /// stored.
    /// </summary>
    void SetCardRank(int index, int value, bool onlySort)
    {
        if (!onlySort)
        {
            if (value == 1)
                _rankSub.Add(index);
            else
                _rankMain.Add(index);
        }
        else
        {
            _rankMain.Add(value);
        }
    }

    /// <summary>
    /// The other player's lists must be at least as long as this player's, or indexing throws.
    /// Later positions overwrite isLeftWinner, so the last unequal position decides the result.
    /// Example: main [3,9] against [3,8] is equal at index 0, 9 beats 8 at index 1, and the method
    /// returns 1.
    /// </summary>
    public int Compare(List<int> othersRankMain, List<int> othersRankSub)
    {
        int sameRankCountMain = 0;
        bool isLeftWinner = true;

        for (int i = 0; i < _rankMain.Count; i++)
        {
            int result = CompareValue(_rankMain[i], othersRankMain[i]);
            if (result == 1)
                isLeftWinner = true;
            else if (result == -1)
                isLeftWinner = false;
            else
                sameRankCountMain++;
        }

        // 우선 비교에서 모두 동일할 경우.
        if (sameRankCountMain == _rankMain.Count)
        {
            // Sub equalities are added to sameRankCountMain as well, so the draw test below
            // compares against the total length of main plus sub.
            for (int i = 0; i < _rankSub.Count; i++)
            {
                int result = CompareValue(_rankSub[i], othersRankSub[i]);
                if (result == 1)
                    isLeftWinner = true;
                else if (result == -1)
                    isLeftWinner = false;
                else
                    sameRankCountMain++;
            }
        }

        // A full tie returns 0 only while GameData.IsFaceOff is set. Otherwise isLeftWinner keeps
        // its starting value true, and a tie returns 1.
        if (GameData.IsFaceOff == true && sameRankCountMain == _rankMain.Count + _rankSub.Count)
            return 0;

        return isLeftWinner ? 1 : -1;
    }

    int CompareValue(int a, int b)
    {
        if (a > b)
            return 1;
        if (a < b)
            return -1;
        return 0;
    }
}

public class Showdown : MonoBehaviour
{
    Color _winsTextColor = new Color(0.26f, 0.83f, 1f, 1f);
    bool _isLeftOnlyMe = false;
    Coroutine _corWinnerEffect = null;

    /// <summary>
    /// Set by SetShowdown. CompareWinnersCard walks these cards to highlight them against each
    /// winner's hand.
    /// </summary>
    List<ViewCard> _communitiCardList = new List<ViewCard>();
    public Pot _pot;
    /// <summary>
    /// Filled through SetShowdownPlayer after SetShowdown has cleared it, then read and reordered
    /// by the coroutine.
    /// </summary>
    List<WinnerPlayer> _vpWinner = new List<WinnerPlayer>();

    /// <summary>
    /// Reused for every winner's card string, so it is reset before each use.
    /// </summary>
    StringBuilder _builder = new StringBuilder();

    public Text _textWinsRank;

    List<CYDARIA.Packet.SHOWDOWN_POT_INFO> _showdownPotLIst = new List<CYDARIA.Packet.SHOWDOWN_POT_INFO>();

    private System.Action _onCompletedShowdown = null;

    private void OnEnable()
    {
        // Paired with the removal in OnDisable, so OnPause only runs while this component is
        // enabled.
        SceneLoader.Instance._eOnPause += OnPause;
    }

    private void OnDisable()
    {
        SceneLoader.Instance._eOnPause -= OnPause;
    }

    /// <summary>
    /// Stops any running winner sequence. A stopped sequence never invokes the completion callback.
    /// </summary>
    public void CheckStartNewGame()
    {
        if (_corWinnerEffect != null)
        {
            StopCoroutine(_corWinnerEffect);
            _corWinnerEffect = null;
        }
    }
    /// <summary>
    /// Must be called before SetShowdownPlayer. It empties the winner list and then takes the
    /// caller's lists by reference.
    /// </summary>
    public void SetShowdown(List<ViewCard> communityCardList, List<CYDARIA.Packet.SHOWDOWN_POT_INFO> potList)
    {
        _vpWinner.Clear();
        _showdownPotLIst.Clear();
        _builder.Remove(0, _builder.Length);

        _showdownPotLIst = potList;
        _communitiCardList = communityCardList;
    }
    public void SetShowdownPlayer(WinnerPlayer winner)
    {
        _vpWinner.Add(winner);
    }

    /// <summary>
    /// Restarts the winner sequence from the beginning and starts a check animation sized to the
    /// number of winners currently added.
    /// </summary>
    public void StartShowdownAnimation(bool isLeftOnlyMe, System.Action onCompletedShowdown)
    {
        if (_corWinnerEffect != null)
        {
            StopCoroutine(_corWinnerEffect);
            _corWinnerEffect = null;
        }

        _isLeftOnlyMe = isLeftOnlyMe;
        _onCompletedShowdown = onCompletedShowdown;
        _corWinnerEffect = StartCoroutine(ShowDownEffectForWinner());

        var aniCheckSm = new AniCheckSm(_vpWinner.Count);

        EffectManager.Instance.StartAnimation(aniCheckSm, TypeAnimation.ANI_CARD_SHOWDOWN);

    }

    IEnumerator ShowDownEffectForWinner()
    {
        // With no winners the coroutine ends here, and the completion callback is never invoked.
        if (_vpWinner.Count <= 0)
            yield break;
        bool isOnlyOneWinner = _vpWinner.Count == 1;

        yield return new WaitForSeconds(0.35f);

        // Ordering is only needed with more than one winner. A single winner keeps IsDraw false.
        if (!isOnlyOneWinner)
            RankSort();

        for (int i = 0; i < _vpWinner.Count; i++)
        {
            if (_vpWinner[i] == null)
                continue;

            ViewPlayer vp = _vpWinner[i]._vp;

            vp.SetUiForWinner(isOnlyOneWinner, _vpWinner[i].IsDraw);

            Transform target = vp.transform.Find("target");
            GameObject chip = Singleton<ChipManager>.Instance.GetCurrentChip().gameObject;
            Transform waitTarget = Ui.GetChipAnimationWaitTarget();
            EffectManager.Instance.StartAnimation(new AniChipSend(target.position, chip, waitTarget), TypeAnimation.ANI_CARD_SHOWDOWN);

            var showdownPlayer = _vpWinner[i]._showdownPlayer;
            // The AniChipInc animation receives the winner's table_chip and that value minus
            // delta_chip.
            EffectManager.Instance.StartAnimation(new AniChipInc(vp.GetTableChipText(), showdownPlayer.table_chip, showdownPlayer.table_chip - (ulong)showdownPlayer.delta_chip), TypeAnimation.ANI_CARD_SHOWDOWN);

            // A single winner passes -1 instead of a seat number.
            _pot.SetPot(true, isOnlyOneWinner ? -1 : _vpWinner[i]._vp._mSeatNo, _showdownPotLIst);

            _builder.Remove(0, _builder.Length);
            // Builds pairs of number and symbol joined by underscores. Example: cards 10/2 and 4/0
            // give "10/2_4/0".
            for (int j = 0; j < _vpWinner[i]._showdownPlayer.best_hands.Length; j++)
            {
                CYDARIA.Packet.HAND_INFO card = _vpWinner[i]._showdownPlayer.best_hands[j];
                _builder.Append(card.number).Append("/").Append(card.symbol);
                if (j < _vpWinner[i]._showdownPlayer.best_hands.Length - 1)
                    _builder.Append("_");
            }

            // Cards are highlighted and the rank label is shown only when _isLeftOnlyMe is false.
            if (_isLeftOnlyMe == false)
            {
                CompareWinnersCard(vp, _vpWinner[i]._showdownPlayer.best_hands);
            }

            ViewChat.aOnUpdateWinner(_vpWinner[i]._showdownPlayer.name, MoneyFormatter.ToString((double)_vpWinner[i]._showdownPlayer.delta_chip), _vpWinner[i]._showdownPlayer.hand_ranking, _builder.ToString());

            if (_isLeftOnlyMe == false)
            {
                _textWinsRank.transform.parent.gameObject.SetActive(true);
                _textWinsRank.text = DataDIc.GetRankText(_vpWinner[i]._showdownPlayer.hand_ranking, true);
                _textWinsRank.color = _winsTextColor;
            }

            // Each winner is shown for three seconds before the next one.
            yield return new WaitForSeconds(3f);
        }

        yield return new WaitForSeconds(6f);
        // The callback is cleared after one use, so it fires at most once per
        // StartShowdownAnimation.
        if (_onCompletedShowdown != null)
        {
            _onCompletedShowdown.Invoke();
            _onCompletedShowdown = null;
        }
    }

    void CompareWinnersCard(ViewPlayer vp, CYDARIA.Packet.HAND_INFO[] winnsCard)
    {
        for (int i = 0; i < _communitiCardList.Count; i++)
        {
            // true marks community cards and false marks hole cards. That flag is passed through
            // to ViewCard.
            _communitiCardList[i].CompareWithWinnsCard(winnsCard, true);
        }

        // Only the first two hole cards are compared, and only when the player holds at least two.
        if (vp != null && vp.GetCard != null && vp.GetCard.Count >= 2)
        {
            ViewCard card1 = vp.GetCard[0];
            ViewCard card2 = vp.GetCard[1];

            if (card1 != null)
                card1.CompareWithWinnsCard(winnsCard, false);
            if (card2 != null)
                card2.CompareWithWinnsCard(winnsCard, false);
        }
    }
    /// <summary>
    /// Orders winners by ascending hand_ranking, then bubbles adjacent winners that share a
    /// ranking. When Compare returns -1 the pair swaps, so the player Compare reports as greater
    /// moves ahead. When Compare returns 0, both players are marked as a draw. FindRank is cached,
    /// so the repeated calls inside the loop rebuild nothing.
    /// </summary>
    void RankSort()
    {
        // sort
        _vpWinner.Sort((a, b) =>
        {
            if (a._showdownPlayer.hand_ranking > b._showdownPlayer.hand_ranking)
                return 1;
            else if (a._showdownPlayer.hand_ranking < b._showdownPlayer.hand_ranking)
                return -1;
            return 0;
        });

        for (int i = 0; i < _vpWinner.Count; i++)
        {
            for (int j = 0; j < ((_vpWinner.Count - 1) - i); j++)
            {
                if (_vpWinner[j]._showdownPlayer.hand_ranking == _vpWinner[j + 1]._showdownPlayer.hand_ranking)
                {
                    _vpWinner[j].FindRank();
                    _vpWinner[j + 1].FindRank();
                    int compare = _vpWinner[j].Compare(_vpWinner[j + 1]._rankMain, _vpWinner[j + 1]._rankSub);
                    if (compare == -1)
                    {
                        WinnerPlayer t = _vpWinner[j];
                        _vpWinner[j] = _vpWinner[j + 1];
                        _vpWinner[j + 1] = t;
                    }
                    if (compare == 0)
                    {
                        _vpWinner[j].IsDraw = true;
                        _vpWinner[j + 1].IsDraw = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Acts only on resume. If another animation type is now current, the winner sequence is
    /// dropped without calling its completion callback.
    /// </summary>
    private void OnPause(bool isPause, float pausedTime)
    {
        if (isPause) return;

        if (_corWinnerEffect != null && EffectManager.Instance.GetCurrentTypeAnimation() != TypeAnimation.ANI_CARD_SHOWDOWN)
        {
            StopCoroutine(_corWinnerEffect);
            _corWinnerEffect = null;
        }
    }
}
