using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Data;
using System.Data.Common;
using SyvoLia.Baseclasses;


namespace PelviNor
{
	public class M24DConnection : IMDCPlugin
	{
		#region Constructors
		public M24DConnection()
		{

		}		
		#endregion

		#region Fields
		private ImportData ImportDataInfo;
		
		public bool VisualiseNonSimulationData = false;

		private CommandHandler handler;

		// Allows us to show a progress window while loading.
		private ProgressClass progressStatus = null;

		private enum ExcavationShape
		{
			Undefined,
			Rectangular,
			Circular,
		}

		private Dictionary<string, Guid> layerDictionary = new Dictionary<string,Guid>();
		#endregion

		#region Properties
		public string FileFormatName
		{
			get{ return "Mine2-4D"; }
		}

		public string FileFormatSuffix
		{
			get{ return ".m4d"; }
		}
		#endregion

		#region Methods

		/// <summary>
		/// Loads data from the M24D file.
		/// </summary>
		public List<SyvoLia.Baseclasses.SectionData> OpenData(ImportData importData, Dictionary<string,Guid> layerDictionary, CommandHandler handler, ProgressClass progressWindow)
		{
               // Only the first file is read, and its extension is compared case-insensitively.
               // Any other file gives an empty list.
               if (Path.GetExtension(importData.FileNames[0]).ToLower() != FileFormatSuffix)
                         return new List<SyvoLia.Baseclasses.SectionData>();
                    
               
			this.handler = handler;
			this.layerDictionary = layerDictionary;
			progressStatus = progressWindow;
               List<SyvoLia.Baseclasses.SectionData> importedObjects = new List<SyvoLia.Baseclasses.SectionData>();
			ReadFile(importData, importedObjects);
			
			// The progress window is released so that later calls do not report to it.
			progressStatus = null;
               
               return importedObjects;
		}

		private void ReadFile(
			ImportData importData,
			List<SyvoLia.Baseclasses.SectionData> secList)
		{
			// Instantiate the connection object
			DbConnection conn = null;
			string fileName = importData.FileNames[0];
			
			// Try to open the database
			try
			{
				DbProviderFactory provider = null;
				string password="";      //your database password
				string username = "";    //your database username
						
				//Access 2007+ connection string
				// A static call to create database
				provider = DatabaseFactory.CreateDatabase("System.Data.OleDb");

				string s = "Data Source=" + fileName + ";";
				username = "User ID=Admin;";

				// The Access Database Engine OLE DB provider opens the file as the Admin user with
				// no password, shared, without exclusive locking.
				string connection = string.Format("Provider=Microsoft.ACE.OLEDB.12.0;Password=;" +
				                                  username + s + "Mode=Share Deny None;Extended Properties='';Jet OLEDB:System database='';Jet OLEDB:Registry Path='';Jet OLEDB:Database Password='';Jet OLEDB:Engine Type=5;Jet OLEDB:Database Locking Mode=1;Jet OLEDB:Global Partial Bulk Ops=2;Jet OLEDB:Global Bulk Transactions=1;Jet OLEDB:New Database Password='';Jet OLEDB:Create System Database=False;Jet OLEDB:Encrypt Database=False;Jet OLEDB:Don't Copy Locale on Compact=False;Jet OLEDB:Compact Without Replica Repair=False;Jet OLEDB:SFP=False");
				// End Access 2007 Connection string

				// Check that the provider factory has been created successfully.
				if (provider != null)
				{
					conn = provider.CreateConnection();
					conn.ConnectionString = connection;
					conn.Open();
				}
				
				// If we have opened a database.
				if (conn != null)
				{				
					// First read the links that indicate start locations for sections
					List<M24DLink> linkList = null;
					// Links, walls and points are only read when dependencies are requested. Walls
					// and points are read only if at least one link was found.
					if(importData.ReadDependencies)
					{
						linkList = ReadLinks(conn, secList);
						if(linkList.Count > 0)
						{
							// Read the walls
							if (VisualiseNonSimulationData)
								ReadWalls(conn, secList);
							
							// Read the points
							List<M24DPoint> pointList = ReadPoints(conn, secList);
							
							// Combine the point and link lists to get the cut off points
							CalculateCutOffDistances(linkList, pointList);
						}
					}
	
					// Read the main string for linking sections together in set of strings which
					// are ultimately split and linked to indicate the sambsaic.
					ReadMainSections(conn, secList, linkList);
					
					conn.Close();
				}
			}
			catch(Exception e)
			{
				// Release resources
				if(conn != null && conn.State == ConnectionState.Open)
					conn.Close();
					
				// Late but we need the re-throw
				throw new System.IO.IOException(e.Message);
			}
		}

