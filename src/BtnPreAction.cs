/*
 * Pre-selected betting actions; NONE is last, so the default value 0 is CHECK_FOLD.
 */
using UnityEngine;

public enum BtnPreAction
{
    CHECK_FOLD,
    FOLD,
    CHECK,
    CALL,
    CALL_ANY,
    NONE
}
