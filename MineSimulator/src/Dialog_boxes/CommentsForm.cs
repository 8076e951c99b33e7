/*
 * Lets the user edit a model's free-text simulation comments in a multiline box, and writes them
 * back to the model only when the text changed, flagging that in Dirty for the caller.
 */
using System.Windows.Forms;
using SyvoLia.Baseclasses;

namespace MineSimulator.Dialog_boxes
{
    /// <summary>
    /// Edits the comments of a simulation model.
    /// </summary>
    public class CommentsForm : OkCancelForm
    {
        public bool Dirty = false;
        private ModelDataHolder ModelData;
        private TextBox textBoxComments;

        public CommentsForm(ModelDataHolder modelData)
            : base("Simulation comments", 420, 240)
        {
            ModelData = modelData;
            textBoxComments = new TextBox();
            textBoxComments.Multiline = true;
            textBoxComments.AcceptsReturn = true;
            textBoxComments.ScrollBars = ScrollBars.Vertical;
            textBoxComments.SetBounds(8, 8, 404, 224);
            textBoxComments.Text = modelData.SimulationComments ?? "";
            panelContent.Controls.Add(textBoxComments);
        }

        protected override bool Accept()
        {
            // A null stored comment counts as empty text, so opening a model without comments and
            // accepting without typing leaves it null and Dirty false.
            if (textBoxComments.Text != (ModelData.SimulationComments ?? ""))
            {
                ModelData.SimulationComments = textBoxComments.Text;
                Dirty = true;
            }
            return true;
        }
    }
}
