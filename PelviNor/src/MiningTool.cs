using System.Collections.Generic;
using System.Linq;

namespace PelviNor
{
    /// <summary>
    /// The CommandFactory is where individual mining tools must be registered to 
    /// handle commands that are passed to it.  
    /// </summary>
    public abstract class MiningTool
    {
        /// <summary>
        /// Each mining tool is assigned a Category.  Many mining tools can have the
        /// same category but usually each mining tool is the only tool for a specific
        /// category.  
        /// 
        /// In the case of Zoom Tool, the Category is ToolCategoryEnum.UtilityTool  
        /// This means that no other tool is a UtilityTool.  This Category does not prevent
        /// the zoom tool from registering other commands so long as they don't already
        /// exist as a handled command.
        /// </summary>
        public enum ToolCategoryEnum { ModifierTool, CameraTool, UtilityTool, SelectTool, general, Edit, Save, Advanced_Stuff}
        /// <summary>
        /// Set once by the constructor and fixed for the life of the tool.
        /// </summary>
        public ToolCategoryEnum ToolCategory { get; private set; }

        /// <summary>
        /// Shared by every tool type, so all registered tools live in one process-wide registry.
        /// </summary>
        protected static List<MiningTool> availableTools = new List<MiningTool>();
        /// <summary>
        /// Holds the command the tool was last handed out for; CommandHandlerFor overwrites it on
        /// every lookup.
        /// </summary>
        protected CommandsAndStates state;

        public delegate void ToolClosedDelegate(MiningTool tool);
        public event ToolClosedDelegate ToolClosedEvent;

        public abstract void Exec();
        /// <summary>
        /// All mining tools must implement in the Handles method.
        /// </summary>
        protected abstract bool Handles(CommandsAndStates command);

        protected abstract CommandsAndStates handledCommand { get; }
        protected abstract object localContext { get; set; }

        /// <summary>
        /// Default constructor.  Each mining tool must specify a Category.
        /// </summary>
        /// <param name="toolCategory">
        ///     The Category for this tool.  See ToolCategoryEnum enumeration.
        /// </param>
        public MiningTool(ToolCategoryEnum toolCategory)
        {
            this.ToolCategory = toolCategory;
        }

        /// <summary>
        /// Determine if the command is handled by the available tools.
        /// </summary>
        /// <param name="command">
        ///     The command to test.
        /// </param>
        public static bool IsHandled(CommandsAndStates command)
        {
            // The first registered tool that accepts the command wins, so registration order
            // decides which tool claims a command.
            for (int x = 0; x < availableTools.Count; x++)
                if (availableTools[x].Handles(command)) return true;

            return false;
        }

        /// <summary>
        /// A factory method to create mining tools.
        /// </summary>
        /// <param name="command">
        ///     The command to find an tool to handle.
        /// </param>
        /// <param name="localContext">
        ///     This object PASSED to the mining tool for object context 
        ///     handling.  Some commands require an object, things 
        ///     splines, or meshes, to perform there operations on.
        /// </param>
        public static MiningTool CommandHandlerFor(CommandsAndStates command, object localContext)
        {
            // Returns the shared registered instance rather than a new one, so context and state
            // are overwritten for every caller of that tool.
            for (int x = 0; x < availableTools.Count; x++)
            {
                if (availableTools[x].Handles(command))
                {
                    availableTools[x].localContext = localContext;
                    availableTools[x].state = command;
                    return availableTools[x];
                }
            }
            // Null when no registered tool accepts the command; callers must check for it.
            return null;
        }

        public static bool AddTool(MiningTool tool)
        {
            // Only the tool's primary handledCommand is checked for duplicates. A tool whose other
            // commands overlap a registered tool is still added, but those commands keep going to
            // the earlier tool.
            if (IsHandled(tool.handledCommand))
                return false;

            availableTools.Add(tool);
            return true;
        }

        public virtual void CloseTool()
        {
            ToolClosed();
        }

        /// <summary>
        /// Raises ToolClosedEvent and does nothing when no listeners are attached.
        /// </summary>
        protected void ToolClosed()
        {
            if (ToolClosedEvent != null)
                ToolClosedEvent(this);
        }
    }
}
