/// <summary>
/// GAME_INFO.game_state: READY before a hand, 1 to 4 the betting rounds (2 and up past the
/// pre-flop), GAMEOVER once the hand is decided.
/// </summary>
public enum GameState
{
    READY = 0,
    GAMEOVER = 5
}
