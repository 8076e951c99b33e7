/*
 * Runs each job delegate on a background thread and shows a name label and progress bar for it,
 * stacked in 44-pixel rows. Workers reach the UI only through BeginInvoke: JobProgress marshals
 * bar and label updates, and the finished JobResults goes to the job's callback on the control's
 * thread. A running-job counter goes up when a job is added and down after its callback, and
 * AllJobsDoneEvent is raised when it reaches zero.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using SimDataStorage;

namespace MultiThreadControl
{
    /// <summary>
    /// Runs each added job on its own thread and shows one row (name and progress bar) per job.
    /// Completion callbacks and AllJobsDoneEvent are raised on the control's thread.
    /// </summary>
    public class ThreadContainer : UserControl
    {
        public delegate void AllJobsDoneDelegate();
        public event AllJobsDoneDelegate AllJobsDoneEvent;

        private const int RowHeight = 44;
        private int runningJobs;

        public ThreadContainer()
        {
            Width = 320;
            Height = 0;
        }

        public void AddTask(string name, JobStartArgs jobStartArgs, JobCompletedDelegate jobCompleteCallback)
        {
            Label label = new Label();
            label.SetBounds(4, Height + 4, Width - 8, 16);
            label.Text = name;
            ProgressBar bar = new ProgressBar();
            bar.SetBounds(4, Height + 22, Width - 8, 16);
            Controls.Add(label);
            Controls.Add(bar);
            Height += RowHeight;
            // The handle must exist before the worker calls BeginInvoke, which fails on a control
            // without one.
            CreateControl();
            runningJobs++;
            JobProgress progress = new JobProgress(this, bar, label);
            new Thread(() =>
            {
                JobResults result = new JobResults { Name = name, UserData = jobStartArgs.UserData, UserID = jobStartArgs.UserID };
                try
                {
                    result.Success = jobStartArgs.StartProcess(progress, jobStartArgs.Arguments, out result.OutArg, out result.Error);
                }
                catch (Exception ex)
                {
                    // A thrown exception leaves Success false and keeps only its message.
                    result.Error = ex.Message;
                }
                BeginInvoke((MethodInvoker)delegate
                {
                    if (jobCompleteCallback != null)
                    {
                        jobCompleteCallback(result);
                    }
                    // The event can fire again if jobs are added after all earlier ones have
                    // finished.
                    if (--runningJobs == 0 && AllJobsDoneEvent != null)
                    {
                        AllJobsDoneEvent();
                    }
                });
            }) { IsBackground = true }.Start();
        }

        private class JobProgress : IProgress
        {
            private Control Owner;
            private ProgressBar Bar;
            private Label Label;
            private string Name;

            public JobProgress(Control owner, ProgressBar bar, Label label)
            {
                Owner = owner;
                Bar = bar;
                Label = label;
                // The original caption is kept so each report replaces the suffix instead of
                // stacking texts.
                Name = label.Text;
            }

            public int TotalSteps
            {
                // A total of zero or less becomes 1, so the bar keeps a positive range.
                set { Owner.BeginInvoke((MethodInvoker)delegate { Bar.Maximum = Math.Max(1, value); }); }
            }

            public void ReportProgress(int step, string text)
            {
                Owner.BeginInvoke((MethodInvoker)delegate
                {
                    // Steps are clamped to the bar range: 12 against a Maximum of 10 shows 10, and
                    // -3 shows 0.
                    Bar.Value = Math.Max(0, Math.Min(step, Bar.Maximum));
                    Label.Text = string.IsNullOrEmpty(text) ? Name : Name + ": " + text;
                });
            }
        }
    }
}
