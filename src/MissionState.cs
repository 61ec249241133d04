/// <summary>
/// USER_MISSION_INFO.state: PLAY while the mission runs, REWARD once its reward can be claimed.
/// </summary>
public enum MissionState
{
    PLAY = 1,
    REWARD = 2
}
