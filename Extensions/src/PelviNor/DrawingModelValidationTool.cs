using Extensions;
using SyvoLia.Baseclasses;

namespace PelviNor
{
    /// <summary>
    /// Validates the drawing model for the "Validate sections" command: repairs the references
    /// between vertices and edges, cleans the connections and revalidates the selected sections.
    /// </summary>
    public class DrawingModelValidationTool : MiningTool
    {
        private static log4net.ILog logger = log4net.LogManager.GetLogger(typeof(DrawingModelValidationTool));

        protected DeveloperGUI   mainControl;
        protected CommandHandler handler;

        public DrawingModelValidationTool()
            : base(ToolCategoryEnum.ModifierTool)
        {
        }

        /// <summary>
        /// Standard method for executing tool commands.
        /// </summary>
        public override void Exec()
        {
            // Nothing happens until localContext has supplied mainControl.
            if (mainControl != null)
            {
                handler = new CommandHandler(mainControl.ModelContent);

                // References first, so the connection and section checks work on a consistent graph.
                int repaired = handler.ValidateReferences();
                handler.ValidateConnections();
                handler.ValidateSections(true);
                logger.InfoFormat("Drawing model validated, {0} references repaired", repaired);

                mainControl.RepaintAll();
            }
            // The validation is done in one go, so the tool closes at once.
            ToolClosed();
        }

        /// <summary>
        /// Indicate handled commands
        /// </summary>
        protected override bool Handles(CommandsAndStates command)
        {
            return (command == handledCommand);
        }

        protected override CommandsAndStates handledCommand { get { return CommandsAndStates.SectionValidate; } }

        protected override object localContext
        {
            set { mainControl = (DeveloperGUI)value; }
            get { return mainControl; }
        }
    }
}
