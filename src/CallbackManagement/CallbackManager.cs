/*
 * Animates receivers over time from one static job list. Each Add call creates the runner object
 * on first use and appends a job, returning a token that can cancel, reverse or retarget it. Once
 * a frame, Update advances each job's elapsed time, calls the periodic method with the progress,
 * and calls the end method once when the duration is reached. Finished, cancelled and
 * destroyed-receiver jobs are then dropped.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CallbackManagement
{
    /// <summary>
    /// Runs callback jobs once a frame: a periodic job hands its receiver the time running 0 to 1
    /// (or 1 to 0 when inverse) over its duration, then calls its end method once.
    /// </summary>
    public class CallbackManager : MonoBehaviour
    {
        internal class Job
        {
            public ICallbackReceiver Receiver;
            public int MethodID;
            public int EndMethodID;
            public float Duration;
            public float Elapsed;
            public bool Inverse;
            public bool Unscaled;
            public bool Running = true;
        }

        /// <summary>
        /// Static, so all jobs share it, and one runner drives them.
        /// </summary>
        private static readonly List<Job> Jobs = new List<Job>();
        private static CallbackManager s_Runner;

        public static JobCancellationToken PeriodicCallback(ICallbackReceiver receiver, int methodID, float duration, bool unscaled)
        {
            return Add(receiver, methodID, -1, duration, false, unscaled);
        }

        public static JobCancellationToken PeriodicCallback(ICallbackReceiver receiver, int methodID, int endMethodID, float duration, bool unscaled)
        {
            return Add(receiver, methodID, endMethodID, duration, false, unscaled);
        }

        public static JobCancellationToken PeriodicCallbackInverse(ICallbackReceiver receiver, int methodID, float duration, bool unscaled)
        {
            return Add(receiver, methodID, -1, duration, true, unscaled);
        }

        public static JobCancellationToken PeriodicCallbackInverse(ICallbackReceiver receiver, int methodID, int endMethodID, float duration, bool unscaled)
        {
            return Add(receiver, methodID, endMethodID, duration, true, unscaled);
        }

        /// <summary>
        /// Calls methodID once, with time 1, after delay.
        /// </summary>
        public static JobCancellationToken DelayedCallback(ICallbackReceiver receiver, int methodID, float delay, bool unscaled)
        {
            // Passing -1 as the periodic method means there are no per-frame calls, only the end
            // call.
            return Add(receiver, -1, methodID, delay, false, unscaled);
        }

        private static JobCancellationToken Add(ICallbackReceiver receiver, int methodID, int endMethodID, float duration, bool inverse, bool unscaled)
        {
            // The runner is created on first use; DontDestroyOnLoad keeps it across scene loads.
            if (!s_Runner)
            {
                s_Runner = new GameObject("CallbackManager").AddComponent<CallbackManager>();
                DontDestroyOnLoad(s_Runner.gameObject);
            }
            var job = new Job { Receiver = receiver, MethodID = methodID, EndMethodID = endMethodID, Duration = duration, Inverse = inverse, Unscaled = unscaled };
            Jobs.Add(job);
            return new JobCancellationToken { Job = job };
        }

        private void Update()
        {
            // Iterates over a copy, so a callback may add jobs without breaking the loop; new jobs
            // start on the next frame.
            foreach (var job in Jobs.ToArray())
            {
                var receiverObject = job.Receiver as Object;
                // A destroyed engine object is not a null reference but tests false, which catches
                // dead receivers. Receivers that are not engine objects skip this test.
                if (!job.Running || receiverObject is not null && !receiverObject)
                {
                    // Frees the tokens only for a job that was still running, not for one already
                    // cancelled.
                    if (job.Running)
                        job.Receiver.FreeTokens();
                    job.Running = false;
                    continue;
                }
                job.Elapsed += job.Unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
                // For example, a duration of 0.5 and an elapsed time of 0.2 give 0.4, or 0.6 when
                // inverse. A duration of 0 gives 1 at once, with no division by zero.
                float time = job.Elapsed < job.Duration ? job.Elapsed / job.Duration : 1;
                if (job.Inverse)
                    time = 1 - time;
                job.Running = job.Elapsed < job.Duration;
                if (job.MethodID >= 0)
                    job.Receiver.OnCallback(job.MethodID, time);
                // The end method runs in the same frame as the last periodic call and gets the
                // same final time.
                if (!job.Running && job.EndMethodID >= 0)
                    job.Receiver.OnCallback(job.EndMethodID, time);
            }
            // Cancelled and finished jobs are removed after the loop.
            Jobs.RemoveAll(j => !j.Running);
        }
    }
}
