/*
 * Holds a parsed position report: time, coordinates, radius, altitude, confidence and speeds, as
 * plain settable values with no checks.
 */
using System;

namespace Garlevik.Lrrp.Model
{
    /// <summary>
    /// The controller raises OnImmediateReport only for this type, and only when the document id is
    /// not the triggered one; a triggered report of this type goes to the trigger callback instead.
    /// </summary>
    public class LrrpImmediateReport : LrrpReport
    {
        #region Member Variables

        /// <summary>
        /// A field the parser does not set keeps its default, zero or default(DateTime), so a zero
        /// value cannot be told apart from an absent one.
        /// </summary>
        private DateTime _infoTime;
        private double _latitude;
        private double _longitude;
        private double _radius;
        private double _altitude;
        private float _altitudeAccurancy;
        private Int32 _levelOfConfidence;
        private float _speedVertical;
        private float _speedHorizontal;

        #endregion Member Variables

        #region Public Properties
        
        public DateTime InfoTime
        {
            get { return _infoTime; }
            set { _infoTime = value; }
        }

        public double Latitude
        {
            get { return _latitude; }
            set { _latitude = value; }
        }

        public double Longitude
        {
            get { return _longitude; }
            set { _longitude = value; }
        }

        public double Radius
        {
            get { return _radius; }
            set { _radius = value; }
        }

        public double Altitude
        {
            get { return _altitude; }
            set { _altitude = value; }
        }

        public float AltitudeAccurancy
        {
            get { return _altitudeAccurancy; }
            set { _altitudeAccurancy = value; }
        }

        public Int32 LevelOfConfidence
        {
            get { return _levelOfConfidence; }
            set { _levelOfConfidence = value; }
        }

        public float SpeedVertical
        {
            get { return _speedVertical; }
            set { _speedVertical = value; }
        }

        public float SpeedHorizontal
        {
            get { return _speedHorizontal; }
            set { _speedHorizontal = value; }
        }

        #endregion Public Properties
    }
}
