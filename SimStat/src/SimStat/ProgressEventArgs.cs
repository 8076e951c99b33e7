/*
 * Declares a progress-change delegate carrying ProgressArgs, and three plain enums for combination
 * structure, node kind and control mode.
 */
namespace SimStat
{
	public delegate  void ProgressChangedEventHandler(object sender, ProgressArgs e);


	public enum  StructureTypeEnum
	{
		AllCombinations,
		ManualCombinations
	}

	public enum NodeType
	{
		Properties,
		Input,
		Output,
		Results,
		InputSteps,
		InputStep
	}

	public enum ControlMode
	{
		Embedded,
		Autonome

	}



}
