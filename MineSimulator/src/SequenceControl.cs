using System;
using System.Drawing;
using Graphics = System.Drawing.Graphics;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;

using SyvoLia.Baseclasses;

namespace MineSimulator
{
	/// <summary>
	/// This class is used to set up the Sequence diagram in the program.
	/// It takes as a property an ObjectInfoList where various ISequenceStatistics
	/// is stored. The different ISequenceStatistics's  sequences will be shown by 
	/// this control.
	/// </summary>
	public class SequenceControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Standard initializer for the Sequence Control
		/// </summary>
		public SequenceControl()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
			// Field initializers have already run, so the visible window starts as the default
			// full range of now to ten days ahead.
			visibleStartDate = startDate;
			visibleEndDate = endDate;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The objects (ISequenceStatistic) to print in the control
		/// </summary>
		public ObjectInfoList ItemsToPrint = new ObjectInfoList();

		/// <summary>
		/// Helpstructure. 
		/// This variable is used when the method SetObjects2Print is called.
		/// It is then possible to securely reference to which simulation the ObjectInfo list belongs.
		/// This is important because when the user is changing new simulations, there will be a
		/// short period of time when the the objects2print haven't been updated yet, and therefore
		/// can't be used as a reference on what simulation to use.
		/// </summary>
		protected ModelDataHolder ModelData;

		/// <summary>
		/// This function must be called to set up the object to show in the control.
		/// The layout argument must be the current layout for the simulation
		/// </summary>
		/// <param name="modelData">ModelDataHolder parameter.</param>
		/// <param name="pi">ObjectInfoLIst that contains all ISequenceStatistics objects that have to be shown</param>
		/// /// <param name="sections">Boolean to determine if we want to display sections</param>
		public void SetObjects2Print(ModelDataHolder modelData, ObjectInfoList pi, bool sections)
		{
			// ModelData is assigned first because the layout read below goes through it. A null
			// modelData or Results throws there. Nothing is repainted here.
			ModelData = modelData;
			Sections = sections;
			ItemsToPrint = pi;
			this.layout2Print = ModelData.Results.Layout;
		}

		/// <summary>
		/// Method to set the complete available start and end dates for the
		/// sequences the current export contains.
		/// </summary>
		/// <param name="start">The sequence with the earliest starttime sequnce in the sequences to show</param>
		/// <param name="end">The sequence with the latest endtime in the sequences to show</param>
		public void SetDates(System.DateTime start, System.DateTime end)
		{
			// Equal dates are rejected too, because a zero span would make hourSpace infinite in
			// CalculateTimeCoordinates.
			if(start >= end)//error check
				throw new Exception("Start date for sequence control cannot be later than it's end date!");
			startDate = start;
			endDate = end;
			// Any earlier scroll or zoom is discarded and the whole range becomes visible.
			visibleStartDate = start;
			visibleEndDate = end;
			// Only the scale is recalculated. The caller must trigger the repaint.
			CalculateTimeCoordinates();//recalculate time coordinates to fit the new start and end dates properly
		}

		/// <summary>
		/// Method to set visible start and end dates on the sequences.
		/// When setting this values, the user automatically scrolls the shown
		/// object.
		/// </summary>
		/// <param name="start">The start date to start showing the sequences</param>
		/// <param name="end">The end date to stop showing the sequences</param>
		public void SetVisibleDates(System.DateTime start, System.DateTime end)
		{
			if(start >= end)//errorcheck
				throw new Exception("Visible start date for sequence control cannot be later than it's visible end date!");
			if(start < startDate)//errorcheck
				throw new Exception("Visible start date for sequence control cannot be earlier than the total start date!");
			//the last time Span is use to check wheather the new scroll changes the scaling of the sequences
			TimeSpan prevSpan = visibleEndDate - visibleStartDate; 
			visibleStartDate = start;
			visibleEndDate = end;
			// FirstPrintableDate and the tick and label spacing depend only on startDate and the
			// span length, so pure panning needs no recalculation. Rounding to 0.01 h (36 s) keeps
			// double noise from forcing one. For example, 48.004 h and 48.001 h both give 48.00.
			if(System.Math.Round(prevSpan.TotalHours,2) != 
				System.Math.Round((visibleEndDate - visibleStartDate).TotalHours,2))//only calculate when time span have changed
				CalculateTimeCoordinates();
			// Always repaint, since the window has moved even when the scale has not.
			this.Invalidate();
		}

		/// <summary>
		/// Method to set the filter that indicates wether the current export
		/// should show sequences from a certain activityType or not.
		/// </summary>
		/// <param name="filter">The actual filter to set. This filter specifies which
		/// types shouldn't be shown. The filter resides in the MainWindow.</param>
		public void SetFilter(SimDataStorage.ActivityTypeFilterInfo[] filter)
		{
			// null turns off type filtering, and every bar is then drawn in the default red from
			// GetColorForType.
			if(filter==null)
				this.Filter = null;
			else
			{
				// A new array is used so that later reassignments of entries in the caller's array
				// do not reach this control.
				Filter = new SimDataStorage.ActivityTypeFilterInfo[filter.Length];
				filter.CopyTo(Filter,0);
			}
			// Refresh paints synchronously, unlike Invalidate.
			this.Refresh();
		}

