using System;
using System.Windows.Forms;
using log4net.Config;

namespace MineSimulator
{
  static class Program
  {
    /// <summary>
    /// The main entry point. Four arguments (simulation id, model file, server address, connection point)
    /// start a client that runs the simulation in silent mode; otherwise the main window opens.
    /// </summary>
    [STAThread]
    static void Main(string[] args)
    {
      BasicConfigurator.Configure();
      Guid simulationID;
      if (args.Length == 4 && Guid.TryParse(args[0], out simulationID))
      {
        try
        {
          CodeSupport.CodeUtil.Login();
        }
        catch (CodeSupport.SecurityException ex)
        {
          Console.Error.WriteLine(ex.Message);
          ex.executeCommand();
        }
        new SilentMode(simulationID, args[1], args[2], args[3]).Start();
        return;
      }
      Application.EnableVisualStyles();
      Application.SetCompatibleTextRenderingDefault(false);
      Splasher.Show();
      Application.Run(new MainForm());
    }
  }
}
