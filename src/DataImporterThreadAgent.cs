/*
 * Runs the import's database work on a background thread and returns the rows through a shared
 * DataImportResults buffer. Start packs the buffer, element list, contract name and parameter map
 * into one tuple for Run, which gathers measured values for each element of a handled type into an
 * XML document, sends it to the database in one call and adds every returned row to the buffer.
 * Progress is a plain property that the worker increases through reflection in small steps, and
 * ThreadIsAlive and Progress let a poller follow the run. The buffer makes the worker pause every
 * 250 rows until the reader drains it, and a complete run ends by marking the buffer Completed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Threading;
using System.Xml;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;

namespace LorviVia.BIMReview.Revit2013Addin
{
    internal sealed class DataImporterThreadAgent
    {
        /// <summary>
        /// Importing thread
        /// </summary>
        private Thread mThread;

        /// <summary>
        /// Flag set once the thread was started
        /// </summary>
        private bool mThreadStarted = false;

        /// <summary>
        /// The context of the UI thread that made this agent; the worker's error is shown there.
        /// </summary>
        private SynchronizationContext mUIContext = SynchronizationContext.Current ?? new SynchronizationContext();

        /// <summary>
        /// Default constructor
        /// </summary>
        public DataImporterThreadAgent()
        {
        }

        /// <summary>
        /// Check to see if thread is still running.
        /// </summary>
        public bool ThreadIsAlive
        {
            get
            {
                // False both before Start is first called and after the worker has returned from
                // Run.
                return (mThread != null) && mThread.IsAlive;
            }
        }

        /// <summary>
        /// Check is thread was started
        /// </summary>
        public bool ThreadStarted
        {
            get
            {
                // Stays true after the thread ends; only ThreadIsAlive shows whether the thread is
                // still running.
                return mThreadStarted;
            }
        }

        /// <summary>
        /// Importer progress
        /// </summary>
        public int Progress
        {
            // An auto-property without locking, written on the worker thread by UpdateProgress and
            // read by whoever polls the agent.
            get;
            set;
        }

        /// <summary>
        /// Start thread for importing status data of the model elements
        /// </summary>
        /// <param name="results"></param>
        /// <param name="elementList"></param>
        /// <param name="contractName"></param>
        /// <param name="sharedParametersGuidMap"></param>
        /// <returns></returns>
        public bool Start(DataImportResults results, IList<Element> elementList, string contractName, Dictionary<String, Guid> sharedParametersGuidMap)
        {
            // A running agent refuses a second start; once the thread has ended, the same agent
            // can start again with a new thread.
            if (ThreadIsAlive)
                return false;

            // ParameterizedThreadStart passes exactly one object, so all four arguments travel in
            // one tuple and Run unpacks it.
            mThread = new Thread(new ParameterizedThreadStart(this.Run));
            mThread.Start(new Tuple<DataImportResults, IList<Element>, string, Dictionary<String, Guid>>(results, elementList, contractName, sharedParametersGuidMap));
            mThreadStarted = true;

            return mThreadStarted;
        }

        /// <summary>
        /// Wait for importing thread to finish.
        /// </summary>
        public void WaitForFinish()
        {
            if (ThreadIsAlive)
            {
                mThread.Join();
            }
        }

        /// <summary>
        /// Importing thread callback method.
        /// </summary>
        /// <param name="data"></param>
        public void Run(object data)
        {
            // The as-cast yields null for any other argument type, and Run then returns without
            // touching progress or the buffer.
            Tuple<DataImportResults, IList<Element>, String, Dictionary<string, Guid>> args = data as Tuple<DataImportResults, IList<Element>, String, Dictionary<string, Guid>>;
            if (args != null)
            {
                // The first 5 points show that the run has started before any element is read.
                UpdateProgress(5);

                try
                {
                    GetElementStatus(args.Item1, args.Item2, args.Item3, args.Item4);
                }
                catch (Exception ex)
                {
                    // Nothing above this worker thread catches, so the error is shown to the user, on
                    // the UI thread: a window shown from this thread races the UI thread's message loop.
                    mUIContext.Post(state => System.Windows.Forms.MessageBox.Show(ex.Message, AddinStrings.BIMProjectCaption), null);
                }

                // Runs after success, after an error and after an early return, subtracting 100
                // from the accumulated progress; for example, a run that reached 90 ends at -10.
                UpdateProgress(-100);
            }
        }

        private void GetElementStatus(DataImportResults results, IList<Element> elementList, string contractName, Dictionary<string, Guid> sharedParametersGuidMap)
        {
            Dictionary<String, object> elementParameterMap = new Dictionary<string, object>();

            // Spreads about 45 steps over the element pass; for example, 450 elements give max(1,
            // 900 / 90) = 10, so progress rises by 1 every 10 elements, 45 in all; max(1, ...)
            // keeps the modulo below from dividing by zero when there are fewer than 45 elements.
            int increment = Math.Max(1, (elementList.Count * 2) / 90);
            int elementCount = 0;
            XmlDocument XMLDoc = new XmlDocument();
            // One RevitMark child is added under this root for each handled element, and the whole
            // document is sent as a string after the loop.
            XMLDoc.LoadXml("<RevitMarks></RevitMarks>");
            foreach (Element element in elementList)
            {
                // Only these element types produce a RevitMark entry; every element, of any type,
                // still counts toward progress below.
                if ((element is FamilyInstance) || (element is Extrusion) || (element is Sweep) || (element is HostObject) || (element is MEPSystem) || (element is Rebar))
                { 
                    XmlNode markNode = XMLDoc.CreateNode(XmlNodeType.Element, "RevitMark", string.Empty);

                    // Fills the map with the measured values for this element, which the attribute
                    // lines below read by key.
                    PopulateParameterMap(element, elementParameterMap);

                    XmlAttribute nodeAttribute = XMLDoc.CreateAttribute("UniqueID");
                    nodeAttribute.Value = element.UniqueId;
                    markNode.Attributes.Append(nodeAttribute);

                    nodeAttribute = XMLDoc.CreateAttribute("category");
                    // Every key read here is always added by PopulateParameterMap, so each lookup
                    // finds a value, which is 0 when the element lacks that parameter.
                    nodeAttribute.Value = elementParameterMap["Category"].ToString();
                    markNode.Attributes.Append(nodeAttribute);

                    nodeAttribute = XMLDoc.CreateAttribute("family");
                    nodeAttribute.Value = elementParameterMap["Family"].ToString();
                    markNode.Attributes.Append(nodeAttribute);

                    nodeAttribute = XMLDoc.CreateAttribute("length");
                    nodeAttribute.Value = elementParameterMap["Length"].ToString();
                    markNode.Attributes.Append(nodeAttribute);

                    nodeAttribute = XMLDoc.CreateAttribute("width");
                    nodeAttribute.Value = elementParameterMap["Width"].ToString();
                    markNode.Attributes.Append(nodeAttribute);

                    nodeAttribute = XMLDoc.CreateAttribute("height");
                    nodeAttribute.Value = elementParameterMap["Height"].ToString();
                    markNode.Attributes.Append(nodeAttribute);

                    nodeAttribute = XMLDoc.CreateAttribute("area");
                    nodeAttribute.Value = elementParameterMap["Area"].ToString();
                    markNode.Attributes.Append(nodeAttribute);

                    nodeAttribute = XMLDoc.CreateAttribute("volume");
                    nodeAttribute.Value = elementParameterMap["Volume"].ToString();
                    markNode.Attributes.Append(nodeAttribute);

                    nodeAttribute = XMLDoc.CreateAttribute("perimeter");
                    nodeAttribute.Value = elementParameterMap["Perimeter"].ToString();
                    markNode.Attributes.Append(nodeAttribute);

                    nodeAttribute = XMLDoc.CreateAttribute("size");
                    nodeAttribute.Value = elementParameterMap["Size"].ToString();
                    markNode.Attributes.Append(nodeAttribute);

                    nodeAttribute = XMLDoc.CreateAttribute("overallheight");
                    nodeAttribute.Value = elementParameterMap["OverallHeight"].ToString();
                    markNode.Attributes.Append(nodeAttribute);

                    nodeAttribute = XMLDoc.CreateAttribute("overallwidth");
                    nodeAttribute.Value = elementParameterMap["OverallWidth"].ToString();
                    markNode.Attributes.Append(nodeAttribute);

                    // When the root is empty, FirstChild is null and XmlNode.InsertAfter puts the
                    // node at the start; after that each new node goes right after the first one,
                    // so elements A, B, C end up in the order A, C, B.
                    XMLDoc.DocumentElement.InsertAfter(markNode, XMLDoc.DocumentElement.FirstChild);
                 }

                 // Update progress..
                 elementCount++;
                 // elementCount counts every element in the list, including types that are skipped
                 // above.
                 if((elementCount % increment) == 0)
                 {
                    UpdateProgress(1);
                 }
            }

            // Runs on the worker thread; a database exception here ends the run, and Run shows it.
            DataTable markStatus = BIMProjectDatabaseAccess.GetBatchMarkStatusDataSet(contractName, XMLDoc.InnerXml);

            // Spreads about 45 steps over the returned rows; for example, 450 rows give 450 / 45 +
            // 1 = 11, so about 40 steps; the +1 keeps the divisor at least 1 when there are fewer
            // than 45 rows or none.
            increment = (markStatus.Rows.Count / 45) + 1;
            elementCount = 0;

            foreach (DataRow statusRow in markStatus.Rows)
            {
                elementCount++;

                // AddResult returns false once the buffer is marked Completed, which ends the loop
                // without setting Completed again; every 250th row, it also blocks the worker
                // until GetResults drains the buffer.
                if (!results.AddResult(statusRow, elementCount))
                {
                    return;
                }

                if ((elementCount % increment) == 0)
                {
                    UpdateProgress(1);
                }
            }

            // Set only after every row has been added, so a reader polling Completed knows no more
            // rows will follow.
            results.Completed = true;
        }

        private void AssignElementStatus(Element element, DataRow statusData, UIDocument revitDocument, Dictionary<String, Guid> sharedParametersGuidMap)
        {
            if ((statusData != null) && (statusData.ItemArray.Length > 0))
            {
                Element revitElement = revitDocument.Document.GetElement(element.Id);
                if (revitElement != null)
                {
                    // Setting Tracking Status
                    Parameter parameter = revitElement.get_Parameter(sharedParametersGuidMap["Tracking Status"]);
                    if ((parameter != null) && (!String.IsNullOrEmpty(statusData[1].ToString())))
                    {
                        parameter.Set(statusData[1].ToString());
                    }

                    // Setting Production Status
                    parameter = revitElement.get_Parameter(sharedParametersGuidMap["Production Status"]);
                    if ((parameter != null) && (!String.IsNullOrEmpty(statusData[2].ToString())))
                    {
                        parameter.Set(statusData[2].ToString());
                    }

                    // Setting Purchase Order
                    parameter = revitElement.get_Parameter(sharedParametersGuidMap["Purchase Order"]);
                    if ((parameter != null) && (!String.IsNullOrEmpty(statusData[3].ToString())))
                    {
                        parameter.Set(statusData[3].ToString());
                    }

                    // Setting Supplier
                    parameter = revitElement.get_Parameter(sharedParametersGuidMap["Supplier"]);
                    if ((parameter != null) && (!String.IsNullOrEmpty(statusData[4].ToString())))
                    {
                        parameter.Set(statusData[4].ToString());
                    }

                    // Setting Order Quantity
                    parameter = revitElement.get_Parameter(sharedParametersGuidMap["Order Quantity"]);
                    if ((parameter != null) && (!String.IsNullOrEmpty(statusData[5].ToString())))
                    {
                        parameter.Set(statusData[5].ToString());
                    }

                    // Setting Receive Quatity
                    parameter = revitElement.get_Parameter(sharedParametersGuidMap["Received Quantity"]);
                    if ((parameter != null) && (!String.IsNullOrEmpty(statusData[6].ToString())))
                    {
                        parameter.Set(statusData[6].ToString());
                    }

                    // Setting Delivery Date
                    parameter = revitElement.get_Parameter(sharedParametersGuidMap["Delivery Date"]);
                    if ((parameter != null) && (!String.IsNullOrEmpty(statusData[7].ToString())))
                    {
                        parameter.Set(statusData[7].ToString());
                    }
                }
            }
        }

        private void PopulateParameterMap(Element element, Dictionary<String, object> elementParameterMap)
        {
            // The same map is reused for each element, so it is cleared first; Add would throw on
            // a key left over from the previous element.
            elementParameterMap.Clear();
            // Family instances report their family name; every other handled type reports its own
            // element name.
            elementParameterMap.Add("Family", (element is FamilyInstance) ? ((FamilyInstance)element).Symbol.Family.Name : element.Name);
            elementParameterMap.Add("Category", (element.Category != null) ? element.Category.Name : String.Empty);
            // Every measurement is rounded to 3 decimals; for example, an area of 1 square foot
            // becomes 0.092903 after conversion and is stored as 0.093.
            elementParameterMap.Add("Length", Math.Round(GetParameterValue("Length", element), 3));
            elementParameterMap.Add("Width", Math.Round(GetParameterValue("Width", element), 3));
            elementParameterMap.Add("Height", Math.Round(GetParameterValue("Height", element), 3));
            elementParameterMap.Add("Perimeter", Math.Round(GetParameterValue("Perimeter", element), 3));
            elementParameterMap.Add("Area", Math.Round(GetParameterValue("Area", element), 3));
            elementParameterMap.Add("Volume", Math.Round(GetParameterValue("Volume", element), 3));
            elementParameterMap.Add("Size", Math.Round(GetParameterValue("Size", element), 3));
            elementParameterMap.Add("OverallWidth", Math.Round(GetParameterValue("OverallWidth", element), 3));
            elementParameterMap.Add("OverallHeight", Math.Round(GetParameterValue("OverallHeight", element), 3));
        }

        private double GetParameterValue(string paramName, Element element)
        {
            // A name the element does not have yields 0 instead of an exception.
            if (element.ParametersMap.Contains(paramName))
            {
                Parameter parameter = element.ParametersMap[paramName];

                if (paramName == "Length")
                {
                    // For Length, a curve element's built-in length parameter is preferred, then
                    // the total rebar array length, and only then the parameter found by name.
                    parameter = element.get_Parameter(BuiltInParameter.CURVE_ELEM_LENGTH);
                    if(parameter == null)
                    {
                        parameter = element.get_Parameter(BuiltInParameter.STRUCTURAL_REBAR_ARRAY_TOTAL_LENGTH);
                        if(parameter == null)
                        {
                            parameter = element.ParametersMap[paramName];
                        }
                    }
                }

                if (parameter != null)
                {
                    double value = parameter.AsDouble();

                    if ((paramName == "Length") || (paramName == "Width") || (paramName == "Height") || (paramName == "Perimeter") || (paramName == "OverallHeight") || (paramName == "OverallWidth"))
                    {
                        // Revit stores lengths in feet, and 304.8 converts feet to millimetres;
                        // for example, 10 ft becomes 3048.
                        return value * 304.8;
                    }
                    else if (paramName == "Area")
                    {
                        // Square feet times 304.8 squared gives square millimetres, and dividing
                        // by 1,000,000 gives square metres; for example, 10 ft² becomes 0.929.
                        return (value * (304.8 * 304.8)) / 1000000;
                    }
                    else if (paramName == "Volume")
                    {
                        // Cubic feet are converted to cubic millimetres and divided by 10^9 to
                        // give cubic metres; for example, 1 ft³ becomes about 0.0283.
                        return (value * (304.8 * 304.8 * 304.8)) / 1000000000;
                    }
                    else
                    {
                        // Size and any other name not listed above is returned in Revit's internal
                        // value without conversion.
                        return value;
                    }

                }

            }

            return 0;
        }

        private void UpdateProgress(int increment)
        {
            // Update our progress...
            int progress = 0;
            Type thisType = typeof(DataImporterThreadAgent);

            // Reads the Progress property through reflection and then writes the new value back,
            // which has the same effect as Progress += increment; the read and write are two
            // separate steps.
            progress = (int)thisType.InvokeMember("Progress",
                BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly | BindingFlags.GetProperty | BindingFlags.NonPublic,
                null, this, null);
            progress += increment;

            thisType.InvokeMember("Progress",
                BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly | BindingFlags.SetProperty | BindingFlags.NonPublic,
                null, this, new object[] { progress });
        }
    }
}
