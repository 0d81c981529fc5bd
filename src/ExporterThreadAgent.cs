/*
 * Exports Revit elements into a model document on a worker thread and saves it as a binary file.
 * Run takes the current selection, or every view-independent element that is not a type.
 * CreateBIMReviewDocument hands each one to ProcessElement, which picks a converter by element
 * kind. The converter turns the element's geometry into a faceted solid, wraps it in an entity or
 * assembly, and copies ids, category, level, phase and parameters onto it as attributes. A set of
 * unique ids shared by every call keeps group members, sub-components, mullions and panels from
 * being exported twice. Entities and assemblies of equal size then share Mark numbers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Structure;
using AC.Applications.StruWalker.Controls;
using AC.Shared.Geometry;
using AC.Shared.Utility;
using AC.Shared.Geometry.SolidModel;


namespace LorviVia.BIMReview.Revit2013Addin
{
    /// <summary>
    /// Each Revit query made during an export runs on the thread that Start creates, not on the
    /// thread that built the agent.
    /// </summary>
    sealed class ExporterThreadAgent
    {
        /// <summary>
        /// Revit hands lengths back in feet. This factor turns them into millimetres, and is
        /// squared for areas and cubed for volumes. It is also set as the model's ModelScale, while
        /// vertex coordinates are written in feet. Example: 10 ft becomes 3048 mm.
        /// </summary>
        private const double MillimetersPerFoot = 304.8;

        /// <summary>
        /// Created anew by each Start. It is null until the first Start, which ThreadIsAlive treats
        /// as not running.
        /// </summary>
        private Thread      mThread;
        /// <summary>
        /// The document whose title names the model and whose application creates the geometry
        /// options. Start also passes it to Run.
        /// </summary>
        private UIDocument  mRevitDocument;
        /// <summary>
        /// Target path for the serialized file, passed to Run as the tuple's second item.
        /// </summary>
        private string      mFileName;
        // Set by Stop; the element loop ends the export there, and no file is written.
        private volatile bool mStopRequested;
        /// <summary>
        /// Loaded once in the constructor and then only read. It turns a family, type, group or
        /// element name into the ElementType attribute.
        /// </summary>
        FamilyToBIMReview objecttypeconvertor; 
        // The context of the UI thread that made this agent; the worker's error is shown there.
        private SynchronizationContext mUIContext = SynchronizationContext.Current ?? new SynchronizationContext();


        /// <summary>
        /// The conversion table is read here, before any thread starts. Anything ReadFromFile
        /// throws therefore reaches the code that builds the agent, not the worker's message box.
        /// </summary>
        public ExporterThreadAgent( UIDocument revitDocument, string fileName )
        {
            mRevitDocument = revitDocument;
            mFileName      = fileName;
            objecttypeconvertor = new FamilyToBIMReview();
            // The conversion table is read from the add-in's folder, where Export Settings saves it.
            objecttypeconvertor.ReadFromFile(ExportSettings.ConversionsFileName);
        }

        /// <summary>
        /// False before the first Start, and again once Run has returned, whether it finished, was
        /// stopped or failed.
        /// </summary>
        public bool ThreadIsAlive
        {
            get { return ( mThread != null && mThread.IsAlive ); }
        }

        /// <summary>
        /// Written by the worker through reflection. It is set to 1 when model building starts,
        /// raised by 1 per batch of elements, raised by 10 after marking and lowered by 100 after
        /// the file is written. At most 89 batch steps can happen, so the value climbs to at most
        /// 100 and ends at or below 0. After a failure the final drop never happens, and the last
        /// value stays.
        /// </summary>
        public int Progress
        {
            get;
            set;
        }

        /// <summary>
        /// Returns false and does nothing while a previous export is still running. Otherwise it
        /// starts a new thread and returns true at once, without waiting. mStopRequested is not
        /// cleared, so after Stop a later Start ends at its first element. Progress is set back to
        /// 1 once model building begins.
        /// </summary>
        public bool Start()
        {
            if ( ThreadIsAlive )
            {
                return false;
            }

            mThread = new Thread( Run );
            // A parameterized thread start takes a single object, so the document and file name
            // travel as a tuple that Run unpacks on the new thread.
            mThread.Start( new System.Tuple<UIDocument, string>( mRevitDocument, mFileName ) );

            return true;
        }

        /// <summary>
        /// Only raises the flag and returns. The worker sees it before its next top-level element,
        /// so an element already being converted, with all its members, finishes first. Call
        /// WaitForFinish to block until the thread has ended.
        /// </summary>
        public void Stop()
        {
            mStopRequested = true;
        }

        /// <summary>
        /// Blocks the caller with Join until Run returns, and returns at once when no thread is
        /// running. If the caller is the UI thread whose context was captured, a posted error
        /// message can only appear after this returns.
        /// </summary>
        public void WaitForFinish()
        {
            if ( ThreadIsAlive )
            {
                mThread.Join();
            }
        }

        /// <summary>
        /// Runs on the worker thread. An argument that is not a Tuple of UIDocument and string, or
        /// that carries a null document, makes it return without doing or reporting anything.
        /// </summary>
        public void Run( object data )
        {
            try
            {
                Tuple<UIDocument, string> arguments = data as Tuple<UIDocument, string>;
                if ( arguments != null )
                {
                    UIDocument revitDocument = arguments.Item1;

                    if ( revitDocument != null )
                    {
                        IList<Element> elementList;

                        // A non-empty selection limits the export to the selected elements.
                        // Groups, family instances with sub-components and curtain walls among
                        // them still pull in their members through ProcessElement.
                        if ( revitDocument.Selection.Elements.Size > 0 )
                        {
                            elementList = new List<Element>();
                            ElementSetIterator i = revitDocument.Selection.Elements.ForwardIterator();
                            while ( i.MoveNext() )
                            {
                                if ( i.Current != null )
                                {
                                    elementList.Add( i.Current as Element );
                                }
                            }
                        }
                        else
                        {
                            FilteredElementCollector collector = new FilteredElementCollector( revitDocument.Document );
                            // With nothing selected the whole document is read. Type elements and
                            // elements that belong to a single view are left out.
                            elementList = collector.WhereElementIsNotElementType().WhereElementIsViewIndependent().ToElements();
                        }

                        // Null here means Stop was requested during the element loop. No file is
                        // written, but Progress is still lowered below.
                        StruWalkerDocument struWalkerDocument = CreateBIMReviewDocument( revitDocument, elementList );
                        if ( struWalkerDocument != null )
                        {
                            // The document is written in binary form with an empty set of extra
                            // data. A failure while writing goes to the catch and the message box,
                            // which also skips the drop in Progress.
                            struWalkerDocument.SerializeToFile( arguments.Item2, StruWalkerDocument.FileFormat.Binary, (new AdditionalSerialisedData()) );
                        }

                        // The drop of 100 runs both after a write and after a stop, moving
                        // Progress to 0 or below. Callers can poll for that to tell the export is
                        // over.
                        UpdateProgress( -100 );
                    }
                }
            }
            catch ( Exception ex )
            {
                // Nothing above this worker thread catches, so the error is shown to the user, on the
                // UI thread: a window shown from this thread races the UI thread's message loop.
                mUIContext.Post( state => MessageBox.Show( ex.Message, AddinStrings.LorviViaAddinCaption ), null );
            }
        }

        /// <summary>
        /// Builds one model from the element list. It defines the fixed attributes, converts
        /// elements in order while polling Stop, numbers entities and assemblies by matching size,
        /// and wraps the model in a new document. Returns null, dropping the partial model, if Stop
        /// was requested.
        /// </summary>
        private StruWalkerDocument CreateBIMReviewDocument( UIDocument revitDocument, IList<Element> elementList )
        {
            StruWalkerDocument bimrDocument = new StruWalkerDocument( StruWalkerDocument.DataSet.StandardAndCustomData );
            StruWalkerModel bimrModel = new StruWalkerModel( StruWalkerModel.ModelSource.Revit2013Addin );
            // The name comes from mRevitDocument, not the revitDocument argument. Start passes
            // that same object, so both refer to one document.
            bimrModel.Name = mRevitDocument.Document.Title;

            //set up required attributes
            CreateAttributeDefintions( bimrModel );

            Type thisType = typeof( ExporterThreadAgent );
            // Reflection equivalent of Progress = 1. It resets any value from an earlier run
            // before the loop starts counting.
            thisType.InvokeMember( "Progress",
                            System.Reflection.BindingFlags.SetProperty | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly,
                            null, this, new object[] { 1 } );

            // Spreads progress over fewer than 90 steps whatever the list size. Example: 450
            // elements give 450 / 90 + 1 = 6, so Progress rises by 1 every 6 counted elements, 75
            // times in all. With 50 elements it rises on every one.
            int increment = ( elementList.Count / 90 ) + 1;
            int processedCount = 0;
            // One set serves the whole export and is handed by reference through every recursive
            // call. An element already met as a group member or sub-component is skipped when the
            // loop reaches it on its own, and the reverse also holds.
            HashSet<string> processedIDs = new HashSet<string>();

            foreach ( var element in elementList )
            {
                // Checked only here, between top-level elements. A large group or curtain wall
                // that is already being converted runs to its end.
                if ( mStopRequested )
                {
                    return null;
                }

                // process all elements but not ducts
                // Ducts are skipped, and they do not count towards progress. Elements with no
                // category are kept.
                if ( element.Category == null || element.Category.Id.IntegerValue != (int)BuiltInCategory.OST_DuctCurves )
                {
                    // Top-level elements have no parent assembly; only group members and
                    // sub-components get one. An element already in processedIDs still counts
                    // towards progress here, even though ProcessElement skips it.
                    ProcessElement( bimrModel, revitDocument, element, null, ref processedIDs );

                    processedCount++;
                    if ( ( processedCount % increment ) == 0 )
                    {
                        UpdateProgress( 1 );
                    }
                }
            }

            // Marking must wait until every entity and assembly exists, because numbers are shared
            // across the whole model by matching attributes.
            MarkModelEntities( bimrModel );
            MarkModelAssemblies( bimrModel );

            UpdateProgress( 10 );

            // Need to set factor value for AutoCAD Civil 3D objects and Revit instances. Use default for the moment.
            bimrModel.ModelScale = MillimetersPerFoot * Vector3.One;
            // The model joins the document only after marking and scaling. The loop below then
            // flags every entity of every model in the document as Resolved.
            bimrDocument.AddModel( bimrModel );
            foreach ( Entity entity in bimrDocument.Models.SelectMany( x => x.Entities ) )
            {
                entity.DisplayFlags = Entity.DisplayFlag.Resolved;
            }
            return bimrDocument;
        }

        /// <summary>
        /// Reads Progress by reflection, adds increment (which may be negative) and writes the sum
        /// back. Example: 40 with an increment of 1 becomes 41, and with -100 it becomes -60.
        /// </summary>
        private void UpdateProgress( int increment )
        {
            // Increment progress
            Type thisType = typeof( ExporterThreadAgent );
            int progress = 0;
            progress = (int)thisType.InvokeMember( "Progress",
                System.Reflection.BindingFlags.GetProperty | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly,
                null, this, null );
            progress += increment;

            thisType.InvokeMember( "Progress",
                System.Reflection.BindingFlags.SetProperty | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly,
                null, this, new object[] { progress } );
        }

        /// <summary>
        /// Called once, before any element is converted, so every SetAttribute on a fixed name
        /// finds its definition. Revit parameter names are lowercased before lookup, so a parameter
        /// named Length becomes "length" and reuses the Length-typed definition made here. The nine
        /// measurement attributes from length to overallwidth, with Category and Family, are the
        /// key that mark numbering compares. PopulateRequiredAttributes defaults the same nine.
        /// </summary>
        private void CreateAttributeDefintions( StruWalkerModel model )
        {
            // ElementID holds the integer element id and UniqueElementID Revit's unique id string.
            // FamilyID is filled from the export id of a family, group or element, depending on
            // the converter.
            model.AddAttributeDefinition( "UniqueElementID", typeof( System.String ) );
            model.AddAttributeDefinition( "ElementID", typeof( System.Int32 ) );
            model.AddAttributeDefinition( "FamilyID", typeof( System.String ) );
            model.AddAttributeDefinition( "Category", typeof( System.String ) );
            model.AddAttributeDefinition( "Family", typeof( System.String ) );
            model.AddAttributeDefinition( "Type", typeof( System.String ) );
            model.AddAttributeDefinition( "Mark", typeof( System.String ) );
            model.AddAttributeDefinition( "Description", typeof( System.String ) );
            model.AddAttributeDefinition( "Level", typeof( System.String ) );
            model.AddAttributeDefinition( "Room", typeof( System.String ) );
            model.AddAttributeDefinition( "Space", typeof( System.String ) );
            model.AddAttributeDefinition( "Phase Created", typeof( System.String ) );
            model.AddAttributeDefinition( "Phase Demolished", typeof( System.String ) );
            model.AddAttributeDefinition( "PartID", typeof( System.String ) );
            model.AddAttributeDefinition( "ElementType", typeof(System.String) );
            // The following attributes are used for reporting
            model.AddAttributeDefinition( "length", typeof( Length ) );
            model.AddAttributeDefinition( "width", typeof( Length ) );
            model.AddAttributeDefinition( "height", typeof( Length ) );
            model.AddAttributeDefinition( "area", typeof( Area ) );
            model.AddAttributeDefinition( "volume", typeof( Volume ) );
            model.AddAttributeDefinition( "perimeter", typeof( Length ) );
            model.AddAttributeDefinition( "size", typeof( double ) );
            model.AddAttributeDefinition( "overallheight", typeof( Length ) );
            model.AddAttributeDefinition( "overallwidth", typeof( Length ) );
        }

        /// <summary>
        /// Gives each missing measurement attribute a zero, and each missing Category, Family and
        /// Description an empty string, leaving existing values untouched. GetAttribute serves only
        /// as a presence test. The later length and height fallbacks depend on this: a length that
        /// no parameter set reads back as present and zero.
        /// </summary>
        private void PopulateRequiredAttributes( Entity entity  )
        {
            object value;

            if ( !entity.GetAttribute<Object>("length", out value) ) { entity.SetAttribute<Length>( "length", 0 ); }
            if ( !entity.GetAttribute<Object>("width", out value)  ) { entity.SetAttribute<Length>( "width", 0 );  }
            if ( !entity.GetAttribute<Object>("height", out value) ) { entity.SetAttribute<Length>( "height", 0 ); }
            if ( !entity.GetAttribute<Object>("area", out value)   ) { entity.SetAttribute<Area>( "area", 0 );     }
            if ( !entity.GetAttribute<Object>("volume", out value) ) { entity.SetAttribute<Volume>( "volume", 0 ); }
            if ( !entity.GetAttribute<Object>("perimeter", out value) ) { entity.SetAttribute<Length>( "perimeter", 0 ); }
            if ( !entity.GetAttribute<Object>("size", out value) ) { entity.SetAttribute<double>( "size", 0 ); }
            if ( !entity.GetAttribute<Object>("overallheight", out value) ) { entity.SetAttribute<Length>( "overallheight", 0 ); }
            if ( !entity.GetAttribute<Object>("overallwidth", out value) ) { entity.SetAttribute<Length>( "overallwidth", 0 ); }

            if ( !entity.GetAttribute<Object>("Category", out value) ) { entity.SetAttribute<String>("Category", String.Empty); }
            if ( !entity.GetAttribute<Object>("Family", out value) ) { entity.SetAttribute<String>("Family", String.Empty); }
            if ( !entity.GetAttribute<Object>("Description", out value) ) { entity.SetAttribute<String>("Description", String.Empty); }
        }

        /// <summary>
        /// Same defaults for an assembly. ProcessGroup calls it after all members are converted and
        /// before the group's own attributes are written, so those writes replace the empty
        /// strings.
        /// </summary>
        private void PopulateRequiredAttributes( Assembly assembly )
        {
            object value;

            if ( !assembly.GetAttribute<Object>("length", out value) ) { assembly.SetAttribute<Length>( "length", 0 ); }
            if ( !assembly.GetAttribute<Object>("width", out value) ) { assembly.SetAttribute<Length>( "width", 0 ); }
            if ( !assembly.GetAttribute<Object>("height", out value) ) { assembly.SetAttribute<Length>( "height", 0 ); }
            if ( !assembly.GetAttribute<Object>("area", out value) ) { assembly.SetAttribute<Area>( "area", 0 ); }
            if ( !assembly.GetAttribute<Object>("volume", out value) ) { assembly.SetAttribute<Volume>( "volume", 0 ); }
            if ( !assembly.GetAttribute<Object>("perimeter", out value) ) { assembly.SetAttribute<Length>( "perimeter", 0 ); }
            if (!assembly.GetAttribute<Object>("size", out value)) { assembly.SetAttribute<double>("size", 0); }
            if ( !assembly.GetAttribute<Object>("overallheight", out value) ) { assembly.SetAttribute<Length>( "overallheight", 0 ); }
            if ( !assembly.GetAttribute<Object>("overallwidth", out value) ) { assembly.SetAttribute<Length>( "overallwidth", 0 ); }

            if ( !assembly.GetAttribute<Object>("Category", out value) ) { assembly.SetAttribute<String>("Category", String.Empty); }
            if ( !assembly.GetAttribute<Object>("Family", out value) ) { assembly.SetAttribute<String>("Family", String.Empty); }
            if ( !assembly.GetAttribute<Object>("Description", out value) ) { assembly.SetAttribute<String>("Description", String.Empty); }
        }

        /// <summary>
        /// Copies one Revit parameter onto an entity under its lowercased name, skipping parameters
        /// without a value. If the model has no definition by that name yet, one is made from the
        /// parameter's type, and types not in the switch are dropped. Once a definition exists, its
        /// type picks how the value is read and converted. The first parameter seen under a name
        /// therefore fixes the type for all later ones.
        /// </summary>
        private void AddParameterValue( Autodesk.Revit.DB.Parameter param, Entity entity, StruWalkerModel model )
        {
            if ( !param.HasValue )
            {
                return;
            }

            string parameterName = param.Definition.Name.ToLower();

            // Revit's own Mark parameter is stored as "Revit mark", keeping it apart from the
            // "Mark" attribute that the mark numbering writes.
            if ( parameterName == "mark" ) // Handle "Mark" built-in parameter
            {
                parameterName = "Revit " + parameterName;
            }

            AttributeDefinition attDef = model.GetAttributeDefinition( parameterName );

            if ( attDef == null )
            {
                Type parameterType = null;
                // Matches on the enum value's name; for example ParameterType.YesNo gives the
                // string "YesNo".
                switch ( param.Definition.ParameterType.ToString() )
                {
                    case "YesNo": parameterType = typeof( bool ); break;
                    case "Length": parameterType = typeof( Length ); break;
                    case "Area": parameterType = typeof( Area ); break;
                    case "Volume": parameterType = typeof( Volume ); break;
                    case "Text": parameterType = typeof( String ); break;
                    case "URL": parameterType = typeof( String ); break;
                    case "Integer": parameterType = typeof( int ); break;
                    case "Number":
                    case "Angle":
                    case "Stress":
                    case "Slope":
                    case "Force":
                    case "LinearForce":
                    // Number and the listed angle, stress, slope and force kinds are all stored as
                    // plain doubles, with no unit conversion.
                    case "AreaForce": parameterType = typeof( double ); break;
                    // No definition is made and the value is lost. This holds for every later
                    // parameter of that name too, unless one of a listed type creates the
                    // definition first.
                    default: return;
                }

                attDef = model.AddAttributeDefinition( parameterName, parameterType  );
            }

            if ( attDef.DataType == typeof( bool ) )
            {
                // Decided from the displayed text: only a display string equal to "Yes" gives
                // true, and any other text gives false.
                entity.SetAttribute<bool>( parameterName, (param.AsValueString() == "Yes" ? true : false) );
            }
            else if ( attDef.DataType == typeof( int ) )
            {
                entity.SetAttribute<int>( parameterName, param.AsInteger() );
            }
            else if ( attDef.DataType == typeof( double ) )
            {
                // Stored exactly as AsDouble returns it, in Revit's internal units.
                entity.SetAttribute<double>( parameterName, param.AsDouble() );
            }
            else if ( attDef.DataType == typeof( Length ) )
            {
                // Feet to millimetres. Example: 12 ft gives 12 × 304.8 = 3657.6 mm.
                entity.SetAttribute<Length>( parameterName, MillimetersPerFoot * param.AsDouble() );
            }
            else if ( attDef.DataType == typeof( Area ) )
            {
                // Square feet to square millimetres: 304.8² = 92903.04, so 2 ft² gives 185806.08
                // mm².
                entity.SetAttribute<Area>( parameterName, (MillimetersPerFoot * MillimetersPerFoot) * param.AsDouble() );
            }
            else if ( attDef.DataType == typeof( Volume ) )
            {
                // Cubic feet to cubic millimetres: 304.8³ = 28316846.592, so 1 ft³ gives about
                // 28.3 million mm³.
                entity.SetAttribute<Volume>( parameterName, (MillimetersPerFoot * MillimetersPerFoot * MillimetersPerFoot) * param.AsDouble() );
            }
            else
            {
                // Text, URL and any other definition take the raw string, else the formatted
                // display string, else an empty string, so the stored value is never null.
                entity.SetAttribute<string>( parameterName, param.AsString() ?? param.AsValueString() ?? String.Empty );
            }
        }

        /// <summary>
        /// Same conversion as the entity overload, written to a group's assembly. Here the
        /// definition returned by AddAttributeDefinition is not kept, so the lookup below fetches
        /// it again before the type tests.
        /// </summary>
        private void AddParameterValue( Autodesk.Revit.DB.Parameter param, Assembly assembly, StruWalkerModel model )
        {
            if ( !param.HasValue )
            {
                return;
            }

            string parameterName = param.Definition.Name.ToLower();

            if ( parameterName == "mark" ) // Handle "Mark" built-in parameter
            {
                parameterName = "Revit " + parameterName;
            }

            AttributeDefinition attDef = model.GetAttributeDefinition( parameterName );

            if ( attDef == null )
            {
                Type parameterType = null;
                switch ( param.Definition.ParameterType.ToString() )
                {
                    case "YesNo": parameterType = typeof( bool ); break;
                    case "Length": parameterType = typeof( Length ); break;
                    case "Area": parameterType = typeof( Area ); break;
                    case "Volume": parameterType = typeof( Volume ); break;
                    case "Text": parameterType = typeof( String ); break;
                    case "URL": parameterType = typeof( String ); break;
                    case "Integer": parameterType = typeof( int ); break;
                    case "Number":
                    case "Angle":
                    case "Stress":
                    case "Slope":
                    case "Force":
                    case "LinearForce":
                    case "AreaForce": parameterType = typeof( double ); break;
                    default: return;
                }

                model.AddAttributeDefinition( parameterName, parameterType );
            }

            // Fetches the definition just added, so the type tests below have a definition to
            // read.
            if ( attDef == null ) { attDef = model.GetAttributeDefinition( parameterName ); }

            if ( attDef.DataType == typeof( bool ) )
            {
                assembly.SetAttribute<bool>( parameterName, (param.AsValueString() == "Yes" ? true : false) );
            }
            else if ( attDef.DataType == typeof( int ) )
            {
                assembly.SetAttribute<int>( parameterName, param.AsInteger() );
            }
            else if ( attDef.DataType == typeof( double ) )
            {
                assembly.SetAttribute<double>( parameterName, param.AsDouble() );
            }
            else if ( attDef.DataType == typeof( Length ) )
            {
                assembly.SetAttribute<Length>( parameterName, MillimetersPerFoot * param.AsDouble() );
            }
            else if ( attDef.DataType == typeof( Area ) )
            {
                assembly.SetAttribute<Area>( parameterName, (MillimetersPerFoot * MillimetersPerFoot) * param.AsDouble() );
            }
            else if ( attDef.DataType == typeof( Volume ) )
            {
                assembly.SetAttribute<Volume>( parameterName, (MillimetersPerFoot * MillimetersPerFoot * MillimetersPerFoot) * param.AsDouble() );
            }
            else
            {
                assembly.SetAttribute<string>( parameterName, param.AsString() ?? param.AsValueString() ?? String.Empty );
            }
        }

        /// <summary>
        /// Sends an element to the converter for its kind, ignoring null elements and those already
        /// in processedIDs. The order matters: family instances come first, and a wall with a
        /// curtain grid is caught before the general wall test, which then sees only walls without
        /// one. Elements that match no test go to AddMiscElementEntity, which keeps only stairs and
        /// railings.
        /// </summary>
        private void ProcessElement( StruWalkerModel model, UIDocument revitDocument, Element element, Assembly parentAssembly, ref HashSet<string> processedIDs )
        {
            if ( element != null )
            {
                if ( !processedIDs.Contains( element.UniqueId ) )
                {
                    GeometryElement referenceElement = null;
                    if ( element is Autodesk.Revit.DB.FamilyInstance )
                    {
                        AddFamilyInstance( model, revitDocument, element as Autodesk.Revit.DB.FamilyInstance, ref referenceElement, parentAssembly, ref processedIDs );
                    }
                    else if ( element is Autodesk.Revit.DB.TopographySurface )
                    {
                        AddTopologicalEntity( model, revitDocument, element, ref referenceElement, ref processedIDs );
                    }
                    else if ( element is Wall && (( element as Autodesk.Revit.DB.Wall).CurtainGrid) != null)
                    {
                        // True means the mullions and panels are merged into one entity for the
                        // wall.
                        AddCurtainWallAssembly( model, revitDocument, element as Autodesk.Revit.DB.Wall, ref referenceElement, true, parentAssembly, ref processedIDs );
                    }
                    else if ( element is Autodesk.Revit.DB.Extrusion ||
                              element is Autodesk.Revit.DB.Sweep ||
                              element is Autodesk.Revit.DB.HostObject ||
                              element is Autodesk.Revit.DB.MEPSystem ||
                              element is Rebar ||
                              element is Wall )
                    {
                        AddElementEntity( model, revitDocument, element, ref referenceElement, parentAssembly, ref processedIDs );
                    }
                    else if ( element is Group )
                    {
                        // The group's own assembly is created with no parent here, whatever
                        // parentAssembly holds.
                        ProcessGroup( model, revitDocument, element as Group, null, ref processedIDs );
                    }
                    else if ( element is ImportInstance )
                    {
                        Instance instance = element as Instance;
                        if ( instance != null )
                        {
                            // Import instances are converted from their own geometry, nested
                            // instance geometry included, by AddInstanceEntity.
                            AddInstanceEntity( model, revitDocument, instance, ref referenceElement, parentAssembly, ref processedIDs );
                        }
                    }
                    else
                    {
                        AddMiscElementEntity( model, revitDocument, element, ref referenceElement, parentAssembly, ref processedIDs );
                    }
                }
            }
        }

        /// <summary>
        /// Exports a Revit group as an assembly. Each member is converted first with the new
        /// assembly as its parent, so converters that take a parent add their entity to it. A
        /// member exported earlier is skipped and stays outside the assembly. Defaults and the
        /// group's own attributes follow, the assembly joins the model, and the group's id is
        /// recorded last.
        /// </summary>
        private void ProcessGroup( StruWalkerModel model, UIDocument uiDocument, Group elementGroup, Assembly parentAssembly, ref HashSet<string> processedIDs )
        {
            Assembly assembly = new Assembly( model );

            foreach ( var elementID in elementGroup.GetMemberIds() )
            {
                Element element = uiDocument.Document.GetElement( elementID );
                ProcessElement( model, uiDocument, element, assembly, ref processedIDs );
            }

            //set required attributes first
            PopulateRequiredAttributes( assembly );

            //Entity level attributes
            assembly.SetAttribute<string>( "UniqueElementID", elementGroup.UniqueId );
            // ElementID is the group's integer id and FamilyID the export id of the group itself,
            // unlike family instances, which use their family's id.
            assembly.SetAttribute<int>( "ElementID", elementGroup.Id.IntegerValue );
            assembly.SetAttribute<string>( "FamilyID", ExportUtils.GetExportId( mRevitDocument.Document, elementGroup.Id ).ToString() );

            // The group type's name becomes Type, while Family gets the group's own name.
            Element revitType = uiDocument.Document.GetElement( elementGroup.GetTypeId() );
            if ( revitType != null )
            {
                assembly.SetAttribute<string>( "Type", revitType.Name );
            }

            assembly.SetAttribute<string>( "Family", elementGroup.Name );

            if ( elementGroup.Category != null )
            {
                assembly.SetAttribute<string>("Category", elementGroup.Category.Name);
                // ElementType is looked up from the group name when the group has a category, and
                // from an empty string when it has none.
                assembly.SetAttribute<string>("ElementType", objecttypeconvertor.ConvertRevitFamilyToBIMReview(elementGroup.Name));
                assembly.SetAttribute<string>("Description", String.Format("{0} - {1}",
                    elementGroup.Category.Name, elementGroup.Name));
            }
            else
            {
                assembly.SetAttribute<string>( "Category", String.Empty );
                assembly.SetAttribute<string>("ElementType", objecttypeconvertor.ConvertRevitFamilyToBIMReview(String.Empty));
                assembly.SetAttribute<string>( "Description", elementGroup.Name );
            }

            if ( elementGroup.Level != null )
            {
                assembly.SetAttribute<string>( "Level", elementGroup.Level.Name );
            }

            // The created and demolished phases are looked up by id and written only when the id
            // resolves to a Phase. An element with no demolition phase simply lacks that
            // attribute.
            Phase phase = uiDocument.Document.GetElement( elementGroup.CreatedPhaseId ) as Phase;
            if ( phase != null )
            {
                assembly.SetAttribute<string>( "Phase Created", phase.Name );
            }

            phase = uiDocument.Document.GetElement( elementGroup.DemolishedPhaseId ) as Phase;
            if ( phase != null )
            {
                assembly.SetAttribute<string>( "Phase Demolished", phase.Name );
            }

            // add parameters
            foreach ( Autodesk.Revit.DB.Parameter param in elementGroup.Parameters )
            {
                // Group parameters go through the assembly overload, so their definitions are
                // shared with entity attributes of the same name.
                AddParameterValue( param, assembly, model );
            }

            // element specific attributes
            Autodesk.Revit.DB.Parameter p = elementGroup.get_Parameter( Autodesk.Revit.DB.BuiltInParameter.FAMILY_LENGTH_PARAM );
            // Unlike the entity converters, the group takes FAMILY_LENGTH_PARAM, or else
            // STRUCTURAL_SECTION_DEPTH, without checking the current length. It therefore replaces
            // a length that a parameter already wrote. Example: 8 ft gives 2438.4 mm.
            if ( p != null )
            {
                double len = p.AsDouble();
                assembly.SetAttribute<Length>( "length", MillimetersPerFoot * len );
            }
            else
            {
                p = elementGroup.get_Parameter( Autodesk.Revit.DB.BuiltInParameter.STRUCTURAL_SECTION_DEPTH );
                if ( p != null )
                {
                    double len = p.AsDouble();
                    assembly.SetAttribute<Length>( "length", MillimetersPerFoot * len );
                }
            }

            // The assembly is added even when no member produced an entity. The group's id is
            // recorded only now, after its members have converted.
            model.AddAssembly( assembly );
            processedIDs.Add( elementGroup.UniqueId );
        }

        /// <summary>
        /// Exports a family instance at fine detail; nothing happens, and the id is not recorded,
        /// when Revit returns no geometry. With sub-components, they are converted into a new
        /// assembly first, the instance's entity joins it, and that assembly is nested under
        /// parentAssembly. Otherwise the entity joins parentAssembly directly. All the instance's
        /// meshes are welded into one faceted solid.
        /// </summary>
        private void AddFamilyInstance( StruWalkerModel model, UIDocument revitDocument, FamilyInstance instance, ref GeometryElement referenceElement, Assembly parentAssembly, ref HashSet<string> processedIDs )
        {
            // References are turned off because only coordinates and triangles are read from the
            // geometry.
            Autodesk.Revit.DB.Options opt = mRevitDocument.Application.Application.Create.NewGeometryOptions();
            opt.ComputeReferences = false;
            opt.DetailLevel = ViewDetailLevel.Fine;

            GeometryElement geometryElement = instance.get_Geometry( opt );
            if ( !(geometryElement==null) )
            {
                referenceElement = instance.get_Geometry( opt );
                Assembly assembly = null;

                ICollection<ElementId> subComponentIds = instance.GetSubComponentIds();
                // Each sub-component not yet recorded is converted with the new assembly as
                // parent. Sub-components that have sub-components of their own build further
                // nested assemblies.
                if ( subComponentIds.Count > 0 )
                {
                    assembly = new Assembly( model );

                    foreach ( var idSubComponent in subComponentIds )
                    {
                        Element fiSubComponent = revitDocument.Document.GetElement( idSubComponent );
                        if ( !processedIDs.Contains( fiSubComponent.UniqueId ) )
                        {
                            ProcessElement( model, revitDocument, fiSubComponent, assembly, ref processedIDs );
                        }
                    }
                }

                var g   = geometryElement;
                // Flattens solids, meshes and nested instance geometry into one list of meshes for
                // the welding step.
                var meshes  = RetrieveRevitMeshes( geometryElement, ref g );
                FacetedSolid solid = CreateSolid( meshes, ref referenceElement );
                var materials = new List<Autodesk.Revit.DB.Material>();

                // Materials are gathered only to colour the entity, and only the first is used.
                foreach ( Autodesk.Revit.DB.Material mat in instance.Materials ) 
                {
                    materials.Add( mat );
                }

                if ( solid != null )
                {
                    Body body = new Body( model, solid );

                    Entity entity = null;
                    if ( materials.Count > 0 )
                    {
                        Autodesk.Revit.DB.Material material = materials.First();
                        if ( material != null )
                        {
                            // The colour is copied channel by channel from the material's RGB.
                            // Without any material the entity is made with its default colour.
                            entity = new Entity( model, body, Matrix4.Identity, System.Drawing.Color.FromArgb( material.Color.Red, material.Color.Green, material.Color.Blue ) );
                        }
                    }
                    else
                    {
                        entity = new Entity( model, body, Matrix4.Identity );
                    }

                    PopulateRequiredAttributes( entity );

                    //Entity level attributes
                    entity.SetAttribute<string>( "UniqueElementID", instance.UniqueId );
                    entity.SetAttribute<int>( "ElementID", instance.Id.IntegerValue );
                    // FamilyID is the export id of the family itself, so every instance of one
                    // family shares it. PartID is the id of the family type.
                    entity.SetAttribute<string>( "FamilyID", ExportUtils.GetExportId( mRevitDocument.Document, instance.Symbol.Family.Id ).ToString() );
                    entity.SetAttribute<string>( "Family", instance.Symbol.Family.Name );
                    entity.SetAttribute<string>( "Type", instance.Name );
                    entity.SetAttribute<string>( "PartID", instance.Symbol.Id.ToString() );

                    if ( instance.Category != null )
                    {
                        entity.SetAttribute<string>( "Category", instance.Category.Name );
                        // ElementType comes from the family type's name here, where the other
                        // converters use the element's name.
                        entity.SetAttribute<string>("ElementType", objecttypeconvertor.ConvertRevitFamilyToBIMReview(instance.Symbol.Name));
                        entity.SetAttribute<string>( "Description", String.Format( "{0} - {1}",
                            instance.Category.Name, instance.Name ) );
                    }
                    else
                    {
                        entity.SetAttribute<string>( "Category", String.Empty );
                        entity.SetAttribute<string>( "Description", instance.Name );
                        entity.SetAttribute<string>("ElementType", objecttypeconvertor.ConvertRevitFamilyToBIMReview(String.Empty));
                    }

                    // Room and Space are written only for family instances. Lookup errors are
                    // swallowed and treated as no room or space.
                    Room room = GetRoom( revitDocument, instance );
                    if ( room != null )
                    {
                        entity.SetAttribute<string>( "Room", room.Name );
                    }

                    Space space = GetSpace( revitDocument, instance );
                    if ( space != null )
                    {
                        entity.SetAttribute<string>( "Space", space.Name );
                    }

                    if ( instance.Level != null )
                    {
                        entity.SetAttribute<string>( "Level", instance.Level.Name );
                    }

                    Phase phase = revitDocument.Document.GetElement( instance.CreatedPhaseId ) as Phase;
                    if ( phase != null )
                    {
                        entity.SetAttribute<string>( "Phase Created", phase.Name );
                    }

                    phase = revitDocument.Document.GetElement( instance.DemolishedPhaseId ) as Phase;
                    if ( phase != null )
                    {
                        entity.SetAttribute<string>( "Phase Demolished", phase.Name );
                    }

                    // add parameters
                    foreach ( Autodesk.Revit.DB.Parameter param in instance.Parameters )
                    {
                        // Instance parameters are added first and type parameters second. A type
                        // parameter with the same lowercased name therefore overwrites the
                        // instance value.
                        AddParameterValue( param, entity, model );
                    }
                    foreach ( Autodesk.Revit.DB.Parameter param in instance.Symbol.Parameters )
                    {
                        AddParameterValue( param, entity, model );
                    }

                    // Element level attributes
                    Length length = 0 * Length.Millimeter;
                    // Length falls back through three parameters, each used only while no real
                    // length is present. FAMILY_LENGTH_PARAM applies when length is missing or
                    // zero, then STRUCTURAL_SECTION_DEPTH under the same test, then
                    // INSTANCE_LENGTH_PARAM when length is present and zero. Example:
                    // FAMILY_LENGTH of 12 ft with no length parameter gives 3657.6 mm. A length of
                    // 2000 mm already set from a parameter is kept, because every test fails.
                    Autodesk.Revit.DB.Parameter p = instance.get_Parameter( BuiltInParameter.FAMILY_LENGTH_PARAM );
                    if ( ( p != null ) && ( ( !entity.GetAttribute<Length>( "length", out length ) ) || length.Millimeters == 0 ) )
                    {
                        double len = p.AsDouble();
                        entity.SetAttribute<Length>( "length", MillimetersPerFoot * len );
                    }
                    else
                    {
                        p = instance.get_Parameter( BuiltInParameter.STRUCTURAL_SECTION_DEPTH );
                        if ( ( p != null ) && ( ( !entity.GetAttribute<Length>( "length", out length ) ) || length.Millimeters == 0 ) )
                        {
                            double len = p.AsDouble();
                            entity.SetAttribute<Length>( "length", MillimetersPerFoot * len );
                        }
                        else
                        {
                            p = instance.get_Parameter( BuiltInParameter.INSTANCE_LENGTH_PARAM );
                            if ( ( p != null ) && ( entity.GetAttribute<Length>( "length", out length ) && length.Millimeters == 0 ) )
                            {
                                double len = p.AsDouble();
                                entity.SetAttribute<Length>( "length", MillimetersPerFoot * len );
                            }
                        }
                    }

                    // With sub-components the entity goes into the new assembly, which is nested
                    // under the caller's assembly and added to the model. Without them it joins
                    // the caller's assembly, if there is one. The entity always joins the model.
                    if ( assembly != null )
                    {
                        assembly.AddEntity( entity );
                        assembly.ParentAssembly = parentAssembly;
                        model.AddAssembly( assembly );
                    }
                    else if ( parentAssembly != null )
                    {
                        parentAssembly.AddEntity( entity );
                    }

                    model.AddEntity( entity );
                    // Recorded only after a solid was built. An instance whose meshes give no
                    // triangles stays unrecorded and is converted again if met later.
                    processedIDs.Add( instance.UniqueId );
                }
            }
        }

        /// <summary>
        /// Exports an import instance as one entity with an identity transform. It follows the
        /// family-instance steps but has no sub-components, room or space. FamilyID is the export
        /// id of the instance itself, and Family holds the instance's name.
        /// </summary>
        private void AddInstanceEntity( StruWalkerModel model, UIDocument revitDocument, Instance instance, ref GeometryElement referenceElement, Assembly parentAssembly, ref HashSet<string> processedIDs )
        {
            Autodesk.Revit.DB.Options opt = mRevitDocument.Application.Application.Create.NewGeometryOptions();
            opt.ComputeReferences = false;
            opt.DetailLevel = ViewDetailLevel.Fine;

            GeometryElement geometryElement = instance.get_Geometry( opt );
            if ( geometryElement != null )
            {
                referenceElement = instance.get_Geometry( opt );

                var g = geometryElement;
                 
                var meshes = RetrieveRevitMeshes( geometryElement, ref g );
                FacetedSolid solid = CreateSolid(meshes, ref referenceElement);
                var materials = new List<Autodesk.Revit.DB.Material>();

                foreach ( Autodesk.Revit.DB.Material mat in instance.Materials )
                {
                    materials.Add( mat );
                }

                if ( solid != null )
                {
                    Body body = new Body( model, solid );
                    

                    Entity entity = null;
                    if ( materials.Count > 0 )
                    {
                        var material = materials.First();
                        if ( material != null )
                        {
                            entity = new Entity( model, body, Matrix4.Identity, System.Drawing.Color.FromArgb( material.Color.Red, material.Color.Green, material.Color.Blue ) );
                        }
                    }
                    else
                    {
                        entity = new Entity( model, body, Matrix4.Identity );
                    }

                    PopulateRequiredAttributes( entity );

                    //Entity level attributes
                    entity.SetAttribute<string>( "UniqueElementID", instance.UniqueId );
                    entity.SetAttribute<int>( "ElementID", instance.Id.IntegerValue );
                    entity.SetAttribute<string>( "FamilyID", ExportUtils.GetExportId( mRevitDocument.Document, instance.Id ).ToString() );

                    {
                        // Type comes from the element that GetTypeId points to, and stays unset
                        // when that id resolves to nothing.
                        Element revitType = revitDocument.Document.GetElement( instance.GetTypeId() );
                        if ( revitType != null )
                        {
                            entity.SetAttribute<string>( "Type", revitType.Name );
                        }
                    }

                    entity.SetAttribute<string>( "Family", instance.Name );

                    if ( instance.Category != null )
                    {
                        entity.SetAttribute<string>( "Category", instance.Category.Name );
                        entity.SetAttribute<string>("ElementType", objecttypeconvertor.ConvertRevitFamilyToBIMReview(instance.Name));
                        entity.SetAttribute<string>( "Description", String.Format( "{0} - {1}",
                                                            instance.Category.Name, instance.Name ) );
                    }
                    else
                    {
                        entity.SetAttribute<string>( "Category", String.Empty );
                        entity.SetAttribute<string>( "Description", instance.Name );
                        entity.SetAttribute<string>("ElementType", objecttypeconvertor.ConvertRevitFamilyToBIMReview(String.Empty));
                    }

                    // add parameters
                    foreach ( Autodesk.Revit.DB.Parameter param in instance.Parameters )
                    {
                        AddParameterValue( param, entity, model );
                    }

                    if ( instance.Level != null )
                    {
                        entity.SetAttribute<string>( "Level", instance.Level.Name );
                    }

                    Phase phase = revitDocument.Document.GetElement( instance.CreatedPhaseId ) as Phase;
                    if ( phase != null )
                    {
                        entity.SetAttribute<string>( "Phase Created", phase.Name );
                    }

                    phase = revitDocument.Document.GetElement( instance.DemolishedPhaseId ) as Phase;
                    if ( phase != null )
                    {
                        entity.SetAttribute<string>( "Phase Demolished", phase.Name );
                    }

                    // element specific attributes
                    Length length = 0 * Length.Millimeter;
                    {
                        // Same three-step length fallback as for family instances: family length,
                        // then section depth, then instance length.
                        Autodesk.Revit.DB.Parameter p = instance.get_Parameter( BuiltInParameter.FAMILY_LENGTH_PARAM );
                        if ( ( p != null ) && ( ( !entity.GetAttribute<Length>( "length", out length ) ) || length.Millimeters == 0 ) )
                        {
                            double len = p.AsDouble();
                            entity.SetAttribute<Length>( "length", MillimetersPerFoot * len );
                        }
                        else
                        {
                            p = instance.get_Parameter( BuiltInParameter.STRUCTURAL_SECTION_DEPTH );
                            if ( ( p != null ) && ( ( !entity.GetAttribute<Length>( "length", out length ) ) || length.Millimeters == 0 ) )
                            {
                                double len = p.AsDouble();
                                entity.SetAttribute<Length>( "length", MillimetersPerFoot * len );
                            }
                            else
                            {
                                p = instance.get_Parameter( BuiltInParameter.INSTANCE_LENGTH_PARAM );
                                if ( ( p != null ) && ( entity.GetAttribute<Length>( "length", out length ) && length.Millimeters == 0 ) )
                                {
                                    double len = p.AsDouble();
                                    entity.SetAttribute<Length>( "length", MillimetersPerFoot * len );
                                }
                            }
                        }
                    }
                    // The entity joins the caller's assembly when it was reached as a group member
                    // or sub-component.
                    if ( parentAssembly != null )
                    {
                        parentAssembly.AddEntity( entity );
                    }

                    model.AddEntity( entity );
                    
                    processedIDs.Add( instance.UniqueId );
                }
            }
        }

        /// <summary>
        /// Exports a topography surface from its first usable mesh only. CreateMesh turns a Mesh
        /// object into a faceted solid without welding and returns null for anything else, so the
        /// loop passes over non-mesh objects. The first mesh that gives triangles becomes the
        /// entity and the method returns. It takes no parent assembly, and the id stays unrecorded
        /// when no mesh is found.
        /// </summary>
        private void AddTopologicalEntity( StruWalkerModel model, UIDocument revitDocument, Element element, ref GeometryElement referenceElement, ref HashSet<string> processedIDs )
        {
            Autodesk.Revit.DB.Options opt = mRevitDocument.Application.Application.Create.NewGeometryOptions();
            opt.ComputeReferences = false;
            opt.DetailLevel = ViewDetailLevel.Fine;

            referenceElement = element.get_Geometry( opt );
            if ( referenceElement == null )
            {
                return;
            }

            foreach ( var geometryObject in referenceElement )
            {
                // The list is rebuilt for each geometry object, but only its first material is
                // used.
                var materials = new List<Autodesk.Revit.DB.Material>();

                foreach ( Autodesk.Revit.DB.Material mat in element.Materials )
                {
                    materials.Add( mat );
                }

                FacetedSolid solid = CreateMesh( geometryObject, ref referenceElement );

                if ( solid != null )
                {
                    Body body = new Body( model, solid );
                    if ( body == null )
                    {
                        break;
                    }

                    Entity entity = new Entity( model, body, Matrix4.Identity);
                    if ( element.Materials.Size >= 1 )
                    {
                        // The first material, when the element has one, sets the display colour
                        // after the entity is made.
                        ProcessEntityMaterial( materials[ 0 ], entity );
                    }

                    //Entity level attributes
                    entity.SetAttribute<string>( "UniqueElementID", element.UniqueId );
                    entity.SetAttribute<int>( "ElementID", element.Id.IntegerValue );
                    entity.SetAttribute<string>( "FamilyID", ExportUtils.GetExportId( mRevitDocument.Document, element.Id ).ToString() );
                    {
                        Element revitType = revitDocument.Document.GetElement( element.GetTypeId() );
                        if ( revitType != null )
                        {
                            entity.SetAttribute<string>( "Type", revitType.Name );
                        }
                    }
                    entity.SetAttribute<string>( "Family", element.Name );
                    if ( element.Category != null )
                    {
                        entity.SetAttribute<string>( "Category", element.Category.Name );
                        entity.SetAttribute<string>("ElementType", objecttypeconvertor.ConvertRevitFamilyToBIMReview(element.Name));
                        entity.SetAttribute<string>( "Description", String.Format( "{0} - {1}",
                                                            element.Category.Name, element.Name ) );
                    }
                    else
                    {
                        entity.SetAttribute<string>( "Category", String.Empty );
                        entity.SetAttribute<string>( "Description", element.Name );
                        entity.SetAttribute<string>("ElementType", objecttypeconvertor.ConvertRevitFamilyToBIMReview(string.Empty));
                    }

                    if ( element.Level != null )
                    {
                        entity.SetAttribute<string>( "Level", element.Level.Name );
                    }

                    Phase phase = revitDocument.Document.GetElement( element.CreatedPhaseId ) as Phase;
                    if ( phase != null )
                    {
                        entity.SetAttribute<string>( "Phase Created", phase.Name );
                    }

                    phase = revitDocument.Document.GetElement( element.DemolishedPhaseId ) as Phase;
                    if ( phase != null )
                    {
                        entity.SetAttribute<string>( "Phase Demolished", phase.Name );
                    }

                    // add parameters
                    foreach ( Autodesk.Revit.DB.Parameter param in element.Parameters )
                    {
                        AddParameterValue( param, entity, model );
                    }

                    // Entity level attributes
                    PopulateRequiredAttributes( entity );

                    // Defaults were applied only after the parameters here, so they fill just what
                    // no parameter set. Surfaces get no length fallback.
                    model.AddEntity( entity );

                    processedIDs.Add( element.UniqueId );
                    // Returning after the first converted mesh leaves any later geometry objects
                    // out of the export.
                    return;
                }
            }
        }

        /// <summary>
        /// Exports extrusions, sweeps, host objects, MEP systems, rebar and walls without curtain
        /// grids. CreateBodyFromGeometry keeps only the direct Solid and Mesh children. An element
        /// with a point location gets that point as the translation of its transform. Each length
        /// fallback step requires the attribute to be present and zero, and walls also take a
        /// height from the user-set height parameter.
        /// </summary>
        private void AddElementEntity( StruWalkerModel model, UIDocument revitDocument, Element element, ref GeometryElement referenceElement, Assembly parentAssembly, ref HashSet<string> processedIDs )
        {
            Autodesk.Revit.DB.Options opt = mRevitDocument.Application.Application.Create.NewGeometryOptions();
            opt.ComputeReferences = false;
            opt.DetailLevel = ViewDetailLevel.Fine;

            referenceElement = element.get_Geometry( opt );
            if ( referenceElement == null )
            {
                return;
            }

            Matrix4 transform = Matrix4.Identity;
            Location location = element.Location;
            // Only a point location moves the entity; curve-based or absent locations keep the
            // identity. The point is in Revit's feet, the same units as the vertices.
            if ( location is LocationPoint )
            {
                LocationPoint locationPoint = location as LocationPoint;
                if ( locationPoint != null )
                {
                    XYZ point = locationPoint.Point;
                    transform.Translation = new Vector3( point.X, point.Y, point.Z );
                }
            }

            var materials = new List<Autodesk.Revit.DB.Material>();

            foreach ( Autodesk.Revit.DB.Material mat in element.Materials )
            {
                materials.Add( mat );
            }

            // Null when the geometry holds no Solid that gives triangles and no Mesh with
            // triangles. Nothing is then added, and the id stays unrecorded.
            Body body = CreateBodyFromGeometry( model, referenceElement, ref transform, ref referenceElement );
            if ( body != null )
            {
                Entity entity = new Entity( model, body, transform );
                if ( element.Materials.Size >= 1 )
                {
                    ProcessEntityMaterial( materials[ 0 ], entity );
                }

                PopulateRequiredAttributes( entity );

                //Entity level attributes
                entity.SetAttribute<string>( "UniqueElementID", element.UniqueId );
                entity.SetAttribute<int>( "ElementID", element.Id.IntegerValue );
                entity.SetAttribute<string>( "FamilyID", ExportUtils.GetExportId( mRevitDocument.Document, element.Id ).ToString() );

                Element revitType = revitDocument.Document.GetElement( element.GetTypeId() );
                if ( revitType != null )
                {
                    entity.SetAttribute<string>( "Type", revitType.Name );
                }

                entity.SetAttribute<string>( "Family", element.Name );

                if ( element.Category != null )
                {
                    entity.SetAttribute<string>( "Category", element.Category.Name );
                    entity.SetAttribute<string>("ElementType", objecttypeconvertor.ConvertRevitFamilyToBIMReview(element.Name));
                    entity.SetAttribute<string>( "Description", String.Format( "{0} - {1}",
                                                        element.Category.Name, element.Name ) );
                }
                else
                {
                    entity.SetAttribute<string>( "Category", String.Empty );
                    entity.SetAttribute<string>( "Description", element.Name );
                    entity.SetAttribute<string>("ElementType", objecttypeconvertor.ConvertRevitFamilyToBIMReview(string.Empty));
                }

                if ( element.Level != null )
                {
                    entity.SetAttribute<string>( "Level", element.Level.Name );
                }

                Phase phase = revitDocument.Document.GetElement( element.CreatedPhaseId ) as Phase;
                if ( phase != null )
                {
                    entity.SetAttribute<string>( "Phase Created", phase.Name );
                }

                phase = revitDocument.Document.GetElement( element.DemolishedPhaseId ) as Phase;
                if ( phase != null )
                {
                    entity.SetAttribute<string>( "Phase Demolished", phase.Name );
                }

                // add parameters
                foreach ( Autodesk.Revit.DB.Parameter param in element.Parameters )
                {
                    AddParameterValue( param, entity, model );
                }

                // element specific attributes
                {
                    // Each step needs length to be present and zero. PopulateRequiredAttributes
                    // has already set it, so this behaves like the family-instance tests. Example:
                    // a host with FAMILY_LENGTH of 5 ft and no length parameter gets 1524 mm.
                    Length length = 0 * Length.Millimeter;
                    Autodesk.Revit.DB.Parameter p = element.get_Parameter( Autodesk.Revit.DB.BuiltInParameter.FAMILY_LENGTH_PARAM );
                    if ( ( p != null ) && ( entity.GetAttribute<Length>( "length", out length ) && ( length.Millimeters == 0 ) ) )
                    {
                        double len = p.AsDouble();
                        entity.SetAttribute<Length>( "length", MillimetersPerFoot * len );
                    }
                    else
                    {
                        p = element.get_Parameter( Autodesk.Revit.DB.BuiltInParameter.STRUCTURAL_SECTION_DEPTH );
                        if ( ( p != null ) && ( entity.GetAttribute<Length>( "length", out length ) && ( length.Millimeters == 0 ) ) )
                        {
                            double len = p.AsDouble();
                            entity.SetAttribute<Length>( "length", MillimetersPerFoot * len );
                        }
                        else
                        {
                            p = element.get_Parameter( Autodesk.Revit.DB.BuiltInParameter.INSTANCE_LENGTH_PARAM );
                            if ( ( p != null ) && ( entity.GetAttribute<Length>( "length", out length ) && ( length.Millimeters == 0 ) ) )
                            {
                                double len = p.AsDouble();
                                entity.SetAttribute<Length>( "length", MillimetersPerFoot * len );
                            }
                        }
                    }
                    // Walls take their height from WALL_USER_HEIGHT_PARAM only while height is
                    // still zero, so a value from a parameter named Height wins. Example: 10 ft
                    // gives 3048 mm.
                    if ( element is Wall )
                    {
                        Length height = 0 * Length.Millimeter;
                        p = ( element as Wall ).get_Parameter( Autodesk.Revit.DB.BuiltInParameter.WALL_USER_HEIGHT_PARAM );
                        if ( ( p != null ) && ( entity.GetAttribute<Length>( "height", out height ) && ( height.Millimeters == 0 ) ) )
                        {
                            double len = p.AsDouble();
                            entity.SetAttribute<Length>( "height", MillimetersPerFoot * len );
                        }
                    }
                }

                if ( parentAssembly != null )
                {
                    parentAssembly.AddEntity( entity );
                }

                model.AddEntity( entity );
                processedIDs.Add( element.UniqueId );
            }
        }

        /// <summary>
        /// Exports only stairs, stair railings and railings that matched no earlier test, using the
        /// same mesh-welding steps as AddInstanceEntity. Any other element, with or without a
        /// category, produces nothing and is not recorded.
        /// </summary>
        private void AddMiscElementEntity( StruWalkerModel model, UIDocument revitDocument, Element element, ref GeometryElement referenceElement, Assembly parentAssembly, ref HashSet<string> processedIDs  )
        {
            if ( element.Category != null )
            {
                int categoryId = element.Category.Id.IntegerValue;

                // Include misc elements specific to certain categories.
                if ( categoryId == (int)BuiltInCategory.OST_Stairs || categoryId == (int)BuiltInCategory.OST_StairsRailing || categoryId == (int)BuiltInCategory.OST_Railings )
                {
                    Autodesk.Revit.DB.Options opt = mRevitDocument.Application.Application.Create.NewGeometryOptions();
                    opt.ComputeReferences = false;
                    opt.DetailLevel = ViewDetailLevel.Fine;

                    GeometryElement geometryElement = element.get_Geometry( opt );
                    if ( geometryElement != null )
                    {
                        referenceElement = element.get_Geometry( opt );

                        var g = geometryElement;
                         
                        var meshes = RetrieveRevitMeshes( geometryElement, ref g );
                        FacetedSolid solid = CreateSolid(meshes, ref referenceElement);
                        var materials = new List<Autodesk.Revit.DB.Material>();

                        foreach ( Autodesk.Revit.DB.Material mat in element.Materials )
                        {
                            materials.Add( mat );
                        }

                        if ( solid != null )
                        {
                            Body body = new Body( model, solid );
                            Entity entity = null;
                            if ( materials.Count > 0 )
                            {
                                Autodesk.Revit.DB.Material material = materials.First();
                                if ( material != null )
                                {
                                    entity = new Entity( model, body, Matrix4.Identity, System.Drawing.Color.FromArgb( material.Color.Red, material.Color.Green, material.Color.Blue ) );
                                }
                            }
                            else
                            {
                                entity = new Entity( model, body, Matrix4.Identity );
                            }

                            PopulateRequiredAttributes( entity );

                            //Entity level attributes
                            entity.SetAttribute<string>( "UniqueElementID", element.UniqueId );
                            entity.SetAttribute<int>( "ElementID", element.Id.IntegerValue );
                            entity.SetAttribute<string>( "FamilyID", ExportUtils.GetExportId( mRevitDocument.Document, element.Id ).ToString() );

                            {
                                Element revitType = revitDocument.Document.GetElement( element.GetTypeId() );
                                if ( revitType != null )
                                {
                                    entity.SetAttribute<string>( "Type", revitType.Name );
                                }
                            }

                            entity.SetAttribute<string>( "Family", element.Name );

                            if ( element.Category != null )
                            {
                                entity.SetAttribute<string>( "Category", element.Category.Name );
                                entity.SetAttribute<string>("ElementType", objecttypeconvertor.ConvertRevitFamilyToBIMReview(element.Name));
                                entity.SetAttribute<string>( "Description", String.Format( "{0} - {1}",
                                                                    element.Category.Name, element.Name ) );
                            }
                            else
                            {
                                entity.SetAttribute<string>( "Category", String.Empty );
                                entity.SetAttribute<string>("ElementType", objecttypeconvertor.ConvertRevitFamilyToBIMReview(string.Empty));
                                entity.SetAttribute<string>( "Description", element.Name );
                            }

                            if ( element.Level != null )
                            {
                                entity.SetAttribute<string>( "Level", element.Level.Name );
                            }

                            Phase phase = revitDocument.Document.GetElement( element.CreatedPhaseId ) as Phase;
                            if ( phase != null )
                            {
                                entity.SetAttribute<string>( "Phase Created", phase.Name );
                            }

                            phase = revitDocument.Document.GetElement( element.DemolishedPhaseId ) as Phase;
                            if ( phase != null )
                            {
                                entity.SetAttribute<string>( "Phase Demolished", phase.Name );
                            }

                            // add parameters
                            foreach ( Autodesk.Revit.DB.Parameter param in element.Parameters )
                            {
                                AddParameterValue( param, entity, model );
                            }

                            // element specific attributes
                            {
                                // Same three-step length fallback as for family instances.
                                Length length = 0 * Length.Millimeter;
                                Autodesk.Revit.DB.Parameter p = element.get_Parameter( Autodesk.Revit.DB.BuiltInParameter.FAMILY_LENGTH_PARAM );
                                if ( ( p != null ) && ( ( !entity.GetAttribute<Length>( "length", out length ) ) || length.Millimeters == 0 ) )
                                {
                                    double len = p.AsDouble();
                                    entity.SetAttribute<Length>( "length", MillimetersPerFoot * len );
                                }
                                else
                                {
                                    p = element.get_Parameter( Autodesk.Revit.DB.BuiltInParameter.STRUCTURAL_SECTION_DEPTH );
                                    if ( ( p != null ) && ( ( !entity.GetAttribute<Length>( "length", out length ) ) || length.Millimeters == 0 ) )
                                    {
                                        double len = p.AsDouble();
                                        entity.SetAttribute<Length>( "length", MillimetersPerFoot * len );
                                    }
                                    else
                                    {
                                        p = element.get_Parameter( Autodesk.Revit.DB.BuiltInParameter.INSTANCE_LENGTH_PARAM );
                                        if ( ( p != null ) && ( entity.GetAttribute<Length>( "length", out length ) && ( length.Millimeters == 0 ) ) )
                                        {
                                            double len = p.AsDouble();
                                            entity.SetAttribute<Length>( "length", MillimetersPerFoot * len );
                                        }
                                    }
                                }
                            }

                            // The entity joins the caller's assembly when it was reached as a
                            // group member or sub-component.
                            if ( parentAssembly != null )
                            {
                                parentAssembly.AddEntity( entity );
                            }

                            model.AddEntity( entity );
                            processedIDs.Add( element.UniqueId );
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Exports a curtain wall. With singleItem true, the geometry of every mullion and panel
        /// goes into one welded solid and one entity carrying the wall's attributes; the wall's own
        /// geometry is not read. Each mullion and panel is recorded as it is gathered, so the main
        /// loop skips them later. This happens even when the wall yields no solid.
        /// </summary>
        private void AddCurtainWallAssembly( StruWalkerModel model, UIDocument revitDocument, Wall wall, ref GeometryElement referenceElement, bool singleItem, Assembly parentAssembly, ref HashSet<string> processedIDs )
        {
            CurtainGrid curtainGrid = wall.CurtainGrid;

            if ( singleItem ) // Create entity
            {
                Autodesk.Revit.DB.Options opt = mRevitDocument.Application.Application.Create.NewGeometryOptions();
                opt.ComputeReferences = false;
                opt.DetailLevel = ViewDetailLevel.Fine;

                IEnumerable<Mesh> meshes = null;
                GeometryElement geometryElement = null;

                // Mullions are gathered first and panels after, each batch appended to the running
                // sequence of meshes.
                foreach ( var idMullion in curtainGrid.GetMullionIds() )
                {
                    // The as cast gives null for anything that is not a Mullion. Such ids are
                    // neither meshed nor recorded.
                    Mullion mullion = revitDocument.Document.GetElement( idMullion ) as Mullion;
                    if ( mullion != null )
                    {
                        geometryElement = mullion.get_Geometry( opt );
                        referenceElement = mullion.get_Geometry( opt );
                        GeometryElement mullionGeometry = geometryElement;
                        if ( meshes == null )
                        {
                            meshes = RetrieveRevitMeshes( geometryElement, ref mullionGeometry );
                        }
                        else
                        {
                            IEnumerable<Mesh> mulionMeshes = RetrieveRevitMeshes( geometryElement, ref mullionGeometry );

                            if ( mulionMeshes != null )
                            {
                                // Concat builds a lazy chain over the lists. CreateSolid walks
                                // that chain twice, once for distinct vertices and once for
                                // triangles.
                                meshes = meshes.Concat( mulionMeshes );
                            }
                        }
                        // Recorded whatever its geometry, so a mullion is never exported as an
                        // entity of its own afterwards.
                        processedIDs.Add( mullion.UniqueId );
                    }
                }

                // Panels go through the same steps. Ids that do not resolve to a Panel are passed
                // over and left unrecorded.
                foreach ( var idPanel in curtainGrid.GetPanelIds() )
                {
                    Autodesk.Revit.DB.Panel subpanel = revitDocument.Document.GetElement( idPanel ) as Autodesk.Revit.DB.Panel;

                    if ( subpanel != null )
                    {
                        geometryElement = subpanel.get_Geometry( opt );
                        referenceElement = subpanel.get_Geometry( opt );

                        GeometryElement panelGeometry = geometryElement;

                        if ( meshes == null )
                        {
                            meshes = RetrieveRevitMeshes( geometryElement, ref panelGeometry );
                        }
                        else
                        {
                            IEnumerable<Mesh> panelMeshes = RetrieveRevitMeshes( geometryElement, ref panelGeometry );
                            if ( panelMeshes != null )
                            {
                                meshes = meshes.Concat( panelMeshes );
                            }
                        }
                        processedIDs.Add( subpanel.UniqueId );
                    }
                }
                // All gathered meshes are welded together, so a mullion and a panel that meet
                // share their common vertices.
                FacetedSolid solid = CreateSolid( meshes, ref referenceElement );
                var materials = new List<Autodesk.Revit.DB.Material>();

                // The colour comes from the wall's first material, not from any mullion or panel.
                foreach ( Autodesk.Revit.DB.Material mat in wall.Materials )
                {
                    materials.Add( mat );
                }

                if ( solid != null )
                {
                    Body body = new Body( model, solid );
                    Entity entity = null;

                    if ( materials.Count > 0 )
                    {
                        Autodesk.Revit.DB.Material material = materials.First();
                        if ( material != null )
                        {
                            entity = new Entity( model, body, Matrix4.Identity, System.Drawing.Color.FromArgb( material.Color.Red, material.Color.Green, material.Color.Blue ) );
                        }
                    }
                    else
                    {
                        entity = new Entity( model, body, Matrix4.Identity );
                    }

                    PopulateRequiredAttributes( entity );

                    //Entity level attributes
                    entity.SetAttribute<string>( "UniqueElementID", wall.UniqueId );
                    entity.SetAttribute<int>( "ElementID", wall.Id.IntegerValue );
                    // The ids and FamilyID refer to the wall, so the merged entity reports as the
                    // wall.
                    entity.SetAttribute<string>( "FamilyID", ExportUtils.GetExportId( mRevitDocument.Document, wall.Id ).ToString() );

                    Element revitType = revitDocument.Document.GetElement( wall.GetTypeId() );
                    if ( revitType != null )
                    {
                        entity.SetAttribute<string>( "Type", revitType.Name );
                    }

                    entity.SetAttribute<string>( "Family", wall.Name );

                    if ( wall.Category != null )
                    {
                        entity.SetAttribute<string>( "Category", wall.Category.Name );
                        entity.SetAttribute<string>("ElementType", objecttypeconvertor.ConvertRevitFamilyToBIMReview(wall.Name));
                        entity.SetAttribute<string>( "Description", String.Format( "{0} - {1}",
                                                            wall.Category.Name, wall.Name ) );
                    }
                    else
                    {
                        entity.SetAttribute<string>("ElementType", objecttypeconvertor.ConvertRevitFamilyToBIMReview(string.Empty));
                        entity.SetAttribute<string>( "Category", String.Empty );
                        entity.SetAttribute<string>( "Description", wall.Name );
                    }

                    if ( wall.Level != null )
                    {
                        entity.SetAttribute<string>( "Level", wall.Level.Name );
                    }

                    Phase phase = revitDocument.Document.GetElement( wall.CreatedPhaseId ) as Phase;
                    if ( phase != null )
                    {
                        entity.SetAttribute<string>( "Phase Created", phase.Name );
                    }

                    phase = revitDocument.Document.GetElement( wall.DemolishedPhaseId ) as Phase;
                    if ( phase != null )
                    {
                        entity.SetAttribute<string>( "Phase Demolished", phase.Name );
                    }

                    // add parameters
                    foreach ( Autodesk.Revit.DB.Parameter param in wall.Parameters )
                    {
                        AddParameterValue( param, entity, model );
                    }

                    // element specific attributes
                    {
                        // Same three-step length fallback as for family instances.
                        Length length = 0 * Length.Millimeter;
                        Autodesk.Revit.DB.Parameter p = wall.get_Parameter( Autodesk.Revit.DB.BuiltInParameter.FAMILY_LENGTH_PARAM );
                        if ( ( p != null ) && ( ( !entity.GetAttribute<Length>( "length", out length ) ) || length.Millimeters == 0 ) )
                        {
                            double len = p.AsDouble();
                            entity.SetAttribute<Length>( "length", MillimetersPerFoot * len );
                        }
                        else
                        {
                            p = wall.get_Parameter( Autodesk.Revit.DB.BuiltInParameter.STRUCTURAL_SECTION_DEPTH );
                            if ( ( p != null ) && ( ( !entity.GetAttribute<Length>( "length", out length ) ) || length.Millimeters == 0 ) )
                            {
                                double len = p.AsDouble();
                                entity.SetAttribute<Length>( "length", MillimetersPerFoot * len );
                            }
                            else
                            {
                                p = wall.get_Parameter( Autodesk.Revit.DB.BuiltInParameter.INSTANCE_LENGTH_PARAM );
                                if ( ( p != null ) && ( entity.GetAttribute<Length>( "length", out length ) && length.Millimeters == 0 ) )
                                {
                                    double len = p.AsDouble();
                                    entity.SetAttribute<Length>( "length", MillimetersPerFoot * len );
                                }
                            }
                        }
                    }

                    {
                        // Height comes from the wall's user-set height, only while it is still
                        // zero, as in AddElementEntity.
                        Length height = 0 * Length.Millimeter;
                        Autodesk.Revit.DB.Parameter p = wall.get_Parameter( Autodesk.Revit.DB.BuiltInParameter.WALL_USER_HEIGHT_PARAM );
                        if ( ( p != null ) && ( entity.GetAttribute<Length>( "height", out height ) && height.Millimeters == 0 ) )
                        {
                            double len = p.AsDouble();
                            entity.SetAttribute<Length>( "height", MillimetersPerFoot * len );
                        }
                    }

                    if ( parentAssembly != null )
                    {
                        parentAssembly.AddEntity( entity );
                    }

                    model.AddEntity( entity );
                    processedIDs.Add( wall.UniqueId );
                }
            }
            else // Create assembly of mullions
            {
                Assembly assembly = new Assembly( model );

                foreach ( var idMullion in curtainGrid.GetMullionIds() )
                {
                    Element mullion = revitDocument.Document.GetElement( idMullion );
                }

                foreach ( var idPanel in curtainGrid.GetPanelIds() )
                {
                    Element subpanel = revitDocument.Document.GetElement( idPanel );
                }
            }
        }

        /// <summary>
        /// Sets the entity's display colour from the material's RGB. A null material leaves the
        /// colour unchanged.
        /// </summary>
        private void ProcessEntityMaterial( Autodesk.Revit.DB.Material material, Entity entity )
        {
            if ( material != null )
            {
                entity.DisplayColor = System.Drawing.Color.FromArgb( material.Color.Red, material.Color.Green, material.Color.Blue );
            }
        }

        /// <summary>
        /// Flattens geometry into meshes. A Mesh object is taken as it is, and each face of a Solid
        /// with faces is triangulated into its own mesh. A GeometryInstance is expanded through
        /// GetInstanceGeometry and walked recursively, so nested family geometry is included,
        /// already placed by its instance transform. Curves and other objects are skipped. The
        /// result is never null; it is empty when nothing qualifies.
        /// </summary>
        private IEnumerable<Mesh> RetrieveRevitMeshes( GeometryElement geometryElement, ref GeometryElement referenceElement )
        {
            List<Mesh> meshes = new List<Mesh>();

            foreach ( var geometryObject in geometryElement )
            {
                if ( geometryObject is Mesh )
                {
                    meshes.Add( geometryObject as Mesh );
                }
                else if ( geometryObject is Autodesk.Revit.DB.Solid )
                {
                    Autodesk.Revit.DB.Solid solid = geometryObject as Autodesk.Revit.DB.Solid;

                    // Solids without faces add no meshes.
                    if ( (solid != null) && (solid.Faces.Size != 0) )
                    {
                        foreach ( Autodesk.Revit.DB.Face face in solid.Faces )
                        {
                            meshes.Add( face.Triangulate() );
                        }
                    }
                }
                else if ( geometryObject is GeometryInstance )
                {
                    GeometryInstance gi = geometryObject as GeometryInstance;

                    if ( gi != null )
                    {
                        var g = gi.GetInstanceGeometry();
                        IEnumerable<Mesh> partMeshes = RetrieveRevitMeshes( gi.GetInstanceGeometry(), ref g );

                        foreach ( var mesh in partMeshes )
                        {
                            meshes.Add( mesh );
                        }
                    }
                }
            }

            return meshes;
        }

        /// <summary>
        /// Gathers meshes from an instance's sub-components depth-first. Each sub-component not yet
        /// recorded adds its own meshes and, when it is a family instance, those of its own
        /// sub-components; it is then recorded in processedIDs. Returns null rather than an empty
        /// sequence when nothing was added.
        /// </summary>
        private IEnumerable<Mesh> RetrieveChildMeshes( UIDocument revitDocument, FamilyInstance instance, ref GeometryElement referenceElement, Autodesk.Revit.DB.Options options, ref HashSet<string> processedIDs )
        {
            IEnumerable<Mesh> meshes = null;

            ICollection<ElementId> subComponentIds = instance.GetSubComponentIds();
            if ( subComponentIds.Count > 0 )
            {
                foreach ( var idSubComponent in subComponentIds )
                {
                    Element fiSubComponent = revitDocument.Document.GetElement( idSubComponent );
                    if ( !processedIDs.Contains( fiSubComponent.UniqueId ) )
                    {
                        if ( fiSubComponent is Autodesk.Revit.DB.FamilyInstance )
                        {
                            GeometryElement subComponentGeometryElement = fiSubComponent.get_Geometry( options );
                            var g = fiSubComponent.get_Geometry( options );
                            IEnumerable<Mesh> subComponentMeshes = RetrieveRevitMeshes( subComponentGeometryElement, ref g );
                            if ( subComponentMeshes != null )
                            {
                                meshes = meshes != null ? meshes.Concat( subComponentMeshes ) : subComponentMeshes;
                            }

                            IEnumerable<Mesh> childMeshes = RetrieveChildMeshes( revitDocument, fiSubComponent as Autodesk.Revit.DB.FamilyInstance, ref g, options, ref processedIDs );
                            if ( childMeshes != null )
                            {
                                meshes = meshes != null ? meshes.Concat( childMeshes ) : childMeshes;
                            }
                            processedIDs.Add( fiSubComponent.UniqueId );
                        }
                        else
                        {
                            GeometryElement subComponentGeometryElement = fiSubComponent.get_Geometry( options );
                            var c = fiSubComponent.get_Geometry(options);
                            IEnumerable<Mesh> subComponentMeshes = RetrieveRevitMeshes( subComponentGeometryElement, ref c );
                            if ( subComponentMeshes != null )
                            {
                                meshes = meshes != null ? meshes.Concat( subComponentMeshes ) : subComponentMeshes;
                            }
                            processedIDs.Add( fiSubComponent.UniqueId );
                        }
                    }
                }
            }

            return meshes;
        }

        /// <summary>
        /// Welds a set of meshes into one faceted solid. Vertices equal under
        /// RevitXYZEqualityComparer are merged and numbered from 0 in the order Distinct yields
        /// them. Each triangle is rewritten as three of those numbers, so touching faces share
        /// vertices. Example: two triangles on a shared edge carry 6 vertices, which weld to 4
        /// indices such as [0,1,2] and [2,1,3]. Coordinates stay in feet, and the result is null
        /// without vertices or triangles.
        /// </summary>
        private FacetedSolid CreateSolid( IEnumerable<Mesh> meshes, ref GeometryElement referenceElement )
        {
            FacetedSolid solid = null;

            List<Vector3> solidVertices = new List<Vector3>();
            List<List<int>> solidFaces = new List<List<int>>();

            int j = 0;
            // The map and Distinct use the same comparer, so every vertex looked up below finds
            // its number.
            Dictionary<Autodesk.Revit.DB.XYZ, int> vertexMap = new Dictionary<Autodesk.Revit.DB.XYZ, int>( new RevitXYZEqualityComparer() );
            XYZ[] distinctVertices = meshes.SelectMany( mesh => mesh.Vertices ).Distinct( new RevitXYZEqualityComparer() ).ToArray();
            foreach ( Autodesk.Revit.DB.XYZ vertex in distinctVertices )
            {
                vertexMap.Add( vertex, j );
                ++j;
            }

            foreach ( var mesh in meshes )
            {
                for ( int triangleIndex = 0; triangleIndex < mesh.NumTriangles; ++triangleIndex )
                {
                    List<int> triangleIndices = new List<int>();

                    // Triangle indices point into the mesh's own vertex list, and the map turns
                    // them into welded numbers.
                    using ( Autodesk.Revit.DB.MeshTriangle triangle = mesh.get_Triangle( triangleIndex ) )
                    {
                        triangleIndices.Add( vertexMap[ mesh.Vertices[ (int)triangle.get_Index( 0 ) ] ] );
                        triangleIndices.Add( vertexMap[ mesh.Vertices[ (int)triangle.get_Index( 1 ) ] ] );
                        triangleIndices.Add( vertexMap[ mesh.Vertices[ (int)triangle.get_Index( 2 ) ] ] );
                        solidFaces.Add( triangleIndices );
                    }
                }
            }

            foreach ( var vertex in vertexMap.Keys )
            {
                solidVertices.Add( new Vector3( vertex.X, vertex.Y, vertex.Z ) );
            }

            if ( ( solidVertices.Count > 0 ) && ( solidFaces.Count > 0 ) )
            {
                solid = new FacetedSolid( solidVertices, solidFaces );
            }

            return solid;
        }

        /// <summary>
        /// Triangulates one Revit Solid into a faceted solid, welding vertices across all its faces
        /// through one map as each face is read. The by-ref solid is replaced only when triangles
        /// were produced. A non-solid, a solid without faces, or one whose faces give no triangles
        /// leaves the caller's value as it was. The Solid and each triangulated face are disposed
        /// on the way out.
        /// </summary>
        private void CreateSolid( ref FacetedSolid solid, GeometryObject geometryObject, ref GeometryElement referenceElement )
        {
            using ( Autodesk.Revit.DB.Solid geometrySolid = geometryObject as Autodesk.Revit.DB.Solid )
            {
                if ( geometrySolid == null )
                {
                    return;
                }

                if ( geometrySolid.Faces.Size == 0 )
                {
                    return;
                }

                List<Vector3> solidVertices = new List<Vector3>();
                List<List<int>> solidFaces = new List<List<int>>();

                int j = 0;
                Dictionary<Autodesk.Revit.DB.XYZ, int> vertexMap = new Dictionary<Autodesk.Revit.DB.XYZ, int>( new RevitXYZEqualityComparer() );
                foreach ( Autodesk.Revit.DB.Face face in geometrySolid.Faces )
                {
                    if ( face == null )
                    {
                        continue;
                    }

                    using ( Autodesk.Revit.DB.Mesh triangulatedFace = face.Triangulate() )
                    {
                        if ( triangulatedFace == null )
                        {
                            continue;
                        }

                        foreach ( Autodesk.Revit.DB.XYZ vertex in triangulatedFace.Vertices )
                        {
                            // Numbers are given in first-seen order, so a corner shared by three
                            // faces gets a single number.
                            if ( !vertexMap.ContainsKey( vertex ) )
                            {
                                vertexMap.Add( vertex, j );
                                ++j;
                            }
                        }

                        for ( int triangleIndex = 0; triangleIndex < triangulatedFace.NumTriangles; ++triangleIndex )
                        {
                            List<int> triangleIndices = new List<int>();

                            using ( Autodesk.Revit.DB.MeshTriangle triangle = triangulatedFace.get_Triangle( triangleIndex ) )
                            {
                                triangleIndices.Add( vertexMap[ triangulatedFace.Vertices[ (int)triangle.get_Index( 0 ) ] ] );
                                triangleIndices.Add( vertexMap[ triangulatedFace.Vertices[ (int)triangle.get_Index( 1 ) ] ] );
                                triangleIndices.Add( vertexMap[ triangulatedFace.Vertices[ (int)triangle.get_Index( 2 ) ] ] );
                                solidFaces.Add( triangleIndices );
                            }
                        }
                    }
                }

                foreach ( var vertex in vertexMap.Keys )
                {
                    solidVertices.Add( new Vector3( vertex.X, vertex.Y, vertex.Z ) );
                }

                if ( ( solidVertices.Count > 0 ) && ( solidFaces.Count > 0 ) )
                {
                    solid = new FacetedSolid( solidVertices, solidFaces );
                }
            }
        }

        /// <summary>
        /// Builds a boundary-representation solid from a Revit Solid instead of triangles. Each
        /// face becomes a face with loops, each loop edge is tessellated, and every pair of
        /// consecutive points becomes an edge. Points equal under the comparer share one vertex.
        /// Edges are found by their end positions in either direction, so a segment walked by two
        /// faces is shared, and the coedge direction tells the faces apart. All faces go into one
        /// shell in one lump.
        /// </summary>
        private void CreateSolid( ref ISolid solid, GeometryObject geometryObject, ref GeometryElement referenceElement )
        {
            Autodesk.Revit.DB.Solid geometrySolid = geometryObject as Autodesk.Revit.DB.Solid;
            if ( geometrySolid == null )
            {
                return;
            }
            List<AC.Shared.Geometry.SolidModel.Face> faceList = new List<AC.Shared.Geometry.SolidModel.Face>();

            List<AC.Shared.Geometry.SolidModel.Loop> loops = new List<AC.Shared.Geometry.SolidModel.Loop>();
            Dictionary<Autodesk.Revit.DB.XYZ, AC.Shared.Geometry.SolidModel.Vertex> _vertexMap = new Dictionary<Autodesk.Revit.DB.XYZ, AC.Shared.Geometry.SolidModel.Vertex>( new RevitXYZEqualityComparer() );
            Dictionary<string, AC.Shared.Geometry.SolidModel.Edge> _edgeMap = new Dictionary<string, AC.Shared.Geometry.SolidModel.Edge>( );
            var faceIterator = geometrySolid.Faces.ForwardIterator();
            while ( faceIterator.MoveNext() )
            {
                var face = faceIterator.Current as Autodesk.Revit.DB.Face;
                if ( face != null )
                {
                    loops.Clear();
                    // Loops are read in reverse order. The first loop read becomes the one whose
                    // points define the face's plane below.
                    var loopIterator = face.EdgeLoops.ReverseIterator();
                    while ( loopIterator.MoveNext() )
                    {
                        var edgeLoop = loopIterator.Current as Autodesk.Revit.DB.EdgeArray;
                        if ( edgeLoop != null )
                        {
                            AC.Shared.Geometry.SolidModel.Loop newLoop = null;

                            List<Coedge> newCoedges = new List<Coedge>();

                            var it = edgeLoop.ForwardIterator();

                            while ( it.MoveNext() )
                            {
                                var e = it.Current as Autodesk.Revit.DB.Edge;
                                if ( e != null )
                                {
                                    // The curve is taken as it runs along this face, so its points
                                    // come in the face's loop direction.
                                    var points = e.AsCurveFollowingFace( face ).Tessellate();
                                    for ( int i = 1; i < points.Count; i++ )
                                    {
                                        bool reverse = false;
                                        AC.Shared.Geometry.SolidModel.Vertex from = ConvertVertex( points[ i - 1 ], _vertexMap );
                                        AC.Shared.Geometry.SolidModel.Vertex to = ConvertVertex( ( i == points.Count ) ? points[ 0 ] : points[ i ], _vertexMap );

                                        // Keys are built from the position text of both ends, in
                                        // each order.
                                        string forwardKey = String.Format( "{0}-{1}", from.Position.ToString(), to.Position.ToString() );
                                        string reverseKey = String.Format( "{0}-{1}", to.Position.ToString(), from.Position.ToString() );

                                        AC.Shared.Geometry.SolidModel.Edge brepEdge = null;

                                        if ( _edgeMap.ContainsKey( forwardKey ) )
                                        {
                                            brepEdge = _edgeMap[ forwardKey ];
                                        }
                                        else if ( _edgeMap.ContainsKey( reverseKey ) )
                                        {
                                            // seems that revit might return reverseKey sometimes
                                            brepEdge = _edgeMap[ reverseKey ];
                                            reverse = true;
                                        }
                                        else
                                        {
                                            // A new segment is stored under both keys, so the next
                                            // face to walk it, in either direction, finds this
                                            // edge.
                                            brepEdge = new AC.Shared.Geometry.SolidModel.Edge( from, to );
                                            _edgeMap.Add( forwardKey, brepEdge );
                                            _edgeMap.Add( reverseKey, brepEdge );
                                        }

                                        Coedge ce = null;

                                        // this shouldn't happen, but just in case.
                                        if ( ( brepEdge.ForwardCoedge == null ) && ( brepEdge.ReversedCoedge == null ) || reverse )
                                        {
                                            // When ForwardCoedge is free, the coedge runs the same
                                            // way as the edge. Otherwise a fresh Edge replaces the
                                            // stored one under both keys and takes the coedge.
                                            if ( brepEdge.ForwardCoedge == null )
                                            {
                                                ce = new Coedge( newLoop, brepEdge, Coedge.Direction.Same );
                                            }
                                            else
                                            {
                                                // Replacing the edge under both keys makes any later
                                                // walk of this segment reach the fresh edge, not the
                                                // one whose slot is filled.
                                                _edgeMap.Remove( forwardKey );
                                                _edgeMap.Remove( reverseKey );
                                                brepEdge = new AC.Shared.Geometry.SolidModel.Edge( from, to );
                                                _edgeMap.Add( forwardKey, brepEdge );
                                                _edgeMap.Add( reverseKey, brepEdge );

                                                ce = new Coedge( newLoop, brepEdge, Coedge.Direction.Same );
                                            }
                                        }
                                        else
                                        {
                                            // An edge that already reports a coedge gets one
                                            // running against it, unless ReversedCoedge is set
                                            // too. In that case a fresh edge replaces it under
                                            // both keys.
                                            if ( brepEdge.ReversedCoedge == null )
                                            {
                                                ce = new Coedge( newLoop, brepEdge, Coedge.Direction.Reverse );
                                            }
                                            else
                                            {
                                                _edgeMap.Remove( forwardKey );
                                                _edgeMap.Remove( reverseKey );
                                                brepEdge = new AC.Shared.Geometry.SolidModel.Edge( from, to );
                                                _edgeMap.Add( forwardKey, brepEdge );
                                                _edgeMap.Add( reverseKey, brepEdge );

                                                ce = new Coedge( newLoop, brepEdge, Coedge.Direction.Reverse );
                                            }
                                        }

                                        newCoedges.Add( ce );
                                    }
                                }
                            }
                            // The coedges above were made with a null loop, because the loop can
                            // only be built here from the finished list.
                            newLoop = new AC.Shared.Geometry.SolidModel.Loop( newCoedges.ToArray() );
                            loops.Add( newLoop );
                        }
                    }

                    AC.Shared.Geometry.SolidModel.Plane plane = null;
                    if ( loops.Count > 0 )
                    {
                        var loopPoints = new List<AC.Shared.Geometry.Vector3>();
                        foreach ( var l in loops[ 0 ].CoedgeList )
                        {
                            loopPoints.Add( l.StartVertex.Position );
                        }
                        var normal = AC.Shared.Geometry.Functions.CalculateNormal( loopPoints );
                        // The plane passes through the first point of the first loop, with the
                        // computed normal negated.
                        plane = new AC.Shared.Geometry.SolidModel.Plane( loopPoints[ 0 ], -normal );
                    }
                    // A face without loops gets a null plane.
                    AC.Shared.Geometry.SolidModel.Face newFace = new AC.Shared.Geometry.SolidModel.Face( plane, loops.ToArray() );
                    faceList.Add( newFace );
                }
            }


            {
                AC.Shared.Geometry.SolidModel.Shell s = new AC.Shared.Geometry.SolidModel.Shell( faceList.ToArray() );

                AC.Shared.Geometry.SolidModel.Lump lump = new AC.Shared.Geometry.SolidModel.Lump( new AC.Shared.Geometry.SolidModel.Shell[] { s } );
                solid = new BrepSolid( lump );
            }
        }

        /// <summary>
        /// Returns one shared vertex per point, creating and caching it on first sight. The map's
        /// comparer decides which points count as the same, so equal points become one vertex.
        /// </summary>
        private AC.Shared.Geometry.SolidModel.Vertex ConvertVertex( Autodesk.Revit.DB.XYZ point, Dictionary<Autodesk.Revit.DB.XYZ, AC.Shared.Geometry.SolidModel.Vertex> vertexMap )
        {
            if ( vertexMap.ContainsKey( point ) )
            {
                return vertexMap[ point ];
            }

            AC.Shared.Geometry.SolidModel.Vertex v = new AC.Shared.Geometry.SolidModel.Vertex( RevitHelpers.ToVector3( point ) );
            vertexMap.Add( point, v );
            return v;

        }

        /// <summary>
        /// Copies a single Revit Mesh into a faceted solid, keeping its vertex list and triangle
        /// indices as they are, without welding. Returns null for anything that is not a Mesh, or
        /// that has no vertices or triangles. Example: 4 vertices and 2 triangles give 4 vertices
        /// and 2 three-index faces.
        /// </summary>
        private FacetedSolid CreateMesh( GeometryObject geometryObject, ref GeometryElement referenceElement )
        {
            Autodesk.Revit.DB.Mesh mesh = geometryObject as Autodesk.Revit.DB.Mesh;
            if ( mesh == null )
            {
                return null;
            }

            List<Vector3> solidVertices = new List<Vector3>();
            List<List<int>> solidFaces = new List<List<int>>();
            List<Vector3> solidFacets = new List<Vector3>();

            foreach ( var vertex in mesh.Vertices )
            {
                solidVertices.Add( new Vector3( vertex.X, vertex.Y, vertex.Z ) );
            }

            for ( int triangleIndex = 0; triangleIndex < mesh.NumTriangles; ++triangleIndex )
            {
                List<int> triangleIndices = new List<int>();

                using ( Autodesk.Revit.DB.MeshTriangle triangle = mesh.get_Triangle( triangleIndex ) )
                {
                    triangleIndices.Add( (int)triangle.get_Index( 0 ) );
                    triangleIndices.Add( (int)triangle.get_Index( 1 ) );
                    triangleIndices.Add( (int)triangle.get_Index( 2 ) );
                    solidFaces.Add( triangleIndices );
                }
            }

            if ( ( solidVertices.Count > 0 ) && ( solidFaces.Count > 0 ) )
            {
                return new FacetedSolid( solidVertices, solidFaces );
            }

            return null;
        }

        /// <summary>
        /// Turns a geometry element into a body from its direct children only, matched by runtime
        /// type name. A Solid is triangulated and a Mesh copied, while GeometryInstance and other
        /// objects are skipped. Each match overwrites the one before, except that a Solid giving no
        /// triangles keeps the earlier result. Example: Solid then Mesh gives the mesh's solid, and
        /// Solid then an empty Solid keeps the first. Returns null when no solid remains.
        /// </summary>
        private Body CreateBodyFromGeometry( StruWalkerModel model, GeometryObject geometryObject, ref Matrix4 transform, ref GeometryElement referenceElement )
        {
            GeometryElement geometryElement = geometryObject as GeometryElement;
            if ( geometryElement == null )
            {
                return null;
            }

            FacetedSolid solid = null;

            foreach ( var geometryObjectInner in geometryElement )
            {
                // Only objects whose runtime class is named exactly Solid or Mesh are taken.
                switch ( geometryObjectInner.GetType().Name )
                {
                    case "Solid":
                        {
                            CreateSolid( ref solid, geometryObjectInner, ref referenceElement );
                            break;
                        }

                    case "Mesh":
                        {
                            solid = CreateMesh( geometryObjectInner, ref referenceElement );
                            break;
                        }
                }
            }

            if ( solid != null )
            {
                return new Body( model, solid );
            }

            return null;
        }

        /// <summary>
        /// Numbers entities so that those sharing Category, Family and all nine measurement values
        /// get the same Mark. Groups are numbered 1, 2, 3 in the order their first member appears,
        /// because GroupBy keeps first-occurrence order. Example: two beams with the same category
        /// and family, a 3657.6 mm length and everything else zero get "1"; a third with 3048 mm
        /// gets "2". Any earlier Mark value is overwritten.
        /// </summary>
        private void MarkModelEntities( StruWalkerModel model )
        {
            int i = 1;
            // Every converter calls PopulateRequiredAttributes on its entity, so all eleven key
            // attributes can be read here. Grouping compares the key's values with their own
            // equality.
            var markGroups = from e in model.Entities
                             group e by new
                             {
                                 Category     = e.Attributes[ model.GetAttributeDefinition( "Category" ) ],
                                 Family       = e.Attributes[ model.GetAttributeDefinition( "Family" ) ],
                                 Length       = e.Attributes[ model.GetAttributeDefinition( "length" ) ],
                                 Width        = e.Attributes[ model.GetAttributeDefinition( "width" ) ],
                                 Height       = e.Attributes[ model.GetAttributeDefinition( "height" ) ],
                                 Area         = e.Attributes[ model.GetAttributeDefinition( "area" ) ],
                                 Volume       = e.Attributes[ model.GetAttributeDefinition( "volume" ) ],
                                 Perimeter    = e.Attributes[ model.GetAttributeDefinition( "perimeter" ) ],
                                 Size         = e.Attributes[ model.GetAttributeDefinition( "size" ) ],
                                 OverallHeight= e.Attributes[ model.GetAttributeDefinition( "overallheight" ) ],
                                 OverallWidth = e.Attributes[ model.GetAttributeDefinition( "overallwidth" ) ]
                             }
                             into g
                             select new { Key = g.Key, Entities = g };
            foreach ( var group in markGroups )
            {
                foreach ( var entity in group.Entities )
                {
                    entity.SetAttribute<string>( "Mark", i.ToString() );
                }
                i++;
            }
        }

        /// <summary>
        /// Same numbering for assemblies, with an "A" prefix. The first group is "A1" and the
        /// second "A2", counted apart from entity marks.
        /// </summary>
        private void MarkModelAssemblies( StruWalkerModel model )
        {
            int i = 1;
            var markGroups = from e in model.Assemblies
                             group e by new
                             {
                                 Category      = e.Attributes[ model.GetAttributeDefinition( "Category" ) ],
                                 Family        = e.Attributes[ model.GetAttributeDefinition( "Family" ) ],
                                 Length        = e.Attributes[ model.GetAttributeDefinition( "length" ) ],
                                 Width         = e.Attributes[ model.GetAttributeDefinition( "width" ) ],
                                 Height        = e.Attributes[ model.GetAttributeDefinition( "height" ) ],
                                 Area          = e.Attributes[ model.GetAttributeDefinition( "area" ) ],
                                 Volume        = e.Attributes[ model.GetAttributeDefinition( "volume" ) ],
                                 Perimeter     = e.Attributes[ model.GetAttributeDefinition( "perimeter" ) ],
                                 Size          = e.Attributes[ model.GetAttributeDefinition( "size" ) ],
                                 OverallHeight = e.Attributes[ model.GetAttributeDefinition( "overallheight" ) ],
                                 OverallWidth  = e.Attributes[ model.GetAttributeDefinition( "overallwidth" ) ]
                             }
                             into g
                             select new { Key = g.Key, Assemblies = g };
            foreach ( var group in markGroups )
            {
                foreach ( var assembly in group.Assemblies )
                {
                    assembly.SetAttribute<string>( "Mark", String.Format( "A{0}", i.ToString() ) );
                }
                i++;
            }
        }

        /// <summary>
        /// Reads the instance's Room property. A missing room and any exception the property throws
        /// both give null.
        /// </summary>
        private Room GetRoom( UIDocument revitDocument, FamilyInstance instance )
        {
            try
            {
                if ( instance.Room != null )
                {
                    return instance.Room;
                }

                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Same as GetRoom, for the instance's MEP space.
        /// </summary>
        private Space GetSpace( UIDocument revitDocument, FamilyInstance instance )
        {
            try
            {
                if ( instance.Space != null )
                {
                    return instance.Space;
                }

                return null;
            }
            catch
            {
                return null;
            }
        }
    }
}
