using System;

namespace MineSimulator
{
	/// <summary>
	/// Implemented by a settings dialog so its pages can reach the dialog.
	/// </summary>
	public interface IPropertyForm
	{
        bool ActivityCycleVisible { get; set; }

        void ShowActivityCycle(SyvoLia.Baseclasses.ActivityCycle cycle);

        /// <summary>
        /// Several tab types share a value, for example General and LB_General (0x01), or
        /// Dependency1, LB_Advanced and Recipient_Advanced (0x08). The receiver cannot tell these
        /// apart, so such types must not be used in the same dialog.
        /// </summary>
        void AlterOtherTab(PropertyTabTypeEnum tabType, TabStateEnum newState);
	}

    /// <summary>
    /// Enum som anger vilken sida i dialogen som ska visas.
    /// 
    /// PRECAUTION
    /// ! Viktigt att uppräkningarna har olika värde, så de ej krockar.
    /// ! Kan dock vara olika värden inom en modell, ex Äldre och Yngre versioners egenskapsfönster.
    /// </summary>
    public enum PropertyTabTypeEnum
    {
        /// <summary>
        /// Generella egenskaper
        /// </summary>
        General = 0x01,
        /// <summary>
        /// Utvecklingsegenskaper - sso
        /// </summary>
        Development = 0x02,
        /// <summary>
        /// Produktionsegenskaper - sso
        /// </summary>
        Production = 0x04,
        /// <summary>
        /// Beroendeegenskaper - din - sso
        /// </summary>
        Dependency1 = 0x08,
        /// <summary>
        /// Fler beroendeegenskaper - dout - sso
        /// </summary>
        Dependency2 = 0x10,
        /// <summary>
        /// Visuella - sso
        /// </summary>
        Visual = 0x20,
        /// <summary>
        /// VCR-knapparna - sso
        /// </summary>
        VCR = 0x40,
        /// <summary>
        /// Bakåtfyllningssidan - sso
        /// </summary>
        Backfill = 0x80,
        /// <summary>
        /// Allmänna egenskaper - laddning bandtransportör
        /// </summary>
        LB_General = 0x01,   // Samma som general...
        /// <summary>
        /// Lasttidsinformation - lasttidspanel bandtransportör
        /// </summary>
        LB_Load = 0x02,      // Samma som Development...
        /// <summary>
        /// Lossningstidsinformation - losstidspanel bandtransport
        /// </summary>
        LB_LT = 0x04,        // Samma som Production...
        /// <summary>
        /// Avancerade egenskaper - transporttid bandtransportör
        /// </summary>
        LB_Advanced = 0x08,  // Samma som Dependency 1...
        /// <summary>
        /// Mineraler - Minsim
        /// </summary>
        Minerals = 0x100,
        /// <summary>
        /// Inställningspanel - Minsim
        /// </summary>
        MainForm = 0x200,
        /// <summary>
        /// Egenskapspanel - Minsim
        /// </summary>
        Attributes = 0x400,
        /// <summary>
        /// Lastningstider - sso
        /// </summary>
        TruckLoading = 0x800,
        /// <summary>
        /// Allmänna egenskaper - mottagare
        /// </summary>
        Recipient_General = 0x1000,
        /// <summary>
        /// Bakåtfyllningsmetoden - mottagare
        /// </summary>
        BackfillMethod = 0x2000,
        /// <summary>
        /// Avancerade egenskaper - mottagare
        /// </summary>
        Recipient_Advanced = 0x08,
        /// <summary>
        /// Inflödesegenskaper - mottagare
        /// </summary>
        Recipient_Flow = 0x04,
        /// <summary>
        /// Tillgänglighetsegenskaper - mottagare
        /// </summary>
        RecipientAvailability = 0x10
    }

    /// <summary>
    /// State för flikarna
    /// </summary>
    public enum TabStateEnum
    {
        /// <summary>
        /// These are plain values, not flags, so a call carries only one state. The ore/rock and
        /// SetDirty values signal changes rather than visibility.
        /// </summary>
        Show = 0,
        Hide = 1,
        Enable = 2,
        Disable = 3,
        OreRockNonExisting = 4,
        OreRockExist = 5,
        SetDirty = 6
    }
}