		/// <summary>
		/// This method sets the height of each activity in the sequence. This value
		/// is usually set when some filters is set. That way more activities can be
		/// shown at a time.
		/// </summary>
		/// <param name="Y">The new height of the control (the total height)</param>
		public void SetHeight(int Y)
		{
			// Values below 10 are ignored and the current heights are kept. Row pitch always ends
			// up equal to Y. For example, Y=30 gives 26+4, then (26-10)/5=3 moves 3 px into the
			// gap, so 23+7. SpaceBetweenBars is adjusted first because the next line changes
			// ActivityHeight, which both lines read. Nothing is repainted.
			if(Y>=10)
			{
				ActivityHeight = Y-4;
				SpaceBetweenBars = 4;
				if(ActivityHeight>10)
				{
					SpaceBetweenBars += (ActivityHeight-10)/5;
					ActivityHeight -= (ActivityHeight-10)/5;
				}
			}
		}

		/// <summary>
		/// Method to control wich sequences to show depending on which vehicles to show.
		/// The vehicle mine filters the shown sequences and they are then only activities performed by
		/// the specified vehicle/type.
		/// </summary>
		/// <param name="type">The type of vehicle to show. If FilterVehicleID is Guid.Empty, all vehicles of this type will be shown</param>
		/// <param name="vehID">A specific vehicle ID, if the user doesn't want all vehicles of the same type to be shown</param>
		public void SetVehicleFilter(MineVehicle.VehicleTypeEnum type, System.Guid vehID)
		{
			bool refr = false;//to keep track wether the sequences should be refreshed or not
			// When both are set, FilterActive uses the vehicle ID and ignores the type.
			if(type != FilterVehicleType)
			{
				FilterVehicleType = type;
				refr = true;
			}
			if(vehID != FilterVehicleID)
			{
				FilterVehicleID = vehID;
				refr = true;
			}
			if(refr)
				this.Refresh();//only update in case something changed
		}

		/// <summary>
		/// Method to manually print the sequences in a PaintEventArgs.
		/// </summary>
		private void PrintSequence()
		{
			this.Invalidate();
		}

		/// <summary>
		/// Method to calculate since it isn't practically possible to change the pointToPtr
		/// function. This is the way to calculate how many hours each activity consumes. 
		/// With this value we can calculate in evry level of scrolling how the activities
		/// should look - even if the widths are extremely thin.
		/// </summary>
		private void CalculateTimeCoordinates()
		{
			// The 10 px right margin matches the axis line in PrintTimeAxis.
			int right = this.ClientSize.Width-10;
			int widthPerLine = 7;
			HoursBetweenLines = 1;
			DaysBetweenDates = 1;
			// Pixels per visible hour. For example, 960 px over 48 h gives 20 px/h.
			hourSpace = right - this.ActivityXStart;
			TimeSpan ts = visibleEndDate-visibleStartDate;
			hourSpace /= ts.TotalHours;
			// Tick spacing grows until ticks are at least 7 px apart. The inner loop only stops on
			// 1, 2, 3, 4, 6, 8, 12, 24, 48, 72, 96, 120 or 144, so ticks always meet midnight. The
			// cap lets it reach at most 144. For example, 0.5 px/h ends at 24.
			while(hourSpace*HoursBetweenLines < widthPerLine && HoursBetweenLines <= 130)//continue until there is enough space for a marking
			{
				while((24*(1+HoursBetweenLines/24)) % ++HoursBetweenLines != 0);//just increase hoursbetweenlines so they align with the days
			}

			bool breakOut = false;
			System.DateTime currentDate = startDate;
			int tmpH = 0;
			int count = 0;
			do
			{//find the first hour-marking we need to print
				tmpH = currentDate.Hour + count;
				breakOut = true;
				while(tmpH < 24) tmpH += HoursBetweenLines;
				if(tmpH > 24) 
				{
					++count;
					breakOut = false;
				}
			}while(!breakOut);
			// The first tick is the next whole hour after startDate that is a multiple of the
			// spacing, never startDate itself. With spacing of 24 or more it is midnight. For
			// example, 13:20 with 6 h spacing gives 18:20, and then 18:00 below.
			FirstPrintableDate = currentDate.AddHours(1);
			while(FirstPrintableDate.Hour % HoursBetweenLines != 0)
				FirstPrintableDate = FirstPrintableDate.AddHours(1);
			// Minutes and seconds are cut only after the hour search, because AddHours keeps them
			// and the hour test ignores them.
			if(FirstPrintableDate.Minute != 0 || FirstPrintableDate.Second != 0)
			{
				FirstPrintableDate = FirstPrintableDate.AddMinutes(-FirstPrintableDate.Minute);
				FirstPrintableDate = FirstPrintableDate.AddSeconds(-FirstPrintableDate.Second);
			}
			System.Drawing.Graphics g = this.CreateGraphics();
			System.Drawing.Size stringSize = g.MeasureString(System.DateTime.Now.ToShortDateString(), NameFont).ToSize();
			// Height of the axis band: label height plus 10 px.
			TimeAxisYfromBottom = stringSize.Height + 10;
			if(hourSpace*24 > 2)//only need this if the shown dates are slightly greater than one day. That 
			{//				"is why we test the string with "up to size two" above instead of just size width = 0)
				// Date labels are spaced so that the label width fits between them, with 2 px of
				// slack per day. Width uses integer division. For example, a 60 px label at 20
				// px/day gives 60, 30 and 20, all at least 18, then 15, so the result is 4.
				while(stringSize.Width/DaysBetweenDates >= hourSpace*24 - 2)
					++DaysBetweenDates;
			}
			else
			{
				double dsW = stringSize.Width;
				// At 2 px/day or less, enough days are skipped to cover one label width. For
				// example, 60 px at 1.5 px/day gives 41.
				DaysBetweenDates = (int)((dsW)/(hourSpace*24)) + 1;
			}
		}

