/*
 * Builds a graph of simulation locations anchored on scene vertices, and keeps at each location a
 * list of routes that end there. Locations must be registered with setLocationAt, or created on
 * demand by getLocationAt, before addSection names their vertices, because addSection looks them
 * up by vertex. Each new section is combined with every route already stored at either end to form
 * a longer route, and that route is also created in c_layout as a section through its inner
 * locations. SimSection holds a route as an ordered list of SimLocation objects together with its
 * summed distance.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using System.Windows;
using SimCore;
using Transport;
using SyvoLia;
using DriveDevelopment;
using PelviNor;

namespace Extensions
{
	/// <summary>
	/// Maps vertices of the 3D scene to simulation locations and sections.
	/// </summary>
	public class SimLayout
	{
		// represents SyvoLia MineLayout
		public SyvoLia.Baseclasses.MineLayout c_layout;
		/// <summary>
		/// Position in this list is the location's index; indexOf finds entries by vertex in a
		/// linear scan.
		/// </summary>
		private ArrayList loc_list;//SimLocations(key_point, stat)
		/// <summary>
		/// Holds only the direct sections passed to addSection, not the combined routes.
		/// </summary>
		private ArrayList sec_list;//SimSections(routes)

		public SimLayout(SyvoLia.Baseclasses.MineLayout c_layout)
		{
			this.c_layout = c_layout;
			this.loc_list = new ArrayList();
			this.sec_list = new ArrayList();
		}
		
		public void addSection(SyvoLia.Baseclasses.Vertex v1, SyvoLia.Baseclasses.Vertex v2, double length)
		{
			// Both vertices must already be registered; otherwise indexOf gives -1 and the
			// ArrayList indexer throws ArgumentOutOfRangeException.
			SimLocation loc1 = (SimLocation)this.loc_list[this.indexOf(v1)];
			SimLocation loc2 = (SimLocation)this.loc_list[this.indexOf(v2)];

			//notify all previous routes
			ArrayList routes1 = loc1.getRoutes();
			// The counts are taken before anything is added, so routes created by the loops below,
			// and the new section itself, are not combined a second time.
			int entries1 = routes1.Count;
			ArrayList routes2 = loc2.getRoutes();
			int entries2 = routes2.Count;
			// The new section is combined with every route stored at either end, and is then
			// stored itself.
			SimSection sec = new SimSection(loc1, loc2);
			sec.distance = length;
			// Example: with section A-B (length 5) stored at A and B, adding B-C (length 3) with
			// v1=B finds A-B in routes1 and stores route A-B-C, length 8, at C; routes2 at C is
			// empty, so the second loop does nothing.
			for(int i=0; i<entries1; i++)
			{
				setSectionAt(routes2, (SimSection)routes1[i], sec);
			}
			for(int j=0; j<entries2; j++)
			{
				setSectionAt(routes1, (SimSection)routes2[j], sec);
			}
			// The plain section is added after the loops, so it is never combined with itself.
			routes1.Add(sec);
			routes2.Add(sec);
			this.sec_list.Add(sec);
		}

		public ArrayList getSections()
		{
			return this.sec_list;
		}

		public ArrayList getLocations()
		{
			return this.loc_list;
		}

		public SyvoLia.Baseclasses.BaseLocation getLocationAt(SyvoLia.Baseclasses.Vertex v)
		{
			int index = this.indexOf(v);
			// An unregistered vertex gets a new BaseLocation, created with false and registered at
			// the vertex's z coordinate, so a later call with the same vertex returns that same
			// location.
			if(index < 0) {
				//create new for generic points
				SyvoLia.Baseclasses.BaseLocation loc = new SyvoLia.Baseclasses.BaseLocation(false);
				this.setLocationAt(v, loc);
				return loc;
			}
			return ((SimLocation)this.loc_list[index]).getLocation();
		}

		public ArrayList getRoutesAt(SyvoLia.Baseclasses.Vertex v)
		{
			int index = this.indexOf(v);
			// An unknown vertex gives null, not an empty list.
			if(index<0) return null;
			return ((SimLocation)this.loc_list[index]).getRoutes();
		}

		private int indexOf(SyvoLia.Baseclasses.Vertex v)
		{
			int st = this.loc_list.Count;
			for(int i=0; i<st; i++) {
				// Matching uses the == operator of Vertex, and costs one pass over all locations.
				if(v == ((SimLocation)this.loc_list[i]).getAnchor()) return i;
			}
			return -1;
		}

		public void setLocationAt(SyvoLia.Baseclasses.Vertex v, SyvoLia.Baseclasses.BaseLocation c_loc)
		{
			// The vertex's z coordinate, coord[2], serves as the level.
			this.setLocationAt(v, c_loc, v.coord[2]);
		}

		public void setLocationAt(SyvoLia.Baseclasses.Vertex v, SyvoLia.Baseclasses.BaseLocation c_loc, double level)
		{
			// The int cast truncates toward zero: 12.9 becomes 12 and -3.7 becomes -3.
			c_loc.Zelevation = (int)level;
			this.c_layout.AddLocation(c_loc);
			int i = this.loc_list.Count;
			// Names are numbered from 1 by list position; for example, the third location, on a
			// vertex with handle H7, is "Location 3: H7".
			loc_list.Add(
				new SimLocation(v, (SyvoLia.Baseclasses.BaseLocation)c_loc, "Location "+(i+1)+": "+v.handle));
		}

		private void setSectionAt(
			ArrayList location, SimSection _old, SimSection _new)
		{
			// The combined route is stored in the given end-point list and is also created in
			// c_layout.
			SimSection route = new SimSection(_old, _new);
			location.Add(route);

			// For route A-B-C, A and C become the section ends and GetRange(1, Count-2) gives [B]
			// as the inner location; for a two-entry route that range is empty.
			SimLocation begin = (SimLocation)route.getRoute()[0];
			SimLocation end = (SimLocation)route.getRoute()[route.getRoute().Count-1];
			this.c_layout.CreateSection(begin.getLocation(), end.getLocation(),
				route.getRoute().GetRange(1, route.getRoute().Count-2).Cast<SimLocation>().Select(l => l.getLocation()).ToList(), route.distance, Guid.Empty);
		}
	}

	public class SimLocation
	{
		private SyvoLia.Baseclasses.BaseLocation c_stat;
		private SyvoLia.Baseclasses.Vertex anchor;
		private string name;
		private ArrayList routes;

		public SimLocation(SyvoLia.Baseclasses.Vertex anchor, SyvoLia.Baseclasses.BaseLocation c_stat, string name)
		{
			this.anchor = anchor;
			this.c_stat = c_stat;
			this.name = name;
			this.routes = new ArrayList();
		}

		public SyvoLia.Baseclasses.Vertex getAnchor()
		{
			return anchor;
		}

		public double getZ()
		{
			return this.anchor.coord[2];
		}

		public SyvoLia.Baseclasses.BaseLocation getLocation()
		{
			return this.c_stat;
		}

		public string getName()
		{
			return this.name;
		}

		public ArrayList getRoutes()
		{
			return this.routes;
		}

		/// <summary>
		/// Gives text such as "Location 1: H7: Z=12.5" from the name and the anchor's z.
		/// </summary>
		public string toString()
		{
			return this.getName()+": Z="+this.getZ();
		}
	}

	public class SimSection
	{
		public SyvoLia.Baseclasses.Section c_conn;
		public ArrayList route;
		public double distance;
		
		public SimSection(SimSection existing, SimSection expansion)
		{
			// The new route's distance is the sum of both distances, e.g. 5 + 3 = 8.
			this.distance = existing.distance + expansion.distance;
			this.route = new ArrayList();
			ArrayList former = existing.getRoute();
			int l = former.Count;
			for(int j=0; j<l; j++)
			{
				this.route.Add(former[j]);
			}
			SimLocation m1 = (SimLocation)former[0];
			SimLocation m2 = (SimLocation)former[former.Count-1];
			SimLocation n1 = (SimLocation)expansion.getRoute()[0];
			SimLocation n2 = (SimLocation)expansion.getRoute()[1];
			// The ends are tested in this order and the first match wins; expansion is read as a
			// two-entry section, using only indices 0 and 1.
			if(m2 == n1) { //coincidence at tail-pin
				//[m1]-->[m2(n1)]-->[n2] result: m1-m2-n2
				this.route.Add(n2);
				return;
			}
			if(m2 == n2) { //coincidence at tail-bound
				//[m1]-->[m2(n2)]-->[n1] result: m1-m2-n1
				this.route.Add(n1);
				return;
			}
			if(m1 == n2) { //coincidence at forward-tail
				//[n1]-->[m1(n2)]-->[m2] result: n1-m1-m2
				this.route.Insert(0, n1);
				return;
			}
			if(m1 == n1) { //coincidence at forward-pin
				//[n2]-->[m1(n1)]-->[m2] result: n2-m1-m2
				this.route.Insert(0, n2);
			}
		}

		/// <summary>
		/// This constructor leaves distance at 0; addSection sets it right after.
		/// </summary>
		public SimSection(SimLocation begin, SimLocation end)
		{
			this.route = new ArrayList();
			this.route.Add(begin);
			this.route.Add(end);
		}
		
		public ArrayList getRoute()
		{
			return this.route;
		}
	}
		

	public enum DisplayModeEnum
	{
		Planning
	}
}
