namespace MineSimulator
{
    static class Constants
    {

        // Licens- och Featureflaggor
        public const int FEATURE_SYVOLIA = 1; // Basprodukt - Baze
          
        /// <summary>
        /// These are feature numbers, not bit flags. They are compared by value, so each must stay
        /// unique.
        /// </summary>
        public const int FEATURE_OPERATORS = 20; // Operatörsmodul
        public const int FEATURE_SIMSTAT = 21; // Statistikmodul
        public const int FEATURE_SIMULIZER = 22; // Simulering aktiv
        public const int FEATURE_LIMITED = 10;      // Begränsad licens demomodul
        public const int FEATURE_PRODUCTION = 30; // Produktionsmodul
        
        public const int FeatureGraphicsPlus = 23;  // Gruvmodul, grafik
        public const int Mine24DSupport = 24;       // Gruvmodul, 2d-bakgrundsstöd
        public const int ExportToExcelAdvanced = 25;    // Data till Excel
    }

}
