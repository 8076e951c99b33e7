namespace SyvoLia.Baseclasses {
	public partial class InfoList {
		/// <summary>
		/// True when nothing has been counted or added.
		/// </summary>
		public bool IsEmpty {
			get { return List.Count == 0; }
		}
	}
}
