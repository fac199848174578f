/*
 * Counts a fight's seconds down on a label shown as mm:ss and tells the GameManager when the count
 * reaches zero. StarTimeCount sets the seconds, clears HasTimeOver and runs only for a positive
 * time; StopTime and ContinuTimeCount pause and resume. Update gathers frame time and takes one
 * second off per whole second gathered.
 */
using UnityEngine;

/// <summary>
/// 战斗倒计时: counts the fight's seconds down on its label; at zero the time is over.
/// </summary>
public class TimeCount : MonoBehaviour
{
    public UILabel TimeLabel;
    /// <summary>
    /// 剩余秒数
    /// </summary>
    public int Time;

    private bool _run;
    /// <summary>
    /// Fraction of a second carried over between frames.
    /// </summary>
    private float _second;
    private GameManager _gameManager;

    void Awake()
    {
        if (TimeLabel == null)
        {
            TimeLabel = GetComponent<UILabel>();
        }
        GameObject go = GameObject.FindGameObjectWithTag("GameManager");
        if (go != null)
        {
            _gameManager = go.GetComponent<GameManager>();
        }
    }

    public void StarTimeCount(int time)
    {
        Time = time;
        _second = 0;
        _run = time > 0;
        if (_gameManager != null)
        {
            _gameManager.HasTimeOver = false;
        }
        Show();
    }

    public void StopTime()
    {
        _run = false;
    }

    public void ContinuTimeCount()
    {
        // Resumes only with time left, so a finished count stays stopped.
        if (Time > 0)
        {
            _run = true;
        }
    }

    void Update()
    {
        if (!_run)
        {
            return;
        }
        _second += UnityEngine.Time.deltaTime;
        // The loop covers frames longer than a second and ends as soon as time runs out.
        while (_second >= 1f && _run)
        {
            _second -= 1f;
            Time--;
            Show();
            if (Time <= 0)
            {
                Time = 0;
                _run = false;
                if (_gameManager != null)
                {
                    _gameManager.HasTimeOver = true;
                    _gameManager.TimeOver();
                }
            }
        }
    }

    void Show()
    {
        if (TimeLabel != null)
        {
            // Example: 125 seconds shows 02:05.
            TimeLabel.text = string.Format("{0:00}:{1:00}", Time / 60, Time % 60);
        }
    }
}
