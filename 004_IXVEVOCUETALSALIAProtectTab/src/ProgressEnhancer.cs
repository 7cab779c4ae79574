using System;

namespace IXVEVO.CUE.TALSALIA.ProtectTab
{
    public class ProgressEnhancer
    {
        #region member variables

        private DateTime timeOfFirstProgressEvent;
        private DateTime timeOfFirst100PercentProgressEvent;
        private DateTime timeOfLast100PercentProgressEvent;

        private long completedSteps = 0;
        private long totalSteps = 0;
        private int currentProgressValue = 0;

        private int progressMin = 0;
        private int progressMax = 100;

        private long nextProgressNotificationTick = 0;
        private long progressNotificationFrequency = TimeSpan.TicksPerSecond;	// once per second.

        private double linearFudgeFactor;
        private double overheadFudgeValue;
        private double milliSecondsPerStep;
        public delegate void ProgressUpdateDelegate(object sender, EventArgs args);
        private event ProgressUpdateDelegate f;

        #endregion member variables

        public ProgressEnhancer(double fudgeFactor, double overhead, double millisPerStep)
		{
            linearFudgeFactor = fudgeFactor;
            overheadFudgeValue = overhead;
            milliSecondsPerStep = millisPerStep;
		}

        /// <summary>
        /// Handlers are added and removed under a lock on this instance.
        /// </summary>
        public event ProgressUpdateDelegate OnProgressEvent
        {
            add
            {
                lock (this)
                {
                    f += value;
                }
            }
            remove
            {
                lock (this)
                {
                    f -= value;
                }
            }
        }

        public void IncomingProgressEvent(long completed, long total)
        {
        }


        private void SendProgressNotification(BackupProgressEventArgs args)
        {
            // Calls that arrive before the next tick are dropped, not queued. The first call
            // always passes because the tick starts at 0.
            if (nextProgressNotificationTick < DateTime.Now.Ticks)
            {
                // The next allowed notice is one second (10,000,000 ticks) after this one.
                nextProgressNotificationTick = DateTime.Now.Ticks + progressNotificationFrequency;
                // A handler exception is traced, not passed to the caller. Handlers after the one
                // that threw are not invoked for this notice.
                try
                {
                    if (null != f)
                        f(this, args);
                    else
                        Trace("The wheels of progress are turning, but nobody is listening.");
                }
                catch (Exception e)
                {
                    Trace("Unable to update progress.  {0}", e);
                }
            }
        }

        private string Trace(string msg, params object[] things)
        {
            return Utilities.Utils.Trace(this, msg, things);
        }
        public TimeSpan TimeSpentThusFar
        {
            get
            {
                return (DateTime.Now - timeOfFirstProgressEvent);
            }
        }

        public TimeSpan EstimatedTimeRemaining
        {
            get
            {
				throw new Exception("todo!");
            }
        }

        public int CurrentProgressPercentage
        {
            get
            {
                // This is always 100, whatever steps have been reported.
                return 100;
            }
        }

        public TimeSpan EstimatedTotalTime
        {
            get
            {
				// The total is reported as the elapsed time, so it always equals TimeSpentThusFar.
				long t = this.TimeSpentThusFar.Ticks;
				TimeSpan ret = new TimeSpan(t);
				return ret;
            }
        }
	}

	/// <summary>
	/// Carries the completed and total step counts, fixed at construction.
	/// </summary>
	public class ProgressEnhancerProgressEventArgs: EventArgs
	{
		private long completedSteps;
		private long totalSteps;

		public ProgressEnhancerProgressEventArgs(long completed, long total)
		{
			completedSteps = completed;
			totalSteps = total;
		}

		public override string ToString()
		{
			return string.Format("ProgressEnhancerProgressEventArgs: completed {0} of {1} steps.", completedSteps, totalSteps);
		}

		public long Completed
		{
			get
			{
				return completedSteps;
			}
		}
		public long Total
		{
			get
			{
				return totalSteps;
			}
		}
	}
}
