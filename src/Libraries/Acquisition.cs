using System;
using System.Collections.Generic;
using System.Linq;

namespace DrariRix.Libraries
{
    /// <summary>
    /// Holds the timestamped measures of one acquisition run together with a time offset used to
    /// derive the run's start time.
    /// </summary>
    public class Acquisition
    {
        #region Attributes
        private List<Measure> _measures;  /*!< List of all measures */
        private TimeSpan _offset = new TimeSpan(); /*!< Time offset, used during device acquisition */
        #endregion

        #region Properties

        /**
        * \brief Get\Set \ref _measures
        * \return void
        */
        public List<Measure> Measures 
        { 
            get { return _measures; }
            set { _measures = value; } 
        }
        #endregion

        #region Methods
        /**
        * \brief Default constructor of Acquisition
        */
        public Acquisition()
        {
            _measures = new List<Measure>();
            _offset = TimeSpan.Zero;
        }

        /**
        * \brief Constructor of Acquisition with time offset
        *
        * \param offset TimeSpan
        */
        public Acquisition(TimeSpan offset)
        {
            _measures = new List<Measure>();
            _offset = offset;
        }

        /**
        * \brief Get the start time of measures
        * \return DateTime
        */
        public DateTime GetStartingTime()
        {
            // Start time is the first measure's timestamp minus the offset; with a first stamp of
            // 10:00:00.500 and an offset of 500 ms this gives 10:00:00. Throws if no measure was
            // added yet.
            return (_measures.ElementAt(0).TimeStamp).Subtract(_offset);
        }

        /**
        * \brief Add an offset used during the acquisition
        *
        * \param offset TimeSpan
        * \return void
        */
        public void AddOffset(TimeSpan offset)
        {
            // Replaces any earlier offset rather than adding to it.
            _offset = offset;
        }


        /**
        * \brief Add a measure
        *
        * \param measure Measure
        * \return void
        */
        public void AddMeasure(Measure measure)
        {
            // The list keeps the caller's instance, so later changes to that measure show up here.
            _measures.Add(measure);
        }

        /**
        * \brief Get the list of measures
        * \return List<Measure>
        */
        public List<Measure> GetMeasures()
        {
            // Returns the live list, not a copy, so callers share it with this acquisition.
            return _measures;
        }

        /**
        * \brief Clear the acquisition
        * \return void
        */
        public void ClearAcquisition()
        {
            if (_measures.Count > 0)
            {
                _measures.Clear();
            }
        }
        #endregion 
    }
}
