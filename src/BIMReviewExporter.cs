using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;

namespace LorviVia.BIMReview.Revit2013Addin
{
    /// <summary>
    /// Wraps one export run; a new instance is made for each export and dropped when it ends or is
    /// cancelled.
    /// </summary>
    internal sealed class BIMReviewExporter
    {
        // Exporting thread agent
        private ExporterThreadAgent mThreadAgent;

        // Active Revit document
        private UIDocument mDocument;

        // private Constructor
        private BIMReviewExporter()
        { }

        /// <summary>
        /// Constructor - called from BIMReviewApplication class
        /// </summary>
        /// <param name="document"></param>
        public BIMReviewExporter(UIDocument document)
        {
            mDocument = document;
        }

        /// <summary>
        /// Start the exporter thread for BIM Review model items
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public bool StartExport(string fileName)
        {
            mThreadAgent = new ExporterThreadAgent(mDocument, fileName);

            // False means the agent refused to start, for example because a thread was already
            // alive.
            return mThreadAgent.Start();
        }

        /// <summary>
        /// Idle Event handler to check exporter thread state
        /// </summary>
        /// <param name="progress"></param>
        /// <returns></returns>
        public bool Processing(ref int progress)
        {
            // Thread state is the only completion signal; no result or error flag is passed back.
            if((mThreadAgent != null) && (mThreadAgent.ThreadIsAlive))
            {
                progress = mThreadAgent.Progress;
                return true;
            }
            else
            {
                progress = -1;
                return false;
            }    
        }

        /// <summary>
        /// Stop the exporter - called from exit of export, user cancel click or cancel task handlers
        /// </summary>
        public void StopExport()
        {
            if(mThreadAgent != null)
            {
                if (mThreadAgent.ThreadIsAlive)
                {
                    // The agent is asked to stop, then joined; it ends after the element it is on.
                    mThreadAgent.Stop();
                    mThreadAgent.WaitForFinish();
                }
                mThreadAgent = null;
            }
        }
    }
}
