/*
 * Turns raw completed/total step reports into a steadily rising percentage and time estimates, and
 * passes them on to listeners at most once per interval. IncomingProgressEvent records when
 * reports start and when one first reaches the total, then raises OnProgressEvent through
 * SendProgressNotification. Until that first full report, progress comes from the step counts,
 * shrunk by the fudge factor. After it, progress comes from elapsed time measured against
 * EstimatedTotalTime, which stays fixed from then on.
 */
using System;

namespace IXVEVO.CUE.TALSALIA.ProtectTab
{
    public class ProgressEnhancer
    {
        #region member variables

        /// <summary>
        /// DateTime.MinValue, the default value, marks a moment that has not happened yet.
        /// </summary>
        private DateTime timeOfFirstProgressEvent;
        private DateTime timeOfFirst100PercentProgressEvent;
        private DateTime timeOfLast100PercentProgressEvent;

        private long completedSteps = 0;
        private long totalSteps = 0;
        private int currentProgressValue = 0;

        private int progressMin = 0;
        private int progressMax = 100;

        /// <summary>
        /// Starting at 0 lets the very first report through.
        /// </summary>
        private long nextProgressNotificationTick = 0;
        private long progressNotificationFrequency = TimeSpan.TicksPerSecond;	// once per second.

        /// <summary>
        /// A fraction that stretches the step count or measured time, so 0.25 adds a quarter. The
        /// overhead is added in milliseconds, and millisPerStep is the guess used before any step
        /// completes.
        /// </summary>
        private double linearFudgeFactor;
        private double overheadFudgeValue;
        private double milliSecondsPerStep;
        public delegate void ProgressUpdateDelegate(object sender, EventArgs args);
        private event ProgressUpdateDelegate progressHandlers;

        #endregion member variables

        public ProgressEnhancer(double fudgeFactor, double overhead, double millisPerStep)
		{
            linearFudgeFactor = fudgeFactor;
            overheadFudgeValue = overhead;
            milliSecondsPerStep = millisPerStep;
		}

        public event ProgressUpdateDelegate OnProgressEvent
        {
            add
            {
                lock (this)
                {
                    progressHandlers += value;
                }
            }
            remove
            {
                lock (this)
                {
                    progressHandlers -= value;
                }
            }
        }

        /// <summary>
        /// Takes a progress report of the underlying task and passes on the enhanced progress (at most once a second).
        /// </summary>
        public void IncomingProgressEvent(long completed, long total)
        {
            if (timeOfFirstProgressEvent == DateTime.MinValue)
                timeOfFirstProgressEvent = DateTime.Now;
            // Completed at or past total counts as done, and that includes a report of 0 of 0.
            if (completed >= total)
            {
                if (timeOfFirst100PercentProgressEvent == DateTime.MinValue)
                    timeOfFirst100PercentProgressEvent = DateTime.Now;
                timeOfLast100PercentProgressEvent = DateTime.Now;
            }
            completedSteps = completed;
            totalSteps = total;
            // Math.Max keeps the reported figure from dropping when progress switches to the
            // clock. With fudge 0.25, 100 of 100 steps gives 80, but right after that switch
            // elapsed/(elapsed*1.25+overhead) is at most 0.8.
            currentProgressValue = Math.Max(currentProgressValue, CurrentProgressPercentage);
            BackupProgressEventArgs args = new BackupProgressEventArgs();
            args.currentStep = completed;
            args.totalSteps = total;
            args.currentTaskPercentage = currentProgressValue;
            SendProgressNotification(args);
        }


        private void SendProgressNotification(BackupProgressEventArgs args)
        {
            // Reports that arrive inside the interval are not forwarded. The first report after
            // the interval ends is forwarded.
            if (nextProgressNotificationTick < DateTime.Now.Ticks)
            {
                nextProgressNotificationTick = DateTime.Now.Ticks + progressNotificationFrequency;
                // A handler that throws is traced, not rethrown, so the caller reporting progress
                // carries on. The next tick has already been set, so the next attempt waits a full
                // interval.
                try
                {
                    if (null != progressHandlers)
                        progressHandlers(this, args);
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
				// Clamped at zero, because elapsed time can run past the estimate.
				TimeSpan left = EstimatedTotalTime - TimeSpentThusFar;
				return left > TimeSpan.Zero ? left : TimeSpan.Zero;
            }
        }

        public int CurrentProgressPercentage
        {
            get
            {
                // By the steps until the task first reports 100% (the total stretched by the fudge factor, leaving room
                // for what follows), by the clock after that.
                double done = timeOfFirst100PercentProgressEvent == DateTime.MinValue
                    ? (totalSteps == 0 ? 0 : completedSteps / (totalSteps * (1 + linearFudgeFactor)))
                    : TimeSpentThusFar.TotalMilliseconds / Math.Max(1, EstimatedTotalTime.TotalMilliseconds);
                // Maps the fraction onto progressMin..progressMax. Example: fudge 0.25 and 50 of
                // 100 steps give 50/125 = 0.4, which is 40. Once time-based, 28 s elapsed against
                // a 35 s estimate gives 80.
                return progressMin + (int)((progressMax - progressMin) * Math.Min(1.0, done));
            }
        }

        public TimeSpan EstimatedTotalTime
        {
            get
            {
				// The time to the first 100% report (or, until then, the time per step so far, millisecondsPerStep before
				// any) stretched by the fudge factor, plus the overhead (milliseconds).
				double ms;
				if (timeOfFirst100PercentProgressEvent != DateTime.MinValue)
					ms = (timeOfFirst100PercentProgressEvent - timeOfFirstProgressEvent).TotalMilliseconds;
				else
					ms = totalSteps * (completedSteps > 0 ? TimeSpentThusFar.TotalMilliseconds / completedSteps : milliSecondsPerStep);
				// Example: a first full report after 20 s, with fudge 0.5 and overhead 5000, gives
				// 20000*1.5+5000 ms, which is 35 s.
				return TimeSpan.FromMilliseconds(ms * (1 + linearFudgeFactor) + overheadFudgeValue);
            }
        }
	}

	/// <summary>
	/// Holds a completed/total step pair with read-only accessors and a readable ToString.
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
