/*
 * Gives a receive configuration an empty default name and a constructor that sets its
 * configuration type.
 */
namespace SyvoLia.Baseclasses
{
    public partial class ReceiveConfiguration
    {
        public string Name = "";

        public ReceiveConfiguration()
        {
        }

        public ReceiveConfiguration(ConfigurationTypeEnum type)
        {
            ConfigurationType = type;
        }
    }
}
