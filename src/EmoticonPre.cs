/*
 * A UiWindow subclass that adds no members of its own.
 */
using System;
using DG.Tweening;
using LANVEVAN;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class EmoticonPre : UiWindow
{
    
}
