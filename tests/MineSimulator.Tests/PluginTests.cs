using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using C1.Win.C1Ribbon;
using SyvoLia.WorkManagement;
using Xunit;

namespace MineSimulator.Tests
{
    public class PluginTests
    {
        // The main window's loader, run on a window made without its constructor (whose licence
        // check ends the start without a key): the plug-in beside the exe and its ribbon group.
        [Fact]
        public void LoaderLoadsTheWorkManagerPluginBesideTheExe()
        {
            const BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
            MainForm form = (MainForm)FormatterServices.GetUninitializedObject(typeof(MainForm));
            RibbonTab settings = new RibbonTab();
            typeof(MainForm).GetField("ribbonTabSettings", flags).SetValue(form, settings);
            typeof(MainForm).GetMethod("LoadWorkManagerPlugins", flags).Invoke(form, null);

            List<IWorkManager> plugins = (List<IWorkManager>)typeof(MainForm).GetField("WorkManagerPlugins", flags).GetValue(null);
            Assert.Equal(new[] { "IMOService.WorkManagement" }, plugins.Select(p => p.GetType().FullName));
            Assert.Same(plugins[0].GetRibbonGroup(), Assert.Single(settings.Groups.Cast<RibbonGroup>()));
        }
    }
}