		/// <summary>
		/// This method prints the time axis.
		/// </summary>
		/// <param name="gr">The graphics from where to print</param>
		private void PrintTimeAxis(System.Drawing.Graphics gr)
		{
			//Collects the correct values for certain settings (we want to make this method
			//as easy to read as possible - barely no methods inside the method)
			int right = this.ClientSize.Width-10;
			double sdX = ActivityXStart;
			int startY = this.Height - TimeAxisYfromBottom;
			System.Drawing.Pen pen = new Pen(brush,1f);
			//Print the actual line
			gr.DrawLine(pen,ActivityXStart,startY,right,startY);
			System.DateTime currentDate = visibleStartDate;
			currentDate = FirstPrintableDate;
			// Stepping from the startDate-based grid keeps the ticks at the same clock hours while
			// panning.
			while(currentDate < visibleStartDate)
				currentDate = currentDate.AddHours(HoursBetweenLines);
			//the distance in time from the visible start date to the first-printable-date
			TimeSpan distTime1Fd = currentDate - visibleStartDate;
			// Pixel offset of the first visible tick from the left edge.
			sdX += hourSpace*distTime1Fd.TotalHours;
			int x = 0;//helpvariable for calculations below
			int dsX = 0;//the actual x coordinate where printing should start
			System.Drawing.SizeF txtSize = System.Drawing.SizeF.Empty;//used to measure the string that will be printed
			bool breakOut = false;
			int daysCounter = this.DaysBetweenDates;//used for printing the dates below the markingers. Initial value causes the date to show initially
			// do-while, so the first tick is drawn before the end check.
			do
			{
				x = (int)System.Math.Round(sdX);//keep the values in the double because of inexactness of the double-type
				if(currentDate.Hour == 0)//marking for the date
				{
					gr.DrawLine(pen,x,startY-4,x,startY+4);//longer markings to show dates
					// With spacing above 24 h every tick is a midnight that covers several days.
					// For example, 48 h adds 2.
					if(HoursBetweenLines <= 24)
						++daysCounter;
					else
						daysCounter += HoursBetweenLines/24;
					if(daysCounter >= this.DaysBetweenDates)
					{
						txtSize = gr.MeasureString(currentDate.ToShortDateString(),DateFont);//measure text size to place it properly 50% to left and 50% to right of the markingers
						dsX = (int)(x - txtSize.Width/2);
						gr.DrawString(currentDate.ToShortDateString(),
							this.DateFont,this.brush,new System.Drawing.RectangleF(dsX,startY+6,(float)txtSize.Width,(float)startY+(float)txtSize.Height));
						daysCounter = 1;
					}
				}
				else//marking for hours
					gr.DrawLine(pen,x,startY-2,x,startY+2);

				currentDate = currentDate.AddHours(HoursBetweenLines);
				// Date and x advance together. x stays a double so rounding per tick does not add
				// up.
				sdX += hourSpace*HoursBetweenLines;
				if(currentDate >= visibleEndDate)
					breakOut = true;
			}while(!breakOut);
		}

		#region Properties
		/// <summary>
		/// Getter for the property StartDate
		/// </summary>
		public System.DateTime StartDate
		{
			get { return this.startDate; }
		}

		/// <summary>
		/// Getter for the property EndDate
		/// </summary>
		public System.DateTime EndDate
		{
			get { return this.endDate; }
		}
		
		/// <summary>
		/// Getter and Setter for the Property TimeStep
		/// </summary>
		public TimeSpan TimeStep
		{
			set { this.timeStep = value; }
			get { return this.timeStep; }
		}

		/// <summary>
		/// Getter for the property visibleStartDate
		/// </summary>
		public System.DateTime VisibleStartDate
		{
			get { return this.visibleStartDate; }
		}

		/// <summary>
		/// Getter for the property vibleEndDate
		/// </summary>
		public System.DateTime VisibleEndDate
		{
			get { return this.visibleEndDate; }
		}

		/// <summary>
		/// Getter for the property Vscroll
		/// </summary>
		public bool VscrollNeeded
		{
			get { return this.vscrollNeeded; }
		}

		/// <summary>
		/// Getter and Setter for the Property Layout2Print
		/// </summary>
		public LayoutData Layout2Print
		{
			set { this.layout2Print = value; }
			get { return this.layout2Print; }
		}

		/// <summary>
		/// Getter and Setter for the Property EnablePrinting
		/// </summary>
		public bool EnablePrinting
		{
			set 
			{
				// Only enabling repaints. After disabling, the old picture stays until the next
				// paint, which then draws nothing.
				this.mEnablePrinting = value;
				if(value)
					this.Refresh();
			}
			get { return this.mEnablePrinting; }
		}
		
		/// <summary>
		/// Getter and setter for the startY-value.
		/// The strartY tells where the printing should start 
		/// in the control.
		/// </summary>
		public int StartY
		{
			set 
			{
				// Repaints only on a real change, so passing the current value in again causes no
				// paint.
				if(value != this.mStartY)
				{
					mStartY = value;
					this.Refresh();
				}
			}
			get { return this.mStartY; }
		}

		/// <summary>
		/// Getter for the property "totalprintheight". This property
		/// is used when we want to see where to stop printing. The last
		/// usable val2(height) is the startY plus the printheight
		/// </summary>
		public int TotalPrintHeight
		{
			// Height available for rows between the caption band and the axis, with a 10 px gap.
			// For example, 300-30-10-20 gives 240. This can be negative on a small control.
			get { return this.ClientSize.Height - this.TimeAxisYfromBottom - 10 - this.mStartY; }
		}

