/*
 * Base class for parsed reports: the controller looks up RequestID in its table of sent requests
 * and compares DocumentId to decide whether a report is triggered.
 */
using System;

namespace Garlevik.Lrrp.Model
{
    public class LrrpReport
    {
        private UInt64 _docId;
        private UInt32 _requestID;

        public UInt64 DocumentId
        {
            get { return _docId; }
            set { _docId = value; }
        }

        public UInt32 RequestID
        {
            get { return _requestID; }
            set { _requestID = value; }
        }
    }
}
