using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Forms;

namespace MineSimulator.Tests
{
    /// <summary>
    /// The main window as its constructor builds it after the licence check (the check itself stays in force: the HASP
    /// stand-in finds no key), on the database a ScratchDatabase opened, shown so that its Load handler runs.
    /// </summary>
    internal static class MainWindow
    {
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        internal static MainForm Create()
        {
            MainForm form = (MainForm)FormatterServices.GetUninitializedObject(typeof(MainForm));
            // The field initialisers, then the Form constructor, as the compiler's constructor runs them.
            Set(form, "AllowAnimation", true);
            Set(form, "OngoingFunctionModels", new List<Guid>());
            Set(form, "StatusMessage", "");
            Set(form, "LogSetting", new LogSettings());
            Set(form, "SimulationStartLock", new object());
            Set(form, "mre", new ManualResetEvent(false));
            Set(form, "animation", true);
            Set(form, "functionalityLevel", Enum.Parse(typeof(MainForm).GetNestedType("FunctionalityLevelEnum", Any), "Basic"));
            typeof(Form).GetConstructor(Type.EmptyTypes).Invoke(form, null);
            Call(form, "InitializeComponent");
            // The constructor's lines after CodeUtil.Login.
            Set(form, "InitOK", true);
            Set(form, "FunctionalityLevel", Enum.Parse(typeof(MainForm).GetNestedType("FunctionalityLevelEnum", Any), "TabsSingleSimulation"));
            MainForm.rm = (System.Resources.ResourceManager)typeof(MainForm).Assembly.GetType("MineSimulator.MineSim")
                .GetProperty("ResourceManager", Any).GetValue(null);
            Set(form, "SimulationModelInfoList", new List<SimulationModelInfo>());
            object[] args = { null };
            if (!(bool)Call(form, "InitializeDatabase", args))
                throw new InvalidOperationException("InitializeDatabase: " + args[0]);
            Call(form, "LoadWorkManagerPlugins");
            Call(form, "LoadLogSettings");
            SyvoLia.Baseclasses.Simulator.SimulationStateChangedDelegate stateChanged = (SyvoLia.Baseclasses.Simulator.SimulationStateChangedDelegate)
                Delegate.CreateDelegate(typeof(SyvoLia.Baseclasses.Simulator.SimulationStateChangedDelegate), form, "Simulator_SimulationStateChangedEvent");
            SimDataStorage.SimulationModelManager.SimulationReadyDelegate ready = (SimDataStorage.SimulationModelManager.SimulationReadyDelegate)
                Delegate.CreateDelegate(typeof(SimDataStorage.SimulationModelManager.SimulationReadyDelegate), form, "SimulationReadyEvent");
            SyvoLia.Baseclasses.Simulator.SimulationStateChangedEvent += stateChanged;
            SimDataStorage.SimulationModelManager.SimulationReadyEvent += ready;
            // The process ends with the program's one window; a test's window leaves the static events when disposed.
            form.Disposed += (s, e) =>
            {
                SyvoLia.Baseclasses.Simulator.SimulationStateChangedEvent -= stateChanged;
                SimDataStorage.SimulationModelManager.SimulationReadyEvent -= ready;
            };
            Set(form, "doLoadEvent", true);
            form.Show();
            Application.DoEvents();
            return form;
        }

        internal static object Get(object target, string name)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                System.Reflection.FieldInfo f = t.GetField(name, Any);
                if (f != null)
                    return f.GetValue(target);
                PropertyInfo p = t.GetProperty(name, Any);
                if (p != null)
                    return p.GetValue(target);
            }
            throw new MissingMemberException(target.GetType().Name, name);
        }

        internal static void Set(object target, string name, object value)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                System.Reflection.FieldInfo f = t.GetField(name, Any);
                if (f != null)
                {
                    f.SetValue(target, value);
                    return;
                }
                PropertyInfo p = t.GetProperty(name, Any);
                if (p != null)
                {
                    p.SetValue(target, value);
                    return;
                }
            }
            throw new MissingMemberException(target.GetType().Name, name);
        }

        /// <summary>
        /// Calls a method of the window (a button's handler, say) by name; out and ref values come back in args.
        /// </summary>
        internal static object Call(object target, string name, params object[] args)
        {
            args = args ?? new object[] { null };
            foreach (MethodInfo m in target.GetType().GetMethods(Any))
                if (m.Name == name && m.GetParameters().Length == args.Length)
                    return m.Invoke(target, args);
            throw new MissingMethodException(target.GetType().Name, name);
        }

        /// <summary>
        /// Clicks the middle of the control's rectangle through the X server, as a user's click.
        /// </summary>
        internal static void Click(Control control, System.Drawing.Rectangle at)
        {
            System.Drawing.Point p = control.PointToScreen(new System.Drawing.Point(at.X + at.Width / 2, at.Y + at.Height / 2));
            IntPtr display = XOpenDisplay(IntPtr.Zero);
            XTestFakeMotionEvent(display, -1, p.X, p.Y, 0);
            XTestFakeButtonEvent(display, 1, true, 0);
            XTestFakeButtonEvent(display, 1, false, 0);
            XCloseDisplay(display);
        }

        /// <summary>
        /// Presses and releases the key (an X key name) through the X server.
        /// </summary>
        internal static void Key(string name)
        {
            IntPtr display = XOpenDisplay(IntPtr.Zero);
            uint key = XKeysymToKeycode(display, XStringToKeysym(name));
            XTestFakeKeyEvent(display, key, true, 0);
            XTestFakeKeyEvent(display, key, false, 0);
            XCloseDisplay(display);
        }

        [DllImport("libX11.so.6")] private static extern IntPtr XStringToKeysym(string name);
        [DllImport("libX11.so.6")] private static extern byte XKeysymToKeycode(IntPtr display, IntPtr keysym);
        [DllImport("libXtst.so.6")] private static extern int XTestFakeKeyEvent(IntPtr display, uint keycode, bool press, ulong delay);
        [DllImport("libX11.so.6")] private static extern IntPtr XOpenDisplay(IntPtr name);
        [DllImport("libX11.so.6")] private static extern int XCloseDisplay(IntPtr display);
        [DllImport("libXtst.so.6")] private static extern int XTestFakeMotionEvent(IntPtr display, int screen, int x, int y, ulong delay);
        [DllImport("libXtst.so.6")] private static extern int XTestFakeButtonEvent(IntPtr display, uint button, bool press, ulong delay);
    }
}
