using System;
using System.Data;
using System.Threading;

namespace LorviVia.BIMReview.Revit2013Addin
{
    /// <summary>
    /// DataImportResults stores the imported data in a DataTable in a threadsafe manner.
    /// </summary>
    class DataImportResults
    {
        /// <summary>
        /// Guards the table, the completed flag and the read counter; it also serves as the Monitor
        /// object for the producer's wait.
        /// </summary>
        private object mLock = new object();  // used for synchronisation of the threads

        /// <summary>
        /// Temporary DataTable buffer for markup sataus data import
        /// </summary>
        private DataTable mImportedData = new DataTable();

        /// <summary>
        /// Local flag determines whether thread is complete or not.
        /// </summary>
        private bool mCompleted = false;

        /// <summary>
        /// Counts rows handed to the reader over all calls, since the table is cleared after each
        /// read.
        /// </summary>
        private int mResultsRead = 0;

        /// <summary>
        /// Constructor - initializes the imported data table column definitions
        /// </summary>
        public DataImportResults()
        {
            // Add columns to data table
            mImportedData.Columns.Add("Unique ID", typeof(string));
            // Column order must match the indexes used in AddResult and AssignElementStatus.
            mImportedData.Columns.Add("Tracking Status", typeof(string));
            mImportedData.Columns.Add("Production Status", typeof(string));
            mImportedData.Columns.Add("Purchase Order", typeof(string));
            mImportedData.Columns.Add("Supplier", typeof(string));
            mImportedData.Columns.Add("Order Quantity", typeof(string));
            mImportedData.Columns.Add("Received Quantity", typeof(string));
            mImportedData.Columns.Add("Delivery Date", typeof(string));
        }

        /// <summary>
        /// Set by the worker when every row is added; once true, AddResult drops further rows.
        /// </summary>
        public bool Completed
        {
            get
            {
                lock (mLock)
                {
                    return mCompleted;
                }
            }

            internal set
            {
                lock (mLock) // lock this portion so other threads have to wait
                {
                    mCompleted = value;
                }
            }
        }

        /// <summary>
        /// Get the buffered import status data
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public bool GetResults(out DataTable data)
        {
            // Try to lock the common data - wait if we can't...
            lock (mLock)       // lock this portion so other threads have to wait
            {
                // More to do while buffered rows are waiting to be read...
                bool moreThingsToDo = (mImportedData.Rows.Count > 0);

                // Null means no new rows since the last call; callers must check for it before
                // use.
                data = null;

                // If we have imported data, return it...
                if (mImportedData.Rows.Count > 0)
                {
                    // A copy is handed out so the reader works outside the lock while the producer
                    // refills the table.
                    data = mImportedData.Copy();
                    mResultsRead += mImportedData.Rows.Count;

                    mImportedData.Rows.Clear();

                    // Notify importing thread data queue has been emptied.
                    Monitor.Pulse(mLock);
                }

                // Computed before the read, so it is true exactly when this call returned rows.
                return moreThingsToDo;
            }
        }

        /// <summary>
        /// Add markup status data imported from BIMproject database.
        /// </summary>
        /// <param name="importedRow"></param>
        /// <param name="index"></param>
        public bool AddResult(DataRow importedRow, int index)
        {
            bool moreThingsToDo = false;
            lock (mLock)       // lock this portion so other threads have to wait
            {
                // No point adding if import is completed...
                if (!mCompleted)
                {
                    // Only the first eight columns are copied; the row must have at least eight or
                    // this throws.
                    mImportedData.Rows.Add(new Object[]{importedRow[0], importedRow[1], importedRow[2], importedRow[3], importedRow[4], importedRow[5], importedRow[6], importedRow[7]});

                    moreThingsToDo = true;

                    // The producer pauses every 250 rows until the reader pulses, which bounds the
                    // buffer at about 250 rows.
                    if((index % 250) == 0)
                    {
                        // Wait until someone pulses
                        Monitor.Wait(mLock);
                    }
                }
            }

            return moreThingsToDo;
        }
    }
}
