using UnityEngine;

/// <summary>
/// The round: the time gauge drains while it runs, hits refill it and start boosters, and an empty
/// gauge ends the round.
/// </summary>
public class SpawnBallAssist : MonoBehaviour
{
    public static SpawnBallAssist main;

    public int score;
    public bool bHighScore;
    public bool bRewarded;
    public float boosterLeftTime;

    float timeGauge = 1;
    bool playing = true;

    void Awake()
    {
        main = this;
    }

    void Update()
    {
        if (!playing)
            return;

        boosterLeftTime = Mathf.Max(0, boosterLeftTime - Time.deltaTime);
        timeGauge = Mathf.Max(0, timeGauge - ProjectParameters.main.balance * Time.deltaTime);
        if (timeGauge > 0)
            return;

        playing = false;
        var profile = ProfileAssistant.main.local_profile;
        bHighScore = score > profile.bestscore;
        if (bHighScore)
        {
            profile.bestscore = score;
            ServiceAssistant.main.SendLeaderBoard(score);
        }
        UIAssistant.main.ShowPage(bRewarded ? "GameOver" : "Retry");
    }

    /// <summary>
    /// A ball hit: a point and addTime on the gauge; every booster_creation_rate-th hit starts a
    /// booster.
    /// </summary>
    public void CountHit()
    {
        score++;
        timeGauge = Mathf.Min(1, timeGauge + ProjectParameters.main.addTime);
        if (score % ProjectParameters.main.booster_creation_rate == 0)
            boosterLeftTime = ProjectParameters.main.booster_time;
    }

    public float GetTimeGauge()
    {
        return timeGauge;
    }

    public float GetBoosterGauge()
    {
        return boosterLeftTime / ProjectParameters.main.booster_time;
    }

    public void FullTime()
    {
        timeGauge = 1;
    }

    public void GameRestartInit()
    {
        playing = true;
    }
}
