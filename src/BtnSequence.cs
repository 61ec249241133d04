using UnityEngine;

/// <summary>
/// Values are 0, 1, 2 in order, so inserting a member renumbers later ones.
/// </summary>
public enum BtnSequence
{
    Frist, //Flod or Check
    Second, //Check or Call or Raise
    Third //"Call Any"
}
