/*
 * Serializable pairing of a popup type with a UI name, matched by type through Compare.
 */
using System;
using UnityEngine;

[Serializable]
public class UiDescription
{
    [SerializeField]
    public TypeUiPop UiType;
    [SerializeField]
    public string UiName;

    public bool Compare(TypeUiPop checkType)
    {
        return UiType.Equals(checkType) ? true : false;
    }
}