		// This function reads the m4d data and converts it into a 3DM layout
		private void ReadMainSections(
			DbConnection conn,
			List<SyvoLia.Baseclasses.SectionData> secList,
			List<M24DLink> linkList)
		{
			// Read the attributes for section declared in the study master
			// a search is performed on the layout database
			Dictionary<string, M24DAttribute> attributeList = ReadAttributes(conn);
			// An attribute is used only if a column of that exact name exists in
			// design_fxs_current_0. Otherwise the SELECT below would fail.
			if(attributeList != null && attributeList.Count > 0)
			{

				// Get the detailed information about the point table
				string[] restrictions = new string[3];
				restrictions[2] = "design_fxs_current_0";	//<- Last point table
				DataTable ptSchema = conn.GetSchema("Columns", restrictions);
				
				// Only select attributes that we are actually going to
				// use. They must exist in the point table based on the
				// schema restriction applied earlier.
				foreach(KeyValuePair<string, M24DAttribute> item in attributeList)
				{
					foreach(DataRow row in ptSchema.Rows)
					{
						if(item.Key == (string)row["COLUMN_NAME"])
						{
							item.Value.Exist = true;
							break;
						}
					}
				}
			}
                    
			// Create a sub query to get selected literal points
			string subQuery = "";
			
			// Create a dictionary for keeping track of layer identifiers
			Dictionary<string, Guid> addedColumnDictionary = new Dictionary<string, Guid>();                    

                 // Check defined attributes
			SyvoLia.Baseclasses.AttributeDefinition attrDef = null;                  
			SyvoLia.Baseclasses.AttributeList defAttrs = null;                  
                    // Existing definitions are reused by name so that a repeated import does not
                    // duplicate attributes. The list is written back only when the file declares
                    // attributes.
                    if (SyvoLia.Baseclasses.ModelDataHolder.DefinedAttributes == null)
                         defAttrs = new SyvoLia.Baseclasses.AttributeList();
                    else
                         defAttrs = SyvoLia.Baseclasses.ModelDataHolder.DefinedAttributes;          
			foreach(KeyValuePair<string, M24DAttribute> item in attributeList)
			{
				attrDef = null;
                         
                         if (item.Value.Exist)
                         {
                              // Column names are bracketed because attribute names come from the
                              // file and may contain spaces.
                              if (subQuery == "")
                                   subQuery = string.Format("pts.[{0}]", item.Key);
                              else
                                   subQuery += string.Format(", pts.[{0}]", item.Key);

                              // Find an attribute definitionn to match
                              attrDef = defAttrs.Find(a => a.Name == item.Key && a.LayoutAttributeType == SyvoLia.Baseclasses.AttributeDefinition.LayoutAttributeTypeEnum.ATTR);
                              if (attrDef == null)
                              {
						attrDef = new SyvoLia.Baseclasses.AttributeDefinition(Guid.Empty, item.Key, SyvoLia.Baseclasses.AttributeDefinition.LayoutAttributeTypeEnum.ATTR);
						defAttrs.Add(attrDef);
                              }

					// This maps the column name to the definition GUID used by SetAttributeValue
					// below.
					addedColumnDictionary.Add(item.Key, attrDef.GUID);
                         }
			}
                    if (attributeList != null && attributeList.Count > 0)
                         SyvoLia.Baseclasses.ModelDataHolder.DefinedAttributes = defAttrs;
                    attributeList = null;
                    

			// Create a data set to store all the strings
			DataSet dataSet1 = new DataSet();

			// Prepare a query for the string connection table
			string query = "SELECT PVALUE, PTN, XP, YP, ZP, pts.COLOUR, M4DDESC, M4DSID, faces.shape, Width, Height, Density FROM design_fxs_current_0 as pts, def_fixedXsection_0 as faces where pts.M4DDESC = faces.description order by M4DDESC, PVALUE, PTN";
			// The ORDER BY M4DDESC, PVALUE, PTN keeps each description, and each string within it,
			// contiguous and in point order. Both the section grouping in this loop and the
			// numbering in BreakStringsAtLinkPoints depend on that.
			if(subQuery != "")
				query = string.Format("SELECT PVALUE, PTN, XP, YP, ZP, pts.COLOUR, M4DDESC, M4DSID, faces.shape, Width, Height, Density, {0} FROM design_fxs_current_0 as pts, def_fixedXsection_0 as faces where pts.M4DDESC = faces.description order by M4DDESC, PVALUE, PTN", subQuery);

			// Create adapters and issue the query
			DbDataAdapter pointAdapter = DatabaseFactory.CreateDataAdapter(query, conn);
			DbCommandBuilder pointCom = DatabaseFactory.CreateCommandBuilder(pointAdapter);
			pointAdapter.Fill(dataSet1);

			// Check that there are some available records
			if(dataSet1.Tables[0].Rows.Count > 0)
			{
				if (progressStatus != null)
					progressStatus.Maximum = dataSet1.Tables[0].Rows.Count;
                         
                         string oldDescription = "";
                         
                         // Object for encapsulating string
                         Vertex lastGraph = null;
                         int oldStringID = -1;
                         string oldDescription2 = "";
                         Guid layerGuid = Guid.Empty;
                         SyvoLia.Baseclasses.FaceProfile currFaceProfile = null;
                         SyvoLia.Baseclasses.SectionData secData = null;
                         object currValue = null;
                         M24DString currM24DString = null;
                         List<M24DString> fxsStringList = new List<M24DString>();
				for (int i=0; i<dataSet1.Tables[0].Rows.Count; i++)
				{
					DataRow dataRow = dataSet1.Tables[0].Rows[i];

					// Feed status bar on progress
					if (progressStatus != null)
						progressStatus.SetStepProgress(i);

					// Save the points data
					int pointID = Convert.ToInt32(dataRow["PVALUE"]);

                              // Point identifiers
					int pointnID = Convert.ToInt32(dataRow["PTN"]);
					double x = Convert.ToDouble(dataRow["XP"]);
					double y = Convert.ToDouble(dataRow["YP"]);
					double z = Convert.ToDouble(dataRow["ZP"]);
					int colour = Convert.ToInt32(dataRow["COLOUR"]);

                              // Description
                              oldDescription2 = Convert.ToString(dataRow["M4DDESC"]);
					int stringID = Convert.ToInt32(dataRow["M4DSID"]);
                              
                              // Potential new face profile
                              if (oldDescription2 != oldDescription)
                              {
					        double width = Convert.ToDouble(dataRow["Width"]);
				        	double height = Convert.ToDouble(dataRow["Height"]);
	                         	// The stored integer is cast directly: 0 is Undefined, 1 is
	                         	// Rectangular and 2 is Circular, which matches the mapping in
	                         	// ReadFixedXSections.
	                         	ExcavationShape shape = (ExcavationShape)Convert.ToInt32(dataRow["Shape"]);   

					        secData = handler.CreateSection();
                                   secData.Name = oldDescription2;
                                   secList.Add(secData);
                                 
                                   oldDescription = oldDescription2;

                                   // Update layouts
						layerGuid = ImportOption.FindID(layerDictionary, oldDescription2);

                                   currFaceProfile = AddOrFindFaceProfile(oldDescription2, width, height, shape);
                                   if (currFaceProfile != null)
                                        secData.FaceProfileGuid = currFaceProfile.GUID;
					        
					        // Create all extra attributes
					        if (addedColumnDictionary.Count > 0)
					        {
							foreach(KeyValuePair<string, Guid> item in addedColumnDictionary)
							{
								currValue = dataRow[item.Key];
								// A NULL cell leaves the attribute unset instead of storing an
								// empty string.
								if(currValue != System.DBNull.Value)
								{
									string value = Convert.ToString(dataRow[item.Key]);
                                                  secData.SetAttributeValue(item.Value, value);
								}
							}
					        }
                              }

						// Without links, points go straight into the description's section as
						// polylines. An edge is made only between consecutive rows of the same
						// string ID.
						if(linkList == null || linkList.Count == 0)
						{
							// Insert points into a polyline structure which
							// are then split later on
							Vertex v2 = new Vertex(x, y, z);
							v2.Handle = String.Format("String {0}: point {1}", stringID, pointnID);
							v2.LayerID = layerGuid;
							if(stringID == oldStringID)
							{
								Edge connector = new Edge(lastGraph, v2);
								lastGraph.Connections.Add(connector);
								v2.Connections.Add(connector);
								connector.Handle = String.Format("String {0}", stringID);
								connector.LayerID = lastGraph.LayerID;
								secData.AddGraphElement(connector);
							}
							else
								oldStringID = stringID;
							
							secData.AddGraphElement(v2);
							lastGraph = v2;
						}
						else
						{
                              				M24DPoint pt = new M24DPoint();
                              				pt.Point = new Coordinate(x, y, z);
                              			
							// Insert points into a M24DString object which
							// are then broken up in a later stage
							if(stringID != oldStringID)
							{
					        		double width = Convert.ToDouble(dataRow["Width"]);
				        			double height = Convert.ToDouble(dataRow["Height"]);
	                         			ExcavationShape shape = (ExcavationShape)Convert.ToInt32(dataRow["Shape"]);   

								currM24DString = new M24DString();
								currM24DString.StringID = stringID;
								currM24DString.Description = oldDescription2;
								currM24DString.Width = width;
								currM24DString.Height = height;
								currM24DString.Shape = shape;
						
								fxsStringList.Add(currM24DString);
								oldStringID = stringID;
							}
                              			
                              			// Add point to the string object
                              			currM24DString.Add(pt);
						}
					}
				
                         // Do one more round of processing on the M24D string objects
                    if(linkList != null && linkList.Count > 0)
                    {
                         // Breaks the m24d strings at the link points
				InsertLinkPoints(linkList, fxsStringList);
                         BreakStringsAtLinkPoints(fxsStringList, secList);
                        
                         // Create layouts based on the strings
				CreateSectionsFromStrings(fxsStringList, secList);

                         // Connect the sections
				LinkSections(linkList, secList);
                    }
                    
			}
		}

