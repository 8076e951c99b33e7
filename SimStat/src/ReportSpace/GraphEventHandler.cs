namespace ReportSpace {
	/// <summary>Handler for events indicating that graphs need to be updated.</summary>
	public delegate void GraphEventHandler(object sender, GraphEventArgs e);
}
