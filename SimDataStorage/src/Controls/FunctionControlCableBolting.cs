using SyvoLia.Baseclasses;

namespace SimDataStorage.Controls
{
    /// <summary>
    /// The panel of a cable bolting function, as the multi-functional vehicle's small box makes it:
    /// the general function panel (no version holds cable bolting fields of its own), loaded with
    /// the function as the box's general case loads it.
    /// </summary>
    public class FunctionControlCableBolting : FunctionControl
    {
        public FunctionControlCableBolting(FunctionInfo function, bool production, DirtyDelegate callback)
            : base(function, production, callback)
        {
            LoadData(function);
        }
    }
}
