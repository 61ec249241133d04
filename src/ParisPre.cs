/*
 * Adds no members; all of its behavior comes from the UiWindow base.
 */
using UnityEngine;
using UnityEngine.UI;
using CYDARIA.Packet;

public class ParisPre : UiWindow
{
}
