using UnityEngine;

/// <summary>
/// Counts the round's time down and ends the round at zero.
/// </summary>
public class TimerScript : MonoBehaviour
{
    /// <summary>
    /// The round's time limit
    /// </summary>
    public int Seconds = 300;
    private float left;
    private bool running;

    public void StartTimer()
    {
        left = Seconds;
        running = true;
        Show();
    }

    public void StopTimer()
    {
        running = false;
    }

    void Update()
    {
        if (!running)
        {
            return;
        }
        left -= Time.deltaTime;
        if (left <= 0)
        {
            left = 0;
            running = false;
            GameManager.instance.TimeOver();
        }
        Show();
    }

    private void Show()
    {
        int time = (int)left;
        GetComponent<TextMesh>().text = string.Format("{0:00}:{1:00}", time / 60, time % 60);
    }
}
