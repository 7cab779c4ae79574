/*
 * Combines several bounded counters into one overall percentage. Each ProgressItem keeps a value
 * between its own minimum and maximum, and every valid set of Value asks its ProgressAggregator to
 * recompute from all items. An item only counts once it is in the aggregator's array, added
 * through the constructor or Add, because giving an item an aggregator does not register it.
 */
using System;

namespace IXVEVO.CUE.TALSALIA.ProtectTab
{
    public class ProgressAggregator
    {
        private ProgressItem[] progressItems;
        private int currentProgressPercent = 0;

        public ProgressAggregator(params ProgressItem[] items)
        {
            this.progressItems = items;
        }
        public void Add(ProgressItem pi)
        {
            // Grows the array by one on each call by copying it, which keeps the order and puts
            // the new item last. An item added twice is counted twice.
            ProgressItem[] items = new ProgressItem[progressItems.Length + 1];
            progressItems.CopyTo(items, 0);
            items[progressItems.Length] = pi;
            progressItems = items;
        }
        public void UpdateProgress(ProgressItem Sender, int value)
        {
            int totalMax = 0;
            int totalCurr = 0;

            foreach (ProgressItem pi in progressItems)
            {
                totalMax += pi.Range;
                totalCurr += pi.Value - pi.Minimum;
            }

            // With no items, or with every range zero, totalMax is 0. The stored percent then
            // stays as it was and no division by zero happens.
            if (totalMax > 0)
            {
                // Example: items 0..10 at 5 and 0..30 at 30 give 35 of 40, which is 87.5.
                // decimal.Round rounds halves to even, so the result is 88, while 62.5 would give
                // 62.
                int newPercent = (int)decimal.Round((decimal)(100.0 * totalCurr) / totalMax, 0);
                if (this.currentProgressPercent != newPercent)
                    this.currentProgressPercent = newPercent;
            }
        }
    }

    public class ProgressItem
    {
        private ProgressAggregator aggregator;
        private int minimum = 0;
        private int maximum = 0;
        private int currentValue = 0;

        public ProgressItem(ProgressAggregator progressAggregator)
        {
            this.aggregator = progressAggregator;
        }

        public ProgressItem(ProgressAggregator progressAggregator, int max)
        {
            this.aggregator = progressAggregator;
            this.maximum = max;
        }

        public ProgressItem(ProgressAggregator progressAggregator, int min, int max)
        {
            this.aggregator = progressAggregator;
            this.minimum = min;
            this.maximum = max;
        }

        public int Maximum
        {
            get
            {
                return maximum;
            }
            set
            {
                // Lowering the maximum pulls the value and minimum down with it, so minimum <=
                // value <= maximum still holds. This clamping does not call the aggregator.
                maximum = value;
                if (this.currentValue > maximum)
                    this.currentValue = maximum;
                if (this.minimum > maximum)
                    this.minimum = maximum;
            }
        }
        public int Minimum
        {
            get
            {
                return minimum;
            }
            set
            {
                minimum = value;
                if (this.currentValue < minimum)
                    this.currentValue = minimum;
                if (this.maximum < minimum)
                    this.maximum = minimum;
            }
        }
        public int Range
        {
            //convenience method for calculating aggregate progress 
            get
            {
                return maximum - minimum;
            }
        }

        public int Value
        {
            get
            {
                return currentValue;
            }
            set
            {
                // An out-of-range value throws and changes nothing. An in-range value is stored
                // before the aggregator is called, because UpdateProgress reads each item's Value.
                if (this.minimum <= value && value <= this.maximum)
                {
                    this.currentValue = value;
                    aggregator.UpdateProgress(this, value);
                }
                else
                    throw new ArgumentException(string.Format("value out of range!   {0} is outside the Minimum/Maximum range of {1} to {2}.",value, minimum, maximum));
            }
        }
    }
}
