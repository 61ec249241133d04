/*
 * Friend-row actions; ViewFriends.OnPressedBtnUserAction handles each value except MAX.
 */
using UnityEngine;

public enum TypeUserAction{
    SIT,
    CHIP_SEND,
    CHIP_SENTED,
    INVITE,
    INVITE_NOT,
    MAX
}
