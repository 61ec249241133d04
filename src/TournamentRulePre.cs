/*
 * Window type with no behaviour of its own beyond UiWindow.
 */
using UnityEngine;
using UnityEngine.UI;

public class TournamentRulePre : UiWindow
{
}