         private void InsertLinkPoints(List<M24DLink> linkList, List<M24DString> fxsStringList)
         {
              M24DPoint fxsPt = null;
              M24DPoint fxsPt2 = null;
              M24DString fxsString = null;
              M24DString fxsString2 = null;
              M24DLink currLink = null;
			try
			{
				// Iterate through links
				for (int i = 0; i < linkList.Count; i++)
				{
					// Point1Obj and Point2Obj still hold the points found in points_all_0 at this
					// stage. At the end of the iteration they are replaced with the break points
					// on the design strings.
					currLink = linkList[i];
                         fxsString2 = null;
                         fxsString = null;

                         // An end segment that cannot be placed drops the link in the same way.
                         if (currLink.Point2Obj.Segment[0] != 'D' && currLink.Point2Obj.Segment[0] != 'F' && currLink.Point2Obj.Segment[0] != 'S')
                         {
                              linkList.RemoveAt(i--);
                              continue;
                         }
                         
                         // Search for the string object with the specified string ID
                         if(currLink.Point1Obj.Segment[0] == 'D')
                              fxsString = FindString(currLink.Point1Obj.StringID, fxsStringList);
                         else if (currLink.Point1Obj.Segment[0] == 'F' || currLink.Point1Obj.Segment[0] == 'S')
                              fxsString = FindNearestString(currLink.Point1Obj.Point, fxsStringList);
                         else
                         {
                              // A start segment of any other kind cannot be placed, so the link is
                              // removed. The i-- keeps the next link from being skipped.
                              linkList.RemoveAt(i--);
                              continue;
                         }

                         // Add a break point to the end of the first point if the cut off distance is greater than 0
                         if (currLink.Point1CutOff > 0)
                              fxsPt = fxsString.AddPointAt(currLink.Point1CutOff);
				    else
                              // No cut off then simply apply the break to the last point
                              fxsPt = fxsString.Points[fxsString.Points.Count - 1];
                         // This flag is what BreakStringsAtLinkPoints later splits on.
                         fxsPt.IsSectionBreakPoint = true;
                  
                         // Search for the string object with the specified string ID
                         if(currLink.Point2Obj.Segment[0] == 'D')    
                              fxsString2 = FindString(currLink.Point2Obj.StringID, fxsStringList);
                         else if(currLink.Point2Obj.Segment[0] == 'F' || currLink.Point2Obj.Segment[0] == 'S')
                              fxsString2 = FindNearestString(currLink.Point2Obj.Point, fxsStringList);
                            
                         // Add a break point to the beginning of the first point if the cut off distance is greater than 0
                         if (currLink.Point2CutOff > 0)
                              fxsPt2 = fxsString2.AddPointAt(currLink.Point2CutOff);
				    else
                              // No cut off then simply apply the break to the first point
                              fxsPt2 = fxsString2.Points[0];
                         fxsPt2.IsSectionBreakPoint = true;
                         
                         // Store references to the points in the connected objects
                         currLink.Point1Obj = fxsPt;
                         currLink.Point2Obj = fxsPt2;
				}

				// An end point inside a string is represented by the point after it, which stays
				// with the piece that starts at the break once the string is split.
				for (int i = 0; i < linkList.Count; i++)
				{
					M24DPoint endPt = linkList[i].Point2Obj;
					int k = endPt.StringObj.Points.IndexOf(endPt);
					if (k > 0 && k < endPt.StringObj.Points.Count - 1)
						linkList[i].Point2Obj = endPt.StringObj.Points[k + 1];
				}
			}
			catch(Exception e)
			{
				try
				{
					string msg;
					if(fxsString == null)
                              msg = String.Format("Start point not found. Begin point segment:{0}", currLink.Point1Obj.Segment);
					else if(fxsString2 == null)
                              msg = String.Format("End point not found. End point segment:{0}", currLink.Point2Obj.Segment);
                         else
                              msg = e.Message;
              
					throw new Exception(
						String.Format("Error in inserting link points into layout at link ID {0}: {1}\n",
						currLink.LinkID, 
						msg));
				}
				catch{ throw; }
			}
         }

         /// <summary>
         /// Splits every string at each interior break point and renames each piece
         /// "&lt;description&gt; link &lt;n&gt;". n restarts at 0 for each description, so this
         /// relies on strings of one description being adjacent, as the query's ORDER BY M4DDESC
         /// provides. Each piece gets its own section, which copies the face profile and attributes
         /// of the section named by the original description.
         /// </summary>
         private void BreakStringsAtLinkPoints(List<M24DString> fxsStringList, List<SyvoLia.Baseclasses.SectionData> secList)
         {
              // Iterate through all strings
              int seqNo = 0;
              string breakNamePatt = "{0} link {1}";
              string description = null;

              // Find string that has a break point which isn't the last element
              for (int j = 0; j < fxsStringList.Count; j++)
              {
                  M24DString fxsString = fxsStringList[j];
                  
                    // A new description starts a fresh numbering, for example "Drive link 0",
                    // "Drive link 1".
                    if (fxsString.Description != description)
                    {
                         seqNo = 0;
                         description = fxsString.Description;
                    }
                  
                  M24DString fxsString2 = null;

                  // Check that first point is a breakpoint
                  bool firstPointIsBreak = (fxsString.Points.Count > 0 && fxsString.Points[0].IsSectionBreakPoint);
                  bool hasBreakPoint = false;
                  
                  // Search for break point not at the end of the string
				for(int i = 1; i < fxsString.Points.Count; i++)
				{
					M24DPoint pt = fxsString.Points[i];
					if(pt.IsSectionBreakPoint)
					{
                              // Indicate that a break point was discovered
                              hasBreakPoint = true;
                              
                              M24DPoint pt2;
                              
					        // Break point exists at the end of the string if condition is true or not
					        if(i == fxsString.Points.Count - 1)
					            fxsString2 = fxsString;
                              else
                              {
                                   // Copy the string to the string before the break point
                                   fxsString2 = new M24DString();
                                   fxsString2.StringID = fxsString.StringID;
                                   // This moves points 0..i, including the break point, into the
                                   // new piece and renumbers the rest of the original from 1.
                                   fxsString2.AddRange(fxsString, 0, i + 1);

					        // Copy the string to the incomplete string after the break point
					        // and add a new point at the starting point
					        pt2 = new M24DPoint();
					        // The remainder starts with a new point at the break coordinate so
					        // that the two pieces stay joined. The new point is not flagged as a
					        // break.
					        pt2.Point = pt.Point;
					        fxsString.Insert(0, pt2);
                                   // The piece goes before the remainder. The remainder moves to
                                   // j+1 and is visited again in the next outer iteration, which
                                   // handles its further break points.
                                   fxsStringList.Insert(j, fxsString2);
                                
					        // Loop index variables
					        i = fxsString.Points.Count - 1;
                              }
                              
                              // Create a corresponding layouts
						fxsString2.Description = String.Format(breakNamePatt, description, seqNo);
						
						// The section named by the bare description is created in
						// ReadMainSections. It must still carry that name here because only the
						// string pieces are renamed.
						SyvoLia.Baseclasses.SectionData inst = FindSection(description, secList);
						SyvoLia.Baseclasses.SectionData secData = (SyvoLia.Baseclasses.SectionData)handler.CreateSection();
						// The name must be assigned after CreateSection, which gives the section a
						// default name.
						secData.Name = fxsString2.Description;    // <- Always important to set this after creating the layouts, since it will create a default name
						secData.FaceProfileGuid = inst.FaceProfileGuid;
						// Both sections get the same Attributes reference.
						secData.Attributes = inst.Attributes;	// copy the attributes for the instance
						secList.Add(secData);					
						seqNo++;
                         }
                  }
                  
                  // Create a layouts if there is not break point in the sequence
                  if (firstPointIsBreak && !hasBreakPoint)
                  {
                       fxsString2 = fxsString;
					fxsString2.Description = String.Format(breakNamePatt, description, seqNo);
					
					SyvoLia.Baseclasses.SectionData inst = FindSection(description, secList);
					SyvoLia.Baseclasses.SectionData secData = (SyvoLia.Baseclasses.SectionData)handler.CreateSection();
					secData.Name = fxsString2.Description;    // <- Always important to set this after creating the layouts, since it will create a default name
					secData.FaceProfileGuid = inst.FaceProfileGuid;
					secData.Attributes = inst.Attributes;	// copy the attributes for the instance
					secList.Add(secData);					
					seqNo++;
                  }
              }
         }

