using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Hands out the chips that fly to a wallet (the lobby's bonus chip or the table chip) and runs the
/// count-ups of the lobby balance and of a table winner's stack.
/// </summary>
public class ChipManager : Singleton<ChipManager>
{
    protected ChipManager() { }

    const float WINNER_DURATION = 1f;

    GameObject _chipPrefab;
    GameObject _chipBonusPrefab;
    GameObject _chip;
    GameObject _chipBonus;
    ChipAnimator _chipAnimator;

    public void Init()
    {
        _chipPrefab = Resources.Load<GameObject>("Prefabs/chip");
        _chipBonusPrefab = Resources.Load<GameObject>("Prefabs/chipBonus");
        if (_chipAnimator == null)
            _chipAnimator = gameObject.AddComponent<ChipAnimator>();
    }

    /// <summary>
    /// The hidden chip of the current scene's kind (the bonus chip in the lobby), made on first use.
    /// </summary>
    public Component GetCurrentChip()
    {
        if (GameData.CurrentScene == TypeScene.Lobby)
        {
            if (_chipBonus == null)
                _chipBonus = MakeChip(_chipBonusPrefab);
            return _chipBonus.transform;
        }
        if (_chip == null)
            _chip = MakeChip(_chipPrefab);
        return _chip.transform;
    }

    GameObject MakeChip(GameObject prefab)
    {
        GameObject chip = Instantiate(prefab, transform);
        chip.SetActive(false);
        return chip;
    }

    /// <summary>
    /// Destroys the chips handed out, or only hides them when isDestroy is false.
    /// </summary>
    public void ReleaseChipAll(bool isDestroy)
    {
        foreach (GameObject chip in new[] { _chip, _chipBonus })
        {
            if (chip == null)
                continue;
            if (isDestroy)
                Destroy(chip);
            else
                chip.SetActive(false);
        }
    }

    /// <summary>
    /// Counts the lobby's chips (or gems) up from oldValue to newValue.
    /// </summary>
    public void StartIncreaseChipAnimation(ulong newValue, ulong oldValue, bool isChip = true, Action onComplete = null)
    {
        StartCoroutine(_chipAnimator.ChipIncreaseAnimation(newValue, oldValue, isChip, onComplete));
    }

    public Coroutine StartIncreaseChipWinnerAnimation(Text text, ulong total, ulong from)
    {
        return StartCoroutine(IncreaseWinner(text, total, from));
    }

    public void StopCoroutineAni(Coroutine coroutine)
    {
        StopCoroutine(coroutine);
    }

    IEnumerator IncreaseWinner(Text text, ulong total, ulong from)
    {
        for (float time = 0; time < WINNER_DURATION; time += Time.deltaTime)
        {
            text.text = MoneyFormatter.ToString((double)(from + (ulong)((total - from) * (time / WINNER_DURATION))));
            yield return null;
        }
        text.text = MoneyFormatter.ToString((double)total);
    }
}
