/*
 * Polls Application.internetReachability at most once per sampleTime seconds while started, and
 * calls the listener only when the value differs from the last one seen. Start records the initial
 * state without notifying and begins sampling. Stop pauses polling, and Restart resumes it with a
 * fresh timer.
 */
using UnityEngine;

public class NetworkMonitor : MonoBehaviour
{
    [SerializeField]
    float sampleTime = 0.5f;

    NetworkReachability _reachability;    
    float _time;
    bool _started;

    public INetworkMonitorListener listener { get; set; }

    void Start()
    {
        _reachability = Application.internetReachability;
        Restart();
    }

    /// <summary>
    /// Restart the monitor.
    /// </summary>
    public void Restart()
    {
        _time = Time.timeSinceLevelLoad;
        _started = true;
    }

    /// <summary>
    /// Stop the monitor.
    /// </summary>
    public void Stop()
    {
        _started = false;
    }

    void Update()
    {
        // Time is measured with timeSinceLevelLoad. With sampleTime 0.5, a check runs on the first
        // frame at least half a second after the last check or Restart.
        if (_started && Time.timeSinceLevelLoad - _time >= sampleTime)
        {
            NetworkReachability r = Application.internetReachability;
            if (_reachability != r)
            {
                if (listener != null)
                    listener.OnReachablityChanged(r);

                // Stored even with no listener set, so a listener attached later only hears later
                // changes.
                _reachability = r;
            }
            _time = Time.timeSinceLevelLoad;
        }
    }
}
