/*
 * Builds a fixed sample wireframe for a moving object when it is constructed and hands it to
 * SetGraph. With fixed_position set, the graph is a star of four edges from the origin to the
 * corners (±10, ±10); otherwise it is a closed square through those corners. All points lie at z =
 * 0. Serialization stores only a version tag on top of the base data, and the deserializing
 * constructor does not rebuild the graph.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using PelviNor;
using SyvoLia.Baseclasses;

namespace PelviNor
{
	[Serializable()]
	public class ObjectType : MovingObject, ISerializable
	{
		public ObjectType(Graphics graphics, string desc, bool fixed_position) : base(graphics, desc)
		{
			LoadSampleGraph(fixed_position);
		}
		#region ISerializable members 

		/// <summary>
		/// The base constructor reads its own data first; only otVersion 1 is accepted and any
		/// other value throws.
		/// </summary>
		protected ObjectType(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			int version	= info.GetInt32("otVersion");

			switch(version) 
			{
				case 1: 
				{
				}
					break; 
				default:
				{
					throw new Exception("Not supported version for ObjectType class!");
				}
			}
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);

			// This key and value must match what the deserializing constructor checks.
			info.AddValue("otVersion", 1);
		}

		#endregion


		public void LoadSampleGraph(bool fixed_position)
		{
			// In both branches vertices go in before edges, each group in creation order.
			ArrayList allElements = new ArrayList();
		
			if(fixed_position)
			{
				//creates geometry for drilling machine
				Vertex v1 = new Vertex(0.0, 0.0, 0.0);
				Vertex v2 = new Vertex(10.0, 10.0, 0.0);
				Vertex v3 = new Vertex(-10.0, 10.0, 0.0);
				Vertex v4 = new Vertex(-10.0, -10.0, 0.0);
				Vertex v5 = new Vertex(10.0, -10.0, 0.0);
				// Each edge is also added to the connections of both its endpoints.
				Edge v12 = new Edge(v1, v2);
				v1.connections.Add(v12);
				v2.connections.Add(v12);
				Edge v13 = new Edge(v1, v3);
				v1.connections.Add(v13);
				v3.connections.Add(v13); 
				Edge v14 = new Edge(v1, v4);
				v1.connections.Add(v14);
				v4.connections.Add(v14);
				Edge v15 = new Edge(v1, v5);
				v1.connections.Add(v15);
				v5.connections.Add(v15);

				allElements.Add(v1);
				allElements.Add(v2);
				allElements.Add(v3);
				allElements.Add(v4);
				allElements.Add(v5);
				allElements.Add(v12);
				allElements.Add(v13);
				allElements.Add(v14);
				allElements.Add(v15);
			}
			//creates geometry for drill
			else
			{
				Vertex v2 = new Vertex(10.0, 10.0, 0.0);
				Vertex v3 = new Vertex(-10.0, 10.0, 0.0);
				Vertex v4 = new Vertex(-10.0, -10.0, 0.0);
				Vertex v5 = new Vertex(10.0, -10.0, 0.0);
				Edge v12 = new Edge(v2, v3);
				v2.connections.Add(v12);
				v3.connections.Add(v12); 
				Edge v13 = new Edge(v3, v4);
				v3.connections.Add(v13);
				v4.connections.Add(v13);
				Edge v14 = new Edge(v4, v5);
				v4.connections.Add(v14);
				v5.connections.Add(v14);
				// This edge joins v5 back to v2, closing the ring of four edges.
				Edge v15 = new Edge(v5, v2);
				v5.connections.Add(v15);
				v2.connections.Add(v15);

				allElements.Add(v2);
				allElements.Add(v3);
				allElements.Add(v4);
				allElements.Add(v5);
				allElements.Add(v12);
				allElements.Add(v13);
				allElements.Add(v14);
				allElements.Add(v15);
			}									

			this.SetGraph(allElements);
		}
	}
}
