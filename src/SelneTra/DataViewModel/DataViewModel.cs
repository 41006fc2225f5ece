using System;
using Microsoft.Research.DynamicDataDisplay.Common;

namespace SelneTra.DataViewModel
{
    /// <summary>
    /// Observable collection of VoltagePoint objects that can show 1024 elements history.
    /// For more information see <see cref="RingArray{T}"/> description.
    /// </summary>
    public class VoltagePointCollection : RingArray<VoltagePoint>
    {
        /// <summary>
        /// Capacity passed to the base ring; once 1024 voltage samples are stored, the chart
        /// history spans at most that many readings.
        /// </summary>
        private const int TOTAL_POINTS = 1024;

        public VoltagePointCollection()
            : base(TOTAL_POINTS)
        {
        }
    }

    /// <summary>
    /// One timestamped voltage reading. The constructor takes the value first and the time second,
    /// the reverse of the property order.
    /// </summary>
    public class VoltagePoint
    {
        public DateTime Date
        {
            get;
            set;
        }

        public double Voltage
        {
            get;
            set;
        }

        public VoltagePoint(double voltage, DateTime date)
        {
            Date = date;
            Voltage = voltage;
        }
    }


    /// <summary>
    /// Observable collection of CurrentPoint objects that can show 1024 elements history.
    /// For more information see <see cref="RingArray{T}"/> description.
    /// </summary>
    public class CurrentPointCollection : RingArray<CurrentPoint>
    {
        private const int TOTAL_POINTS = 1024;

        public CurrentPointCollection()
            : base(TOTAL_POINTS)
        {
        }
    }

    /// <summary>
    /// One timestamped current reading; the constructor takes the value before the date.
    /// </summary>
    public class CurrentPoint
    {
        public DateTime Date
        {
            get;
            set;
        }

        public double Current
        {
            get;
            set;
        }

        public CurrentPoint(double current, DateTime date)
        {
            Date = date;
            Current = current;
        }
    }

    //##################### VA Point Collection ###############################//
    /// <summary>
    /// Observable collection of VaPoint objects that can show 1024 elements history.
    /// For more information see <see cref="RingArray{T}"/> description.
    /// </summary>
    public class VaPointCollection : RingArray<VaPoint>
    {
        /// <summary>
        /// Apparent-power history uses the same 1024-sample capacity as the voltage and current
        /// rings, so all series cover the same number of readings.
        /// </summary>
        private const int TOTAL_POINTS = 1024;

        public VaPointCollection()
            : base(TOTAL_POINTS)
        {
        }
    }

    /// <summary>
    /// One timestamped apparent-power reading.
    /// </summary>
    public class VaPoint
    {
        public DateTime Date
        {
            get;
            set;
        }

        public double Va
        {
            get;
            set;
        }

        public VaPoint(double va, DateTime date)
        {
            Date = date;
            Va = va;
        }
    }


    /// <summary>
    /// Observable collection of PowerPoint objects that can show 1024 elements history.
    /// For more information see <see cref="RingArray{T}"/> description.
    /// </summary>
    public class PowerPointCollection : RingArray<PowerPoint>
    {
        private const int TOTAL_POINTS = 1024;

        public PowerPointCollection()
            : base(TOTAL_POINTS)
        {
        }
    }

    /// <summary>
    /// One timestamped real-power reading; the constructor takes the value before the date.
    /// </summary>
    public class PowerPoint
    {
        public DateTime Date
        {
            get;
            set;
        }

        public double Power
        {
            get;
            set;
        }

        public PowerPoint(double power, DateTime date)
        {
            Date = date;
            Power = power;
        }
    }
}
