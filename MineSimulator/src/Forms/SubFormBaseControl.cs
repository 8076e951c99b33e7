using System.Windows.Forms;
using SyvoLia.Baseclasses;

namespace MineSimulator.Forms
{
	/// <summary>
	/// A part of an output screen: it reads the results of the screen's model and fills itself
	/// for a range of report periods.
	/// </summary>
	public class SubFormBaseControl : UserControl
	{
		/// <summary>The screen that created this control.</summary>
		protected SubScreenBase BaseForm;

		protected ModelDataHolder ModelData
		{
			get { return BaseForm == null ? null : BaseForm.ModelData; }
		}

		public virtual void Initialize(SubScreenBase baseForm)
		{
			BaseForm = baseForm;
		}

		/// <summary>Empties the control before the results are read again.</summary>
		public virtual void Clear()
		{
		}

		/// <summary>Fills the control with the report periods from startPeriod to endPeriod.</summary>
		public virtual void LoadData(int startPeriod, int endPeriod)
		{
		}

		public virtual void RefreshCaptions()
		{
		}

		public virtual bool ExportData(ExportToExcelInfo exportInfo, string fileName, object fileObject, out string error)
		{
			error = "";
			return true;
		}
	}
}