         /// <summary>
         /// Turns each string into a polyline of vertices and edges inside the section whose name
         /// equals the string's description. Consecutive strings with the same description share
         /// one section. Sections left without graph elements are removed afterwards, which
         /// includes the original per-description sections whose strings were all renamed.
         /// </summary>
         private void CreateSectionsFromStrings(List<M24DString> fxsStringList, List<SyvoLia.Baseclasses.SectionData> secList)
         {
              // Prepare section data, points and their identifiers
              string oldDescription = "";
              Guid layerGuid = Guid.Empty;
              SyvoLia.Baseclasses.SectionData secData = null;
				for (int j = 0; j < fxsStringList.Count; j++)
				{
					M24DString fxsString = fxsStringList[j];
                              
					// Create new layouts if the name does not match
					if (fxsString.Description != oldDescription)
					{
						oldDescription = fxsString.Description;
						secData = FindSection(oldDescription, secList);
						layerGuid = ImportOption.FindID(layerDictionary, oldDescription);
					}
					
					// Keep track of last point
					Vertex lastGraph = null;

                         // Encapsulate string as a (poly) line point
					for(int i = 0; i < fxsString.Points.Count; i++)
					{
						M24DPoint fxsPt = fxsString.Points[i];
						
						// Create new equivalent graph point
						Vertex graphPt = new Vertex(fxsPt.Point.ToArray());
						graphPt.Handle = String.Format("String {0}: point {1}", fxsString.StringID, fxsPt.PointID);
						graphPt.LayerID = layerGuid;
						
						// Connect lines (polylines)
						if(lastGraph != null)
						{
							Edge connector = new Edge(lastGraph, graphPt);
							lastGraph.Connections.Add(connector);
							graphPt.Connections.Add(connector);
							connector.Handle = String.Format("String {0}", fxsString.StringID);
							connector.LayerID = lastGraph.LayerID;
							secData.AddGraphElement(connector);
						}

						// Add graph data
						secData.AddGraphElement(graphPt);
						lastGraph = graphPt;                              
					}
				}
                         
                    // Prune empty cross-sections
                    for(int index = secList.Count - 1; index >= 0; index--)
				{
					if (secList[index].IsEmpty())
					{
						secList.RemoveAt(index);
					}
                    }
         }
         
         /// <summary>
         /// Makes the section holding each link's end point depend on the section holding its start
         /// point. FS links use FROM_BEGINNING and SS links use FROM_ANCHOR. All links are pulled
         /// on schedule, with delay 0 and a hard modification.
         /// </summary>
         private void LinkSections(List<M24DLink> linkList, List<SyvoLia.Baseclasses.SectionData> secList)
         {
                    // Connect sections
				for(int i = 0; i < linkList.Count; i++)
				{
					M24DLink pointLink = linkList[i];
					
					// Find instances (sections)
					SyvoLia.Baseclasses.SectionData firstInst = FindSection(pointLink.Point1Obj.StringObj.Description, secList);
					SyvoLia.Baseclasses.SectionData secondInst = FindSection(pointLink.Point2Obj.StringObj.Description, secList);
                         
					// Connect point logic of attributes
					SyvoLia.Baseclasses.LinkActionTypeEnum linkMethod = SyvoLia.Baseclasses.LinkActionTypeEnum.PULLDATA;
					SyvoLia.Baseclasses.TriggerOnEnum triggerType = SyvoLia.Baseclasses.TriggerOnEnum.ON_SCHEDULE;
					int triggerTime = 0;
					SyvoLia.Baseclasses.ModifyDependentEnum modifyDependentFlag = SyvoLia.Baseclasses.ModifyDependentEnum.HARD;

					if(pointLink.LinkType == LinkType.FS)
					{
						// Now have a master-dependent link.
						secondInst.AddDependentMaster(
							null,  // instance,
							firstInst, linkMethod, triggerType, SyvoLia.Baseclasses.DependentObject.LinkTypeEnum.FROM_BEGINNING, triggerTime, modifyDependentFlag);
					}
					else if(pointLink.LinkType == LinkType.SS)
					{
						// Now have a master-dependent link.
						secondInst.AddDependentMaster(
							null,  // instance,
							firstInst, linkMethod, triggerType, SyvoLia.Baseclasses.DependentObject.LinkTypeEnum.FROM_ANCHOR, triggerTime, modifyDependentFlag);
					}
				}
         }
         
