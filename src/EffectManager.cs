using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the table's animations by stage (hand cards, flop, turn, river, showdown). A new stage
/// stops the animations of the other stages at their end state; the bet/turn lane keeps one
/// animation of a kind at a time.
/// </summary>
public class EffectManager : MonoBehaviour
{
    public static EffectManager Instance;

    private TypeAnimation _currentType = TypeAnimation.ANI_NONE;
    private List<AANiBase> _stageAnimations = new List<AANiBase>();
    private List<AANiBase> _betOrTurnAnimations = new List<AANiBase>();

    void Awake()
    {
        Instance = this;
    }

    public void SetToAnimation(TypeAnimation type)
    {
        _currentType = type;
        for (int i = _stageAnimations.Count - 1; i >= 0; i--)
        {
            if (_stageAnimations[i].aniType != type)
            {
                _stageAnimations[i].StopAnimation();
                _stageAnimations.RemoveAt(i);
            }
        }
    }

    public TypeAnimation GetCurrentTypeAnimation()
    {
        return _currentType;
    }

    /// <summary>
    /// An animation of a stage already passed ends at once in its end state.
    /// </summary>
    public void StartAnimation(AANiBase ani, TypeAnimation type)
    {
        ani.aniType = type;
        _stageAnimations.Add(ani.StartAnimation());
        if (type < _currentType)
        {
            ani.StopAnimation();
        }
    }

    /// <summary>
    /// A new bet or turn animation stops the earlier one of its kind (the previous turn's timer).
    /// </summary>
    public void StartAnimationBetOrTurn(AANiBase ani)
    {
        for (int i = _betOrTurnAnimations.Count - 1; i >= 0; i--)
        {
            if (_betOrTurnAnimations[i].aniType == ani.aniType)
            {
                _betOrTurnAnimations[i].StopAnimation();
                _betOrTurnAnimations.RemoveAt(i);
            }
        }
        _betOrTurnAnimations.Add(ani.StartAnimation());
    }

    public void ReleaseAllAnimation()
    {
        List<AANiBase> animations = new List<AANiBase>(_stageAnimations);
        animations.AddRange(_betOrTurnAnimations);
        _stageAnimations.Clear();
        _betOrTurnAnimations.Clear();
        foreach (AANiBase ani in animations)
        {
            ani.StopAnimation();
        }
    }
}
