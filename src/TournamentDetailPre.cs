/*
 * Window type with no behaviour of its own beyond UiWindow.
 */
using UnityEngine;

public class TournamentDetailPre : UiWindow
{
}