		/// <summary>
		/// Getter for the property Totalheight
		/// This property tells how the total height needed to
		/// print all the activities.</summary>
		public int TotalHeight
		{
			get { return this.ItemsToPrint.TotalVisibleItems * (this.SpaceBetweenBars + this.ActivityHeight); }
		}

		/// <summary>
		/// Setter and getter for the property ScrolledYpos
		/// </summary>
		public int ScrolledYPos
		{
			set 
			{
				// Same rule as StartY. PrintSequence relies on this when Paint passes the current
				// value back in.
				if(value != this.mScrolledYPos)
				{
					this.mScrolledYPos = value;
					this.Refresh();
				}
			}
			get { return this.mScrolledYPos; }
		}

		/// <summary>
		/// Getter and Setter for the property "FilterSectionID"
		/// </summary>
		public System.Guid FilterSectionID
		{
			get{ return filterSectionID; }
			set
			{
				filterSectionID = value;
				// Invalidate queues the repaint, unlike the Refresh used by the other setters.
				this.Invalidate();
			}
		}

		/// <summary>
		/// Getter and setter for the property "CaptionBackColor"
		/// </summary>
		public System.Drawing.Color CaptionBackColor
		{
			get{ return captionBackColor; }
			// No repaint; the new colour is used at the next paint.
			set{ captionBackColor = value; }
		}
		#endregion

