/*
 * Shows a level countdown as whole seconds on the attached UILabel. StartTimer sets the duration
 * and start time, and each Update recomputes the remaining time from game time. A click sounds
 * once at each whole second from 6 down to 2. The label turns red when time goes negative, and the
 * shown value stops at -60. PauseTimer only halts updates, so resuming means calling StartTimer
 * again, which counts from the full duration.
 */
using UnityEngine;

public class TimerLabelScript : MonoBehaviour
{
    public float timeLeft;
    public float originalTime = 60f;
    public float startTime;
    private int i_minutes;
    private int i_seconds;
    private int i_time;
    private string s_timetext;
    public AudioClip TimerClick;
    /// <summary>
    /// Each flag becomes 1 once its step has run: played5 at 6 s left, played4 at 5 s, and so on
    /// down to played0 at 1 s.
    /// </summary>
    private int played5;
    private int played4;
    private int played3;
    private int played2;
    private int played1;
    private int played0;
    private bool timestarted;
    

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// Clears all six flags; Update calls this whenever more than 6 s remain, so a restarted timer
    /// plays its clicks again.
    /// </summary>
    public void InitBooleans()
    {
        played5 = 0;
        played4 = 0;
        played3 = 0;
        played2 = 0;
        played1 = 0;
        played0 = 0;
    }

    public void StartTimer(int levelTime)
    {
        // Resets the label to white, undoing the red shown for negative time.
        GetComponent<UILabel>().color = new Color(1f, 1f, 1f, 1f);
        originalTime = levelTime;
        timestarted = true;
        startTime = Time.time;
    }

    public void PauseTimer()
    {
        // Elapsed time is not saved here; the next StartTimer restarts from its full levelTime.
        GetComponent<UILabel>().color = new Color(1f, 1f, 1f, 1f);
        timestarted = false;
    }

    void PlayTimerCounter()
    {
        // The click plays only when GameManager reports audio as on.
        if (GameManager.instance.GetAudioSettings())
        {
            NGUITools.PlaySound(TimerClick, 1f, 1f);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!timestarted)
        {
            return;
        }
        // With levelTime 60 and 15.3 s of game time gone, timeLeft is 44.7 and the label shows 44.
        timeLeft = (originalTime) - (Time.time - startTime);
        gameObject.GetComponent<UILabel>().text = outReadableTime(timeLeft);
        if (timeLeft > 6.0)
        {
            InitBooleans();
        }
        // Each check runs on its own, so a single frame that skips past several thresholds plays
        // several clicks in that frame.
        if (timeLeft <= 6.0 && played5 == 0)
        {
            PlayTimerCounter();
            played5 = 1;
        }
        if (timeLeft <= 5.0 && played4 == 0)
        {
            PlayTimerCounter();
            played4 = 1;
        }
        if (timeLeft <= 4.0 && played3 == 0)
        {
            PlayTimerCounter();
            played3 = 1;
        }
        if (timeLeft <= 3.0 && played2 == 0)
        {
            PlayTimerCounter();
            played2 = 1;
        }
        if (timeLeft <= 2.0 && played1 == 0)
        {
            PlayTimerCounter();
            played1 = 1;
        }
        // At 1 s left only the flag is set; no click plays.
        if (timeLeft <= 1.0 && played0 == 0)
        {
            played0 = 1;
        }
    }
    private string outReadableTime(float fl_time_fp)
    {
        // Below -60 the text is fixed at "-60", and the colour is not changed here.
        if (fl_time_fp < (-60))
            return "-60";

        // The cast truncates toward zero: 44.7 shows 44, while -0.5 shows 0 yet still turns red,
        // because the float is negative.
        i_time = (int)fl_time_fp;
        i_minutes = i_time / 60;
        i_seconds = i_time % 60;
        s_timetext = string.Empty;

        s_timetext = s_timetext + i_time.ToString();

        if (fl_time_fp < 0)
        {
            GetComponent<UILabel>().color = new Color(190f / 255f, 50f / 255f, 45f / 255f, 1f);
            return s_timetext; //red timer
        }
        else
            return s_timetext;
    }
}