		// Reads the attribute names for the study
		private Dictionary<string, M24DAttribute> ReadAttributes(DbConnection conn)
		{
			// Create a dictionary for all the attributes
			Dictionary<string, M24DAttribute> attributeDictionary = new Dictionary<string, M24DAttribute>();

			// Prepare a query for the string connection table
			string attrName = "def_Attributes_0";

			// Create a data set to store all the strings
			DataSet dataSet = new DataSet();

			// Create adapters and issue the query
			DbDataAdapter adap = DatabaseFactory.CreateDataAdapter("SELECT Attribute_Number, Name FROM " + attrName, conn);
			DbCommandBuilder comBuilder = DatabaseFactory.CreateCommandBuilder(adap);
			adap.Fill(dataSet);

			// Check that there are some available records
			if(dataSet.Tables[0].Rows.Count > 0)
			{
				// Iterate over the attribute settings
				DataRow row;
				for(int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
				{
					row = dataSet.Tables[0].Rows[i];

					int attributeNumber = Convert.ToInt32(row["Attribute_Number"]);
					string attributeName = Convert.ToString(row["Name"]);

					M24DAttribute attribute = new M24DAttribute(attributeName, attributeNumber);
					// A duplicate attribute name in def_Attributes_0 makes Add throw.
					attributeDictionary.Add(attributeName, attribute);
				}
			}
			
			// Read attribute table listed
			foreach(KeyValuePair<string, M24DAttribute> item in attributeDictionary)
			{
				M24DAttribute attribute = item.Value;
				
				dataSet = new DataSet();
				adap = DatabaseFactory.CreateDataAdapter("SELECT ATTRIBNO, VALUE FROM Attribute_0_" + attribute.Index, conn);
				comBuilder = DatabaseFactory.CreateCommandBuilder(adap);
				adap.Fill(dataSet);
				
				// Check that there are some available records
				if(dataSet.Tables[0].Rows.Count > 0)
				{
					// Iterate over the attribute settings
					DataRow row;
					for(int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
					{
						row = dataSet.Tables[0].Rows[i];
						
						// Prune rows where value is null
						object val = row["ATTRIBNO"];
						// Rows without a number cannot be keyed and are skipped.
						if(!DBNull.Value.Equals(val))
						{
							int attributeNumber = Convert.ToInt32(row["ATTRIBNO"]);
							string attributeName = Convert.ToString(row["VALUE"]);
							attribute.Add(attributeNumber, attributeName);
						}
					}
				}
			}
			
			return attributeDictionary;
		}

		private Dictionary<int, M24DFixedXSection> ReadFixedXSections(DbConnection conn)
		{
			// Create a dictionary for holding fixed cross-sections
			Dictionary<int, M24DFixedXSection> fxsDictionary = new Dictionary<int, M24DFixedXSection>();
			
			// Prepare a query for the fixed cross-section database table
			string fxsName = "def_fixedXsection_0";			

			// Create a data set to store all the strings
			DataSet dataSet = new DataSet();

			// Create adapters and issue the query
			DbDataAdapter adap = DatabaseFactory.CreateDataAdapter("SELECT COLOUR, FixedXSection_Number, Description, Shape, Width, Height, Density FROM " + fxsName, conn);
			DbCommandBuilder comBuilder = DatabaseFactory.CreateCommandBuilder(adap);
			adap.Fill(dataSet);

			// Check that there are some available records
			if(dataSet.Tables[0].Rows.Count > 0)
			{
				// Iterate over the archived fixed cross-section descriptions
				DataRow row;
				for(int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
				{
					row = dataSet.Tables[0].Rows[i];
					
					M24DFixedXSection fxs = new M24DFixedXSection();
					fxs.Colour = Convert.ToInt32(row["COLOUR"]);
					fxs.DescriptionID = Convert.ToInt32(row["FixedXSection_Number"]);
					fxs.Description = Convert.ToString(row["Description"]);
					int shapeValue =  Convert.ToInt32(row["Shape"]);
					// Shape codes other than 1 and 2 leave ShapeEnum at Undefined.
					if(shapeValue == 1)
						fxs.ShapeEnum = ExcavationShape.Rectangular;
					else if(shapeValue == 2)
						fxs.ShapeEnum = ExcavationShape.Circular;
					fxs.Width = Convert.ToDouble(row["Width"]);
					fxs.Height = Convert.ToDouble(row["Height"]);
					fxs.Density = Convert.ToInt32(row["Density"]);
					
					fxsDictionary.Add(fxs.DescriptionID, fxs);
				}
			}
			
			return fxsDictionary;
		}

		/// <summary>
		/// Builds links from links0, ordered by PVALUE then PTN. The first row of a link ID gives
		/// Point1 and each following row closes a link. For example, rows PTN 1,2,3 of link 7 give
		/// two links, 1→2 and 2→3. With VisualiseNonSimulationData set, the links are also drawn as
		/// polylines in a section named after the table.
		/// </summary>
		private List<M24DLink> ReadLinks(
			DbConnection conn,
			List<SyvoLia.Baseclasses.SectionData> secList)
		{
			// Prepare a query for the string connection table
			string lnkName = "links0";
			
			// Create a data set to store all the strings
			DataSet dataSet = new DataSet();

			// Prepare query
			string query = "SELECT XP, YP, ZP, PTN, PVALUE, M4DLTYPE, M4DDELAY FROM " + lnkName + " order by PVALUE, PTN";

			// Create adapters and issue the query
			DbDataAdapter adap = DatabaseFactory.CreateDataAdapter(query, conn);
			DbCommandBuilder comBuilder = DatabaseFactory.CreateCommandBuilder(adap);
			adap.Fill(dataSet);
			
			// A list of links
			List<M24DLink> linkList = new List<M24DLink>();

			// Check that there are some available records
			if(dataSet.Tables[0].Rows.Count > 0)
			{
				if (progressStatus != null)
					progressStatus.Maximum = dataSet.Tables[0].Rows.Count;

				// Fetch data from DB
                         int linkID, pnt;
                         double x, y, z;
                         string lType = null;
				SyvoLia.Baseclasses.SectionData secData = null;
                     SyvoLia.Baseclasses.Vertex lastVertex = null;
                         
				// Prepare containers
                         if (VisualiseNonSimulationData)
                         {
				        secData = handler.CreateSection();
				        secData.Name = lnkName;
				        secList.Add(secData);
				    }

                    // Prepare variables
                    int oldLinkID = -1;
                    M24DLink link = null;

                    DataRow row;
				for(int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
				{
					row = dataSet.Tables[0].Rows[i];
					
					if (progressStatus != null)
						progressStatus.SetStepProgress(i);
					
					// Collect variables
					linkID = Convert.ToInt32(row["PVALUE"]);
					pnt = Convert.ToInt32(row["PTN"]);
					x = Convert.ToDouble(row["XP"]);
					y = Convert.ToDouble(row["YP"]);
					z = Convert.ToDouble(row["ZP"]);
					lType = Convert.ToString(row["M4DLTYPE"]);
					string delay = Convert.ToString(row["M4DDELAY"]);
					
					if (VisualiseNonSimulationData)
					{
						// Add more points to display per segment
						Vertex v2 = new Vertex(x, y, z);
						v2.Handle = String.Format("Link {0}: point {1}", linkID, pnt);
						v2.LayerID = ImportOption.FindID(layerDictionary, lnkName);

						if (linkID == oldLinkID)
						{
                             Edge connector = new Edge(lastVertex, v2);
                             lastVertex.Connections.Add(connector);
							v2.Connections.Add(connector);
							connector.Handle = String.Format("Link {0}", linkID);
							connector.LayerID = lastVertex.LayerID;
							secData.AddGraphElement(connector);
						}
						
						secData.AddGraphElement(v2);

						lastVertex = v2;
					}

					// The pt determines wether its a start or end point
					if (linkID != oldLinkID)
					{
						// A new string begins here
						link = new M24DLink();
						
						// Initial point of line segment
						link.Point1 = new Coordinate(x, y, z);
						link.LinkID = linkID;
						
						// Determine link type
						if(lType.Equals("FS") || lType.Equals("FF"))
						{
							link.LinkType = LinkType.FS;
						}
						else if(lType.Equals("SS") || lType.Equals("SF"))
						{
							link.LinkType = LinkType.SS;
						}
					}
					else
					{
						// Continuing from last time, create a new string instance
						// for the second link point if pt has a value larger than 2
						if(pnt > 2)
						{
                                   M24DLink oldLink = link;
						    link = new M24DLink();
						    
						    // Initial point of line segment
						    link.Point1 = oldLink.Point2;
						    link.LinkID = oldLink.LinkID;
						    link.LinkType = oldLink.LinkType;
						}
						
						// Add final point to new or existing line segment
						link.Point2 = new Coordinate(x, y, z);
						linkList.Add(link);
					}

					// This must be updated after the comparison above, because it is what marks
					// the first row of each link.
					oldLinkID = linkID;
				}
			}
			
			return linkList;
		}
		
		/// <summary>
		/// Reads walls_all_0, falling back to walls_all_0_SyncBackup if that query fails. With
		/// VisualiseNonSimulationData set, the walls are drawn as polylines. The returned map keeps
		/// the first PVALUE seen for each SEGMENT.
		/// </summary>
		private Dictionary<string, int> ReadWalls(
			DbConnection conn,
			List<SyvoLia.Baseclasses.SectionData> secList)
		{
			// Prepare a query for the string connection table
			string wallName = "walls_all_0";
			
			// Create a data set to store all the strings
			DataSet dataSet = new DataSet();

			// Prepare query
			string query = "SELECT PVALUE, PTN, XP, YP, ZP, M4DDESC, SEGMENT FROM " + wallName;

			// Create adapters and issue the query
			DbDataAdapter adap = DatabaseFactory.CreateDataAdapter(query, conn);
			DbCommandBuilder comBuilder = DatabaseFactory.CreateCommandBuilder(adap);
			try
			{
				adap.Fill(dataSet);
			}
			catch(System.Data.OleDb.OleDbException)
			{
				// Try idth wall_SyncBackup
				string synchronisedName = wallName + "_SyncBackup";
				dataSet = new DataSet();
				query = "SELECT PVALUE, PTN, XP, YP, ZP, M4DDESC, SEGMENT FROM " + synchronisedName;
				// Reconnect
				adap = DatabaseFactory.CreateDataAdapter(query, conn);
				comBuilder = DatabaseFactory.CreateCommandBuilder(adap);
				adap.Fill(dataSet);
			}
			
			// Segment lookup table
			Dictionary<string, int> segmentDictionary = new Dictionary<string, int>();

			// Check that there are some available records
			if(dataSet.Tables[0].Rows.Count > 0)
			{
				if (progressStatus != null)
					progressStatus.Maximum = dataSet.Tables[0].Rows.Count;

				// Fetch data from DB
                         int segmentID, pnt;
                         double x, y, z;
                         string segment = "";
                         SyvoLia.Baseclasses.SectionData secData = null;
                         if (VisualiseNonSimulationData)
                         {
				        secData = handler.CreateSection();
				        secData.Name = wallName;
				        secList.Add(secData);
				    }

                    int oldSegmentID = -1;
	               SyvoLia.Baseclasses.Vertex lastVertex = null;
                    DataRow row;
				for(int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
				{
					row = dataSet.Tables[0].Rows[i];
					
					if (progressStatus != null)
						progressStatus.SetStepProgress(i);
					
					// Collect variables
					segmentID = Convert.ToInt32(row["PVALUE"]);
					pnt = Convert.ToInt32(row["PTN"]);
					x = Convert.ToDouble(row["XP"]);
					y = Convert.ToDouble(row["YP"]);
					z = Convert.ToDouble(row["ZP"]);
					string description = Convert.ToString(row["M4DDESC"]);
					segment = Convert.ToString(row["SEGMENT"]);
					
					if (VisualiseNonSimulationData)
					{
						// Add more points to display per segment
						Vertex v2 = new Vertex(x, y, z);
						v2.Handle = String.Format("Segment {0}: corner {1}", segmentID, pnt);
						v2.LayerID = ImportOption.FindID(layerDictionary, wallName);
						// oldSegmentID is only updated while visualising, so edges are built only
						// in that mode.
						if (segmentID == oldSegmentID)
						{
                             Edge connector = new Edge(lastVertex, v2);
                             lastVertex.Connections.Add(connector);
							v2.Connections.Add(connector);
							connector.Handle = String.Format("Segment {0}", segmentID);
							connector.LayerID = lastVertex.LayerID;
							secData.AddGraphElement(connector);
						}
						
						secData.AddGraphElement(v2);

						lastVertex = v2;

						oldSegmentID = segmentID;
					}
					
					// Add description if it's missing from the list
					if(!segmentDictionary.ContainsKey(segment))
						segmentDictionary.Add(segment, segmentID);
				}
			}
			return segmentDictionary;
		}

		/// <summary>
		/// Reads the located points from points_all_0, or from points_all_0_SyncBackup if that
		/// query fails. Consecutive rows with the same derived ID are grouped into one M24DString,
		/// which gives each point a 1-based PointID and a StringObj.
		/// </summary>
		private List<M24DPoint> ReadPoints(
			DbConnection conn,
			List<SyvoLia.Baseclasses.SectionData> secList)
		{
			// Prepare a query for the string connection table
			string ptName = "points_all_0";

			// Create a data set to store all the strings
			DataSet dataSet = new DataSet();

			// Prepare query
			string query = "SELECT XPT, YPT, ZPT, M4DSID, M4DDESC, SEGMENT FROM " + ptName + " order by SEGMENT";

			// Create adapters and issue the query
			DbDataAdapter adap = DatabaseFactory.CreateDataAdapter(query, conn);
			DbCommandBuilder comBuilder = DatabaseFactory.CreateCommandBuilder(adap);
			try
			{
				adap.Fill(dataSet);
			}
			catch(System.Data.OleDb.OleDbException)
			{
				// Try idth wall_SyncBackup
				string synchronisedName = ptName + "_SyncBackup";
				dataSet = new DataSet();

				// Prepare query
				query = "SELECT XPT, YPT, ZPT, M4DSID, M4DDESC, SEGMENT FROM " + synchronisedName + " order by SEGMENT";

				// Create adapters and issue the query
				adap = DatabaseFactory.CreateDataAdapter(query, conn);
				comBuilder = DatabaseFactory.CreateCommandBuilder(adap);
				adap.Fill(dataSet);
			}

			// Point list
			List<M24DPoint> pointList = new List<M24DPoint>();

			// Check that there are some available records
			if(dataSet.Tables[0].Rows.Count > 0)
			{
				if (progressStatus != null)
					progressStatus.Maximum = dataSet.Tables[0].Rows.Count;

				// Fetch data from DB
                         int index = 0;
				double x, y, z;
				int vertexID = 0;
				string description = "";
                         string segment = "";
				SyvoLia.Baseclasses.SectionData secData = null;
                         if (VisualiseNonSimulationData)
                         {
				        secData = handler.CreateSection();
				        secData.Name = ptName;
				        secList.Add(secData);
				    }
                    int oldVertexID = -1;
                    M24DString currString = null;
                    DataRow row;
				for(int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
				{
					row = dataSet.Tables[0].Rows[i];
					
					if (progressStatus != null)
						progressStatus.SetStepProgress(i);
					
					// Collect variables
					x = Convert.ToDouble(row["XPT"]);
					y = Convert.ToDouble(row["YPT"]);
					z = Convert.ToDouble(row["ZPT"]);
					description = Convert.ToString(row["M4DDESC"]);
					segment = Convert.ToString(row["SEGMENT"]);
					// An empty SEGMENT value would throw here.
					char c = segment[0];
					switch(c)
					{
                         case 'D':
                              vertexID = Convert.ToInt32(row["M4DSID"]);
                              break;
                         // For 'F' segments the ID is taken from characters 2-6 of the segment
                         // text, so that text must be at least 7 characters long.
                         case 'F':
                              vertexID = Convert.ToInt32(segment.Substring(2,5));
                              break;
                         // For C, E and S segments vertexID keeps its previous value, so these
                         // points extend the current string.
                         case 'C':
                              break;
                         case 'E':
                              break;
                         case 'S':
                              break;
					}
					
					// index only numbers the drawn markers. PointID comes from currString.Add.
					if (vertexID == oldVertexID)
						index++;
					else
					{
						oldVertexID = vertexID;
						index = 1;
                              currString = new M24DString();
                              currString.StringID = vertexID;
                              currString.Description = description;
					}
					
					if (VisualiseNonSimulationData)
					{
						// Add more points to display per segment
						Vertex v2 = new Vertex(x, y, z);
						v2.Handle = String.Format("String {0}: point {1}", vertexID, index);
						v2.LayerID = ImportOption.FindID(layerDictionary, ptName);
						// Each point is drawn as a diamond with a radius of 1 unit in the XY plane
						// around it.
						Vertex v3 = new Vertex(x, y - 1, z);
						v3.Handle = v2.Handle;
						v3.LayerID = v2.LayerID;
						Vertex v4 = new Vertex(x + 1, y, z);
						v4.Handle = v2.Handle;
						v4.LayerID = v2.LayerID;
						Vertex v5 = new Vertex(x, y + 1, z);
						v5.Handle = v2.Handle;
						v5.LayerID = v2.LayerID;
						Vertex v6 = new Vertex(x - 1, y, z);
						v6.Handle = v2.Handle;
						v6.LayerID = v2.LayerID;

						Edge connector = new Edge(v3, v4);
						v3.Connections.Add(connector);
						v4.Connections.Add(connector);
						connector.Handle = v2.Handle;
						connector.LayerID = v2.LayerID;
						secData.AddGraphElement(v3);
						secData.AddGraphElement(connector);

						connector = new Edge(v4, v5);
						v4.Connections.Add(connector);
						v5.Connections.Add(connector);
						connector.Handle = v2.Handle;
						connector.LayerID = v2.LayerID;
						secData.AddGraphElement(v4);
						secData.AddGraphElement(connector);

						connector = new Edge(v5, v6);
						v5.Connections.Add(connector);
						v6.Connections.Add(connector);
						connector.Handle = v2.Handle;
						connector.LayerID = v2.LayerID;
						secData.AddGraphElement(v5);
						secData.AddGraphElement(connector);

						connector = new Edge(v6, v3);
						v6.Connections.Add(connector);
						v3.Connections.Add(connector);
						connector.Handle = v2.Handle;
						connector.LayerID = v2.LayerID;
						secData.AddGraphElement(v6);
						secData.AddGraphElement(connector);
					}
					
					// Collect point definitions
					M24DPoint pt = new M24DPoint();
					pt.Point = new Coordinate(x, y, z);
					pt.Segment = segment;

     				currString.Add(pt);
					pointList.Add(pt);
				}
			}
			
			return pointList;
		}
		
		/// <summary>
		/// Reuses a defined face profile with the same width and rounded area, or registers a new
		/// one. A rectangle 4 by 3 gives area 12. A circle of width 4 gives π·2² = 12.57. An
		/// Undefined shape gives area 0. Any exception makes the method return null, and the caller
		/// then leaves the section's FaceProfileGuid unset.
		/// </summary>
		private SyvoLia.Baseclasses.FaceProfile AddOrFindFaceProfile(string name, double width, double height, ExcavationShape shape)
		{
               SyvoLia.Baseclasses.FaceProfile fxsDesc = null;
               
               {
			double area = 0;
			fxsDesc = null;
			try
			{
				switch(shape)
				{
					case ExcavationShape.Rectangular:
						area = Math.Round(width * height,2);
						break;
					case ExcavationShape.Circular:
						area = Math.Round(Math.Pow((width/2),2)*Math.PI,2);
						break;
				}

                              // Matching uses exact double equality on width and area, so the area
                              // is rounded first to make equal profiles compare equal.
                              fxsDesc = SyvoLia.Baseclasses.ModelDataHolder.DefinedFaceProfiles.Find(f => f.Width == width && f.Area == area);

                              // Now we need to add a face profile to the layout
				    if (fxsDesc == null)
				    {
					   fxsDesc = new SyvoLia.Baseclasses.FaceProfile(Guid.Empty); //<- Guid field must be overwritten since its spoiled
					   fxsDesc.Name = name;
                                   fxsDesc.Width = width;
                                   fxsDesc.Area = area;
                                   SyvoLia.Baseclasses.ModelDataHolder.DefinedFaceProfiles.Add(fxsDesc);
                              }
				}
				catch(Exception )
				{
					fxsDesc = null;
				}
               }
              
			return fxsDesc;
		}

		/// <summary>
		/// Returns the first exact coordinate match. If there is none, it returns the first point
		/// that lies strictly within 1 unit on every axis, which is not always the closest one.
		/// Returns null when nothing qualifies.
		/// </summary>
		private M24DPoint FindPoint(Coordinate coord, List<M24DPoint> pointList)
		{
			int i;
			
			// Exactly matching coordinates
			for(i = 0; i < pointList.Count; i++)
			{
				if((pointList[i].Point).Equals(coord))
					return pointList[i];
			}
			
			// Nearest point
			for(i = 0; i < pointList.Count; i++)
			{
				Coordinate coord2 = pointList[i].Point;

				double d = coord2.X - coord.X;
				if(d > -1 && d < 1)
				{
					d = coord2.Y - coord.Y;
					if(d > -1 && d < 1)
					{
						d = coord2.Z - coord.Z;
						if(d > -1 && d < 1)
						{
							return pointList[i];
						}
					}
				}
			}
			
			return null;
		}

         private M24DString FindString(int stringID, List<M24DString> stringList)
         {
              for(int i = 0; i < stringList.Count; i++)
              {
                   if(stringList[i].StringID == stringID)
                        return stringList[i];
              }

              return null;
         }

		/// <summary>
		/// Returns the string with a segment closest to the point, counting only segments onto
		/// which the point projects. minDist of -1 means nothing has been found yet. The result is
		/// null if no segment qualifies.
		/// </summary>
		private M24DString FindNearestString(
			Coordinate point,
			List<M24DString> stringList)
		{
			double minDist = -1;
			M24DString minS = null;
			double[] p = point.ToArray();
			VectorTransforms tr = VectorSpace.LinearAlgebra();
			
			for(int i = 0; i < stringList.Count; i++)
			{
				M24DString s = stringList[i];
				for(int j = 1; j < s.Points.Count; j++)
				{
					double[] l1 = s.Points[j - 1].Point.ToArray();
					double[] l2 = s.Points[j].Point.ToArray();
					double d = tr.Diff(p, l1, l2);
					if(d < minDist || minDist < 0)
					{
						if(tr.Project(p, l1, l2) != null)
						{
							minDist = d;
							minS = s;
						}
					}
				}
			}
			
			return minS;
		}
		
		private SyvoLia.Baseclasses.SectionData FindSection(string name, List<SyvoLia.Baseclasses.SectionData> secList)
		{
			for(int i = 0; i < secList.Count; i++)
			{
                         if(((SyvoLia.Baseclasses.Section)secList[i]).Name.Equals(name))
					return secList[i];
			}

			return null;
		}
		
		/// <summary>
		/// Resolves each link's coordinates to points from ReadPoints and turns their positions
		/// into fractions of their string's length. This must run before InsertLinkPoints, which
		/// reads Point1Obj.Segment, StringID and the cut-offs.
		/// </summary>
		private void CalculateCutOffDistances(List<M24DLink> linkList, List<M24DPoint> pointList)
		{
			for(int i = 0; i < linkList.Count; i++)
			{
				M24DLink link = linkList[i];
				
				// Find objects
				link.Point1Obj = FindPoint(link.Point1, pointList);
				link.Point2Obj = FindPoint(link.Point2, pointList);
				// A link with an end that matches no read point is dropped. The i-- keeps the loop
				// from skipping the element that moves into slot i.
				if(link.Point1Obj == null || link.Point2Obj == null)
				{
					linkList.RemoveAt(i--);
				}
				else
				{
					// Check if belonging string is incomplete
					if(link.Point1Obj.PointID < link.Point1Obj.StringObj.Points.Count)
						link.Point1CutOff = (float)link.Point1Obj.PointID / (float)(link.Point1Obj.StringObj.Points.Count);
					
					// Check if link is connected to the end of the string
					if(link.Point2Obj.PointID > 1)
						link.Point2CutOff = (float)(link.Point2Obj.PointID - 1) / (float)(link.Point2Obj.StringObj.Points.Count);
				}
			}
		}
		#endregion
		
		#region LocalClasses

		// Cell class, used for keeping track of points (this class)
		// in how these are stored in the m4d file.
		private class M24DPoint
		{
			public Coordinate Point;
			
			public int Colour;
			public bool Midpoint = false;
			public int StringID;
			public M24DString StringObj;
			public string Description;
			public int DescriptionID;
			public string Segment;
			public int PointID;
			
			// Indicates whether or not the point is a cut off point for indicating the
			// exact point two different unrelated arrays of points meet
			public bool IsSectionBreakPoint = false;
		}
		
		// String class, for holding an array (list) of M24D Points
		// stored in the original m4d file.
		private class M24DString
		{
			public List<M24DPoint> Points;
			public int StringID = -1;
			public string Description;
			
			// Excavation cross-section information
			public double Width;
			public double Height;
			public ExcavationShape Shape;

			public M24DString()
			{
				Points = new List<M24DPoint>();
			}

                /// <summary>
                /// PointID is set to the new count, so numbering is 1-based. The point's
                /// description, ID and owner are taken from this string at the time of adding, so
                /// later renames of the string do not update points already added.
                /// </summary>
                public void Add(M24DPoint item)
			{
				// Add the point to the list of points
                    	Points.Add(item);
                    	
                    	// Set the point identifier
                    	item.PointID = Points.Count;
                    	item.Description = Description;
                    	item.StringID = StringID;
                    	item.StringObj = this;
			}

                /// <summary>
                /// Moves count points starting at index from collection into this string, then
                /// renumbers what is left of collection from index+1.
                /// </summary>
                public void AddRange(M24DString collection, int index, int count)
			{
				// Add the ranged items to this
                    	for(int i = index; i < index + count; i++)
					Add(collection.Points[i]);
					
				// Remove the range from the collection
					collection.Points.RemoveRange(index, count);
					
				// Update point identifier for renumbering in the remaining points
				for(int i = index; i < collection.Points.Count; i++)
					collection.Points[i].PointID = i + 1;
			}

                /// <summary>
                /// Renumbers every point from index onwards so that PointID stays equal to position
                /// + 1.
                /// </summary>
                public void Insert(int index, M24DPoint item)
			{
				// Add the point to the list of points
                    	Points.Insert(index, item);
                    	
                    	// Update point identifiers
				for (int i=index; i<Points.Count; i++)
					Points[i].PointID = i + 1;
                    	
                    	// Set additional attributes of the item
                    	item.Description = Description;
                    	item.StringID = StringID;
                    	item.StringObj = this;
			}

                /// <summary>
                /// Walks the string until the distance travelled reaches fraction * Length. For
                /// example, with Length 100 and fraction 0.6 it stops 60 units along. If the spot
                /// is within Coordinate.Tolerance of an existing point, that point is returned and
                /// nothing is inserted. Otherwise a new point is interpolated and inserted.
                /// </summary>
                public M24DPoint AddPointAt(double fraction)
                {
                    // A string with fewer than two points has no segment to cut, so the method
                    // returns null.
                    if (Points.Count <= 1)
                        return null;       //<- Cannot add
                    
                    double traversedLen = 0;
                    double nominalDist = Length * fraction;
                    VectorTransforms tr = VectorSpace.LinearAlgebra();
                    Coordinate lastCoord = Points[0].Point;
                    for (int i=1; i<Points.Count; i++)
			{
						double dist = tr.Diff(lastCoord.ToArray(), Points[i].Point.ToArray());
						// Only a target strictly past the running total is handled here. A target
						// at or beyond the full length leaves the loop and returns null.
						if (traversedLen + dist > nominalDist)
						{
						    // Handle nearly matching cut offs
                              if (nominalDist - traversedLen < Coordinate.Tolerance)
							    return Points[i - 1];
						    else if (traversedLen + dist - nominalDist < Coordinate.Tolerance)
							    return Points[i];
							
							// Descide how far into this segment the point lies
							double ratio = (nominalDist - traversedLen)/dist;

							// Create a new point at the specifed ratio and insert it into the structure
							Coordinate intpoly = new Coordinate(tr.CentrePoint(lastCoord.ToArray(), Points[i].Point.ToArray(), ratio));
                                   M24DPoint pt = new M24DPoint();
                                   pt.Point = intpoly;
                                   // Insert renumbers the PointID of every point after the new
                                   // one.
                                   Insert(i, pt);	
								
							// Return result
							return pt;
						}
						traversedLen += dist;
						lastCoord = Points[i].Point;
                    }
                    
                    // End point is as close as possible
                    return null;
			}
			
			// Returns the euclidean distance of the entire string
			public double Length
			{
				// The sum of the straight segment lengths. It is 0 for fewer than two points.
				get
				{
					double dist = 0;
					if(Points.Count > 1)
					{
						Coordinate thispoint = Points[0].Point;
						VectorTransforms tr = VectorSpace.LinearAlgebra();
						for(int i = 1; i < Points.Count; i++)
						{
							Coordinate nextpoint = Points[i].Point;
							
							dist += tr.Diff(thispoint.ToArray(), nextpoint.ToArray());

							thispoint = nextpoint;
						}
					}

					return dist;
				}
			}
		}

		// Class for holding M24D fixed cross sections
		private class M24DFixedXSection
		{
			public int Colour;
			public int DescriptionID;
			public string Description;
			public ExcavationShape ShapeEnum;
			public double Width;
			public double Height;
			public int Density;
		}
		
		// Class for holding M24D Links between strings
		private class M24DLink
		{
			public int Colour;
			
			// Start point
			public Coordinate Point1;
			public M24DPoint Point1Obj;
			public float Point1CutOff;
			
			// End Point
			public Coordinate Point2;
			public M24DPoint Point2Obj;
			public float Point2CutOff;
			
			// Link properties
			public int LinkID;
			public LinkType LinkType;
			public string Delay;
		}
		
		private enum LinkType
		{
			FS, SS,
		}
		
		// Class for constructing a lookup table for attributes
		private class M24DAttribute
		{
			public string Name;
			public int Index;
			private Dictionary<int, string> AttributeDictionary;
			public bool Exist;
			
			/// <summary>
			/// Construct an attribute lookup table.
			/// </summary>
			public M24DAttribute(string name, int index)
			{
				Name = name;
				Index = index;
				AttributeDictionary = new Dictionary<int, string>();
			}
			
			public void Add(int key, string value)
			{
				// Enque the attribute value lookup
				AttributeDictionary.Add(key, value);
			}
		
			public string Find(int key)
			{
				return AttributeDictionary[key];
			}
		}

        #endregion

        #region Database abstract class
        /// <summary>
        /// CreateDatabase must be called before the other two methods, which use the factory it
        /// stores in the static field.
        /// </summary>
        public abstract class DatabaseFactory
        {
               private static DbProviderFactory DbFactory;
			
               public static DbProviderFactory CreateDatabase(string databaseName)
               {
               	// Switch the provider
                    DbProviderFactory provider;
               	switch (databaseName)
               	{
                         case "System.Data.OleDb":
                              provider = DbProviderFactories.GetFactory("System.Data.OleDb");
                              break;
                         case "System.Data.SqlClient":
                              provider = DbProviderFactories.GetFactory("System.Data.SqlClient");
                              break;
                         default:
                              throw new ApplicationException("Unknown provider");
               	}

                    DbFactory = provider;
               	return provider;
               }

               public static DbDataAdapter CreateDataAdapter(string query, DbConnection conn)
               {
               	DbDataAdapter adapter = null;

						DbCommand selectCommand = conn.CreateCommand();
						selectCommand.CommandText = query;
						adapter = DbFactory.CreateDataAdapter();
						adapter.SelectCommand = selectCommand;
                    return adapter;
               }

               public static DbCommandBuilder CreateCommandBuilder(DbDataAdapter da)
               {
						DbCommandBuilder builder = DbFactory.CreateCommandBuilder();
						builder.DataAdapter = da;
						return builder;
               }
        }
        #endregion
    }
}