		#region ControlMethods
		/// <summary>
		/// Paint event handler.
		/// Prints the sequences when this control is resized or need to be repainted.
		/// We use the method <see cref="PrintSequence"/> to perform the action because
		/// we then easily can create other writing-target surfaces, like a Image or a 
		/// printer.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e">The paintEventArgs with this form's graphic.</param>
		private void SequenceControl_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			try
			{
				// When disabled, only the background is painted.
				if(this.EnablePrinting)
				{
					brush.Color = this.captionBackColor;
					e.Graphics.FillRectangle(this.brush, 0,0, this.Width, this.StartY);
					// The shared brush goes back to black because PrintTimeAxis builds its pen
					// from it.
					brush.Color = System.Drawing.Color.Black;
					// Without a layout from SetObjects2Print, only the caption band and the axis
					// are drawn.
					if(this.layout2Print != null && ItemsToPrint.Count > 0)
					{
						//printing the activities below that will represent the items' statistics.
						/* The ItemsToPrint doesn't only contain the item to show ( the one with the dark background).
						 * Depending on wich buttons the user pressed, there's the same items the user wish to print 
						 * but instead they're drawn with a lighter background. These items are subitems to the dark
						 * ones and they should be printed right below their bosses. The same procedure is made whether
						 * the user wants to print an extended view (sections) or just those which represents single objects
						 * (no sections)*/
						int count, subCount;
						//calculate ISeqStatList to pass
						List<ISequenceStatistics> toPrint = new List<ISequenceStatistics>();
						for(count=0;count<ItemsToPrint.Count;count++)
						{
							// Guid.Empty shows every section. Otherwise only top-level items with
							// a matching BigID are kept, each followed directly by its subentries.
							// This row order is the order HitInfo indexes into.
							if(filterSectionID == Guid.Empty || filterSectionID == ItemsToPrint[count].BigID)
							{
								// An Object that is not an ISequenceStatistics throws here, and
								// the catch below then skips the rest of this paint, axis
								// included.
								toPrint.Add((ISequenceStatistics)ItemsToPrint[count].Object);
								if(ItemsToPrint[count].Expanded)					//if this item is expanded then we print it's subentries too
								{							//This case used if expanded view on.
									for (subCount=0;subCount<ItemsToPrint[count].SubCount;subCount++)
										toPrint.Add((ISequenceStatistics)ItemsToPrint[count].GetSubEntry(subCount).Object);
								}
							}
						}
						Rectangle bnds = new Rectangle(0,this.StartY,this.Width,TotalPrintHeight);
						this.PrintSequence(this.layout2Print,
							e.Graphics,toPrint,this.visibleStartDate,this.visibleEndDate,
							bnds,
							this.mScrolledYPos, this.FilterVehicleType, this.FilterVehicleID, this.Filter, this.FilterSectionID);
					}
					// The axis is drawn even when no rows are.
					this.PrintTimeAxis(e.Graphics);
				}
			}
			catch(Exception ex)
			{
				// Failures are only written to the console, so a paint can stop half done.
				System.Console.WriteLine("Error in paint sequence:" + ex.Message);
			}
		}//SequenceControl_Paint

		/// <summary>
		/// Recalculates some activity-info and the forces the control to repaint
		/// the sequences. 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SequenceControl_Resize(object sender, System.EventArgs e)
		{
			// Uses the axis height from the previous CalculateTimeCoordinates call, which runs
			// after this.
			if(this.TotalHeight > this.ClientSize.Height - TimeAxisYfromBottom)
				vscrollNeeded = true;
			else
				vscrollNeeded = false;
			// Pixels per hour depend on the new width.
			CalculateTimeCoordinates();
			this.Invalidate();
		}

		/// <summary>
		/// Shows a tooltip with information about the activity the mouse hovers over.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SequenceControl_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			System.Drawing.Point mousePos = this.PointToClient(System.Windows.Forms.Control.MousePosition);
			// Any exception in hit testing or formatting is swallowed, and the tooltip stays as it
			// was.
			try
			{
				// After a hit, moves within a 7x7 px box around that point do not hit-test again.
				// After a miss, the box is not updated.
				if(!LastMouseRect.Contains(mousePos) && this.EnablePrinting)
				{
					SequenceObject hitSeq = HitInfo(mousePos.X, mousePos.Y);
					if(hitSeq != null)
					{
						string tipText = null;
						// Start and end times are seconds from SimStartDate. For example, 3600 is
						// shown as SimStartDate plus one hour, followed by the raw seconds.
						System.DateTime simStart = ModelData.Results.Settings.SimStartDate;
						// User-defined activities show their own name; all others show the enum
						// name.
						if(hitSeq.Type == ActivityTypeEnum.User)
							tipText = string.Format("{0}\n{1} - {2}\n{3}-{4}", hitSeq.ActivityName,
								simStart.AddSeconds(hitSeq.StartTime).ToString(), simStart.AddSeconds(hitSeq.EndTime).ToString(),
								hitSeq.StartTime, hitSeq.EndTime);
						else
							tipText = string.Format("{0}\n{1} - {2}\n{3}-{4}", hitSeq.Type.ToString(),
								simStart.AddSeconds(hitSeq.StartTime).ToString(), simStart.AddSeconds(hitSeq.EndTime).ToString(),
								hitSeq.StartTime, hitSeq.EndTime);
						Tooltip1.SetToolTip(this, tipText);
						Tooltip1.Active = true;
						LastMouseRect = System.Drawing.Rectangle.Inflate(new System.Drawing.Rectangle(mousePos, new System.Drawing.Size(1,1)), 3, 3);
					}
					else
						Tooltip1.Active = false;
				}
			}
			catch{}
		}

		private void SequenceControl_MouseLeave(object sender, System.EventArgs e)
		{
		}
		#endregion
		#region User defined variables

		/// <summary>
		/// The visible start date. It contains the information about when 
		/// to start printing the sequences...
		/// </summary>
		private System.DateTime visibleStartDate;
		/// <summary>
		/// ... and when to end. Visible dates are used when the user want
		/// to scroll the sequences and get a closer look at when 
		/// vehicles or machine performs it's activity.
		/// </summary>
		private System.DateTime visibleEndDate;


		//The sequences is shown directly to the right of the text.
		//This variable then, contains the right-most position to where
		//the text will be printed
		int ActivityXStart;
		private System.ComponentModel.IContainer components;
		
		//Contains the start date for what the first printed "hour"
		//should be. This value should be used in conjunction with the 
		//visibleStartDate
		private System.DateTime FirstPrintableDate;
		/// <summary>
		/// This variable contains the space between minutes(markingers)
		/// when printing.
		/// </summary>
		private double hourSpace = 0;
		/// <summary>
		/// Tells i this control has shown content that needs
		/// to be scrolled (Vertical scrolling). This is because of the fact
		/// that some actions can't be seen with a compressed view.
		/// </summary>
		private bool vscrollNeeded = false;
		#endregion

		/// <summary>
		/// Holds the filter of activities shown in the control.
		/// </summary>
		private SimDataStorage.ActivityTypeFilterInfo[] Filter;

		/// <summary>
		/// Variable for the vehicletype that shouldn't be shown.
		/// </summary>
		private MineVehicle.VehicleTypeEnum FilterVehicleType = MineVehicle.VehicleTypeEnum.All;
		
		/// <summary>
		/// Variable tha will be set to the vehicleID is we only 
		/// want to show one spesific vehicle.
		/// </summary>
		private System.Guid  FilterVehicleID = System.Guid.Empty;
		
		//Variable holding the Fonts of the control.
		System.Drawing.Font NameFont = new System.Drawing.Font("Arial", 10);
		System.Drawing.Font DateFont = new System.Drawing.Font("Arial",7);
		
		/// <summary>
		/// This variable keeps the height of each activity in the sequence.
		/// This value can be changed to increase the height (this property
		/// is used to increase the space when viewing more than one filter).
		/// </summary>
		private int ActivityHeight = 20;
		/// <summary>
		/// This is the padding between the activities.
		/// </summary>
		private int SpaceBetweenBars = 5;

		/// <summary>
		/// This variable keeps the startY-value for where to startprinting on
		/// the surface.
		/// </summary>
		private int mStartY;

		/// <summary>
		/// Holds the current scrolled Y-position if the mouse on the form has been scrolled.
		/// </summary>
		private int mScrolledYPos;

		//used to get the information of which activity the mouse hovers over.
		System.Windows.Forms.ToolTip Tooltip1;
		/// <summary>
		/// An empty rectangle contains no point, so the first move always hit-tests.
		/// </summary>
		private System.Drawing.Rectangle LastMouseRect = System.Drawing.Rectangle.Empty;

		private bool mEnablePrinting = true;
		/// <summary>
		/// Guid.Empty means all sections.
		/// </summary>
		private System.Guid filterSectionID = System.Guid.Empty;
		private System.Drawing.Color captionBackColor = Color.FromKnownColor(KnownColor.Control);
		private bool Sections = true;
		/// <summary>
		/// Set by every PrintSequence call. HitInfo uses the bounds of the last call, and they stay
		/// empty until the first paint.
		/// </summary>
		private System.Drawing.Rectangle PrintingBounds = System.Drawing.Rectangle.Empty;

		#region Print sequence
		/// <summary>
		/// Method to print the sequence. This can either be during a
		/// paintevent (screen), to the printer or to an image.
		/// </summary>
		/// <param name="layout">The layout for where all past/present 
		///	resources have been during last simulation.</param>
		/// <param name="gr">The graphic where to print</param>
		/// <param name="objectList">A list of all statistic-classes where each object has it's own sequence</param>
		/// <param name="start">Start date, to define when we start with printing the actual sequence.</param>
		/// <param name="end">End time, to define when to end the activities in the sequence</param>
		/// <param name="bounds">The bounds where we want to start and end printing inside the drawing surface.
		/// This is useful when we have gathered activities that we want the user to scroll trough given
		/// a certain activity height.</param>
		/// <param name="scrolledYPos">The position where the user has scrolled down to, from the ytop (where the form starts).</param>
		/// <param name="vehTypeFilter">Vehicletype filter. If we only want to show an activity if it has a transport-
		/// or a loaderobject with a certain vehicletype. It can of course just return it's vehicle that performed the activity.</param>
		/// <param name="filterVehicleID">Vehicle ID filter. If we only want one (pr more) vehicle to be shown. An activity
		/// can be performed by more than one vehicle in certain cases. Note that this filter only works for vehicles where
		/// a vehicleID can be determined. If for example a LoaderObject has a bucketcapacity of five tonns at a time, then
		/// it can't be decided by only the LoaderObject itself wich vehicle that performed the action. To make that decision
		/// we need to be able to request this value from the vehicle that will transport the minerals</param>
		/// <param name="filter">A filter wich tells us not to print certain activities. If the user don't want the control
		/// of the LadeToPalle-actions to show then it can filter that action="remove" it from the display.</param>
		/// <param name="FilterSectionID"></param>
		public void PrintSequence(LayoutData layout, Graphics gr, List<ISequenceStatistics> objectList, 
			DateTime start, DateTime end, Rectangle bounds, int scrolledYPos, MineVehicle.VehicleTypeEnum vehTypeFilter, 
			Guid filterVehicleID, SimDataStorage.ActivityTypeFilterInfo[] filter, Guid FilterSectionID)
		{
			// A null ModelData throws here. With no results, nothing is drawn.
			if(ModelData.Results != null)
			{
				//first entry to print on, y-wise
				int YPos = 0;
				//update filters
				this.Filter = filter;
				// This overwrites the hourSpace from CalculateTimeCoordinates, and the axis
				// painted after this uses it too. For example, 960 px over 48 h gives 20 px/h.
				this.hourSpace = bounds.Width;
				TimeSpan ts = end-start;
				this.hourSpace /= ts.TotalHours;
				// These fields keep this call's arguments, so drawing to an image or a printer
				// changes what later paints and HitInfo use.
				this.FilterVehicleType = vehTypeFilter;
				this.FilterVehicleID = filterVehicleID;
				this.Items = objectList;
				this.PrintingBounds = bounds;
				// From Paint this is the current value, so the setter causes no nested repaint. A
				// different value repaints synchronously from inside this call.
				this.ScrolledYPos = scrolledYPos;

				// Rows scrolled fully out of view are skipped, and the first drawn row may start
				// above the top. For example, pitch 25 and scroll 60 give row 2 at -(60%25)+2 =
				// -8. The half gap centres each bar in its row.
				int itemCount = scrolledYPos / (ActivityHeight + SpaceBetweenBars);
				YPos = -scrolledYPos % (ActivityHeight + SpaceBetweenBars);
				YPos += SpaceBetweenBars / 2;
				ISequenceStatistics tmpSeqStat = null;
				//for each item in the objectlist
				for(int i=itemCount;i<objectList.Count;i++)
				{
					tmpSeqStat = objectList[i];
					// null rows still take up a row, so positions stay in step with the HitInfo
					// row index.
					if(tmpSeqStat != null)
					{
						// A failing row is skipped and the following rows are still drawn.
						try
						{
							if(tmpSeqStat.DoesSequenceStatisticExist)
							{	
								//print remaining stats!
								PrintActivityChart(gr,tmpSeqStat.StatisticsSequence,YPos,PrintingBounds.Width,PrintingBounds.Height,start,end);
							}
						}
						catch{}
					}
					YPos += ActivityHeight + SpaceBetweenBars;
				}
			}
		}//PrintSequence

		/// <summary>
		/// This method actually prints an activity.
		/// This method contains the methods used in the sequence so that there wont be alot of code inside
		/// the method where the different factors like Filters etc. is controlled.
		/// </summary>
		/// <param name="gr">The graphic to print on</param>
		/// <param name="stat">A sequencestatistic-class wich we want to pull the sequence from</param>
		/// <param name="yPos">The Y-position where the activity should be printed (plus the offset in the drawingsurface)</param>
		/// <param name="totalWidth">The width that is the maximum length to print</param>
		/// <param name="totalHeight">The height that is the maximum height everything is allowed to end at</param>
		/// <param name="start">The datetime-value that tells us where the printing should start</param>
		/// <param name="end">The datetime-value that tells us where the printing should end</param>
		private void PrintActivityChart(Graphics gr, SequenceStatistic stat, int yPos, int totalWidth, int totalHeight, DateTime start, DateTime end)
		{
			if(stat !=null)
			{
				//take this activity and cut it away so it doesnt start earlier than start, and that it doesnt end Later than the end date
				SequenceObject currActivity = stat.FindSequenceAtDate(start,ModelData.Results.Settings.SimStartDate,false);
				double time = 0;
				float x = 0;
				// Vertical clipping: rows starting at or below the bottom are skipped, bars are
				// cut at the bottom, and a bar partly above the top keeps only its visible part at
				// 0. For example, yPos -8 with height 20 draws 12 px.
				if(yPos >= totalHeight)//errorcheck
					return;
				int activityHeight = this.ActivityHeight;
				if(activityHeight + yPos > totalHeight)
					activityHeight = totalHeight - yPos;
				if(yPos < 0)
				{
					activityHeight = activityHeight + yPos;
					yPos = 0;
				}
				// The window is expressed in seconds from SimStartDate, the unit of StartTime and
				// EndTime.
				double dimStart = (start - ModelData.Results.Settings.SimStartDate).TotalSeconds;
				double dimEnd = (end - ModelData.Results.Settings.SimStartDate).TotalSeconds;
				float inset=0;
				bool showActivity=true;
				// Activities starting at or after the window end are not visited.
				while(currActivity != null && currActivity.StartTime < dimEnd)
				{
					// true means hide, despite the variable name.
					showActivity = FilterActive(currActivity);//returns true if it's filtered
					if(!showActivity)
					{
						//first get the right point to print on 
						if(currActivity.StartTime < dimStart)//but be sure the starttime of the first activity is correct
						{//adding the right pixel to print on
							//IMPORTANT: otherwise the clipping wont work on the start-X-position!
							x = 0 + this.PrintingBounds.Left;
							//calculate which width to print
							time = currActivity.EndTime - dimStart;
							time /= 3600;//ts.TotalHours
						}
						else
						{//color the whole activity (running time) if it don't start till inside the printing time
							// For example, a start of 9000 s with the window at 7200 s at 20 px/h
							// lies 10 px right of the left edge.
							x = (float)((currActivity.StartTime - dimStart) * hourSpace/3600 + this.PrintingBounds.Left);
							time = currActivity.EndTime - currActivity.StartTime;
							time /= 3600;
						}
						inset = (float)(time*hourSpace);
						//should only happen when the current activity atarts and ends within the printing-timespan
						//This is only done for controlling that we don't try to print a rectangle outside the allowed x-area
						if(inset<1) inset = 1;
						else if(inset+x > totalWidth + this.PrintingBounds.Left) 
							inset = totalWidth - x + this.PrintingBounds.Left;
						gr.FillRectangle(new SolidBrush(GetColorForType(currActivity.Type)),x,yPos + this.PrintingBounds.Top,inset,activityHeight);
					}
					currActivity = stat.GetNext();
				}
			}
		}//PrintActivityChart

		/// <summary>
		/// Method to control wether a certain sequenceobject should be shown
		/// or not.
		/// </summary>
		/// <param name="seq">The sequence object to test</param>
		/// <returns>True if the sequence should not be shown (filtered), otherwise false</returns>
		private bool FilterActive(SequenceObject seq)
		{
			// The activity-type filter is checked first. The vehicle ID then overrides the vehicle
			// type, and activities with no PerformedBy are hidden by either one.
			if(this.FilterTypeActive(seq))
				return true;
			//if the activity type isn't filtered, then we do other tests ( = set to false)
			bool filter = false;
			MineVehicle tmpVeh = null;
            if (this.FilterVehicleID != Guid.Empty)
            {
                if (seq.PerformedBy != null)
                {
                    int i=0;
                    // The empty-bodied loop scans for the ID, and reaching Count means it was not
                    // found.
                    for (i = 0; i < seq.PerformedBy.Count && seq.PerformedBy[i] != this.FilterVehicleID; i++) ;
                    if (i >= seq.PerformedBy.Count)
                        filter = true;
                }
                else filter = true;
            }
			//if we filter by a vehicles type insted of the vehicle itself
            else if (this.FilterVehicleType != MineVehicle.VehicleTypeEnum.All)
            {
                // Hidden unless at least one performer has the filtered type.
                filter = true;
                if (seq.PerformedBy != null)
                {
                    for (int i = 0; i < seq.PerformedBy.Count; i++)
                    {
                        tmpVeh = ModelData.Results.Vehicles.FindVehicle(seq.PerformedBy[i]);
                        if (tmpVeh.Type == this.FilterVehicleType)
                        {
                            filter = false;
                            break;
                        }
                    }
                }
            }
			return filter;
		}//FilterActive

		/// <summary>
		/// Method to test a sequence only by type
		/// </summary>
		/// <param name="seq">The sequence object to test with</param>
		/// <returns>True if the object isn't to be shown (filtered), false if it should be visible</returns>
		private bool FilterTypeActive(SequenceObject seq)
		{
			if(this.Filter == null) 
				return false;
			bool filter = false;//default shouldn't filter
			// The first entry of the matching type decides. User-defined entries must also match
			// by name, and the scan goes past entries with other names. With no match, the
			// activity is shown.
			for(int i=0;i<this.Filter.Length;i++)
			{
				if(this.Filter[i].Type == seq.Type)
				{
					if(seq.Type == ActivityTypeEnum.User)
					{
						if(this.Filter[i].TypeName == seq.ActivityName)
							return !this.Filter[i].Show;
					}
					else 
						return !this.Filter[i].Show;
				}
			}
			return filter;
		}//FilterTypeActive

		/// <summary>
		/// Method to return the color that corresponds to a type of activity
		/// </summary>
		/// <param name="type">The "type" of activity" to find the color for</param>
		/// <returns>The color that corresponds to the ActivityType</returns>
		private System.Drawing.Color GetColorForType(ActivityTypeEnum type)
		{
			//find the color
			if(this.Filter != null)
			{
				// Only the type is compared, so all user-defined activities take the colour of the
				// first user-defined entry. Red is used when there is no match.
				for(int i=0;i<this.Filter.Length;i++)
				{
					if(type == this.Filter[i].Type)
					{
						return this.Filter[i].ActivityColor;
					}
				}
			}
			return Color.Red;
		}//GetColorForType
		#endregion

		#region Print sequence in sections
		/// <summary>
		/// Method to set the height of the activities. This is a publicated method.
		/// It is possible to set the different heights of the activities in a section 
		/// or the space between the sections.
		/// </summary>
		/// <param name="Y">The height of the activity itself</param>
		/// <param name="space">The padding given to the activity. This padding is drawn as
		/// a location differnce between the sections</param>
		public void SetTotalActivityHeight(int Y, int space)
		{
			// No check and no repaint. A height plus space of 0 makes the row pitch zero, and
			// PrintSequence and HitInfo then divide by zero.
			ActivityHeight = Y;
			this.SpaceBetweenBars = space;
		}

		#endregion

		#region public methods
		/// <summary>
		/// This method returns information for a coordinate in the control which 
		/// which object was hit and what type of activity that occurred.
		/// </summary>
		/// <param name="x">The x-position to hit at. Usually mousecoordinate</param>
		/// <param name="y">The y-position to hit at. Usually mousecoordinate</param>
		/// <returns>The sequence object that the x,y coordinates represents. Returns null if 
		/// no object was found</returns>
		public SequenceObject HitInfo(int x, int y)
		{
			// Row index in the list from the last PrintSequence call. For example, top 20, scroll
			// 60, y 45 and pitch 25 give 85/25 = 3. Integer division truncates toward zero, so
			// points less than one pitch above the top still count as row 0.
			int tmp = (y+this.ScrolledYPos-PrintingBounds.Top) / (ActivityHeight + this.SpaceBetweenBars);
			if(this.Items != null && tmp >= 0 && tmp < this.Items.Count)
			{
				//calculate which data to be printed on the control:
				int X = PrintingBounds.Width-PrintingBounds.Left;	//we have to use PrintingBounds to get alignment between this
				// Seconds per pixel. For example, 48 h over 960 px gives 180 s.
				double secSpace = (VisibleEndDate - VisibleStartDate).TotalSeconds / X;
				double dims = (x - PrintingBounds.Left) * secSpace;//start on the right X-position where to start to print				
				double beginPrint = (visibleStartDate-ModelData.Results.Settings.SimStartDate).TotalSeconds;
				dims += beginPrint;	//the start to print is not only the visible timespan,but everything in the printingItems.then add
									//the space between the SimStartDate and the visible start date
				//print every activity in the items-list.. The first item also represents the first row (and the opactivityarray below)
				ISequenceStatistics tmpSeqStat = this.Items[tmp];
				if(tmpSeqStat != null && tmpSeqStat.StatisticsSequence != null)
				{
					SequenceObject tmp2 = tmpSeqStat.StatisticsSequence.FindSequenceAtDate(ModelData.Results.Settings.SimStartDate.AddSeconds(dims),ModelData.Results.Settings.SimStartDate,true);
					// An activity hidden by the filters gives no tooltip.
					if(tmp2 != null && !FilterActive(tmp2)) return tmp2;
				}
			}
			return null;
		}//HitInfo
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.Tooltip1 = new System.Windows.Forms.ToolTip(this.components);
			// 
			// Tooltip1
			// 
			this.Tooltip1.AutomaticDelay = 0;
			// 
			// SequenceControl
			// 
			this.BackColor = System.Drawing.Color.White;
			this.Name = "SequenceControl";
			this.Size = new System.Drawing.Size(320, 168);
			this.Resize += new System.EventHandler(this.SequenceControl_Resize);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.SequenceControl_Paint);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.SequenceControl_MouseMove);
			this.MouseLeave += new System.EventHandler(this.SequenceControl_MouseLeave);
		}
		#endregion

		#region "SequenceControl variables"
		/// <summary>
		///  keeps the Height from the bottom of the time axis. This is the height(y
		///  value) that's needed to print the time axis.
		/// </summary>
		private int TimeAxisYfromBottom = 10;

		/// <summary>
		/// This variable keeps the startDate-value - ie. the first date to show in the
		/// grid and in the sequence controll
		/// </summary>
		private System.DateTime startDate = System.DateTime.Now;
		/// <summary>
		/// This variable contains the end date.
		/// </summary>
		private System.DateTime endDate = System.DateTime.Now.AddDays(10);
		/// <summary>
		/// Timestep is used to populate the rows.
		/// </summary>
		private System.TimeSpan timeStep = new TimeSpan(24,0,0);
		/// <summary>
		/// How many days to have between the dates printed at the time axis.
		/// </summary>
		private int DaysBetweenDates = 1;
		/// <summary>
		/// The which time space to use between the lines etc.
		/// Default setting is 1 hour
		/// </summary>
		private int HoursBetweenLines = 1;

		#endregion //"SequenceControl variables"

		#region "add-on variables"
		/// <summary>
		/// Shared brush whose colour changes during painting.
		/// </summary>
		private SolidBrush brush = new System.Drawing.SolidBrush(Color.Black);
		/// <summary>
		/// Rows from the last PrintSequence call. While null, HitInfo always returns null.
		/// </summary>
		private System.Collections.Generic.List<ISequenceStatistics> Items;
		private LayoutData layout2Print;
		#endregion // add-on variables
	}//SequenceControl
}//MineSimulator
