/*
 * Reflection and message-loop helpers for the UI tests. Get, Set and Call reach private fields and
 * methods by name, and Pump keeps the message loop running until a condition holds, which the
 * Dialogs timer also needs in order to tick.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// Drives a form through its own handlers and fields, as its controls would.
static class Ui
{
    /// <summary>
    /// Covers instance and static, public and non-public members, so private controls and handlers
    /// are found.
    /// </summary>
    const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

    public static T Get<T>(object form, string name)
    {
        // A wrong name makes GetField return null, so the call throws NullReferenceException and
        // fails the test.
        return (T)form.GetType().GetField(name, All).GetValue(form);
    }

    public static void Set(object form, string name, object value)
    {
        form.GetType().GetField(name, All).SetValue(form, value);
    }

    public static object Call(object form, string name, params object[] args)
    {
        // No arguments means an event handler call, given the usual sender and EventArgs pair with
        // a null sender.
        if (args.Length == 0) args = new object[] { null, EventArgs.Empty };
        return form.GetType().GetMethod(name, All).Invoke(form, args);
    }

    public static void Pump(Func<bool> until, int seconds)
    {
        DateTime deadline = DateTime.Now.AddSeconds(seconds);
        while (!until())
        {
            // Fails with "timed out" once the deadline passes. DoEvents lets the form's timers and
            // queued work run between checks.
            Assert.True(DateTime.Now < deadline, "timed out");
            Application.DoEvents();
            Thread.Sleep(10);
        }
    }
}

// Answers the modal dialogs a handler opens: message boxes with OK (their texts are kept), and
// file dialogs with FileName.
class Dialogs : IDisposable
{
    public List<string> Messages = new List<string>();
    public string FileName;
    readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();

    public Dialogs()
    {
        timer.Interval = 100;
        timer.Tick += Tick;
        timer.Start();
    }

    void Tick(object sender, EventArgs e)
    {
        // Copied into a list first, because answering a dialog closes it and changes OpenForms
        // during the loop.
        foreach (Form form in new List<Form>(System.Linq.Enumerable.Cast<Form>(Application.OpenForms)))
        {
            if (form.GetType().Name == "MessageBoxForm")
            {
                Messages.Add(Ui.Get<string>(form, "msgbox_text"));
                form.DialogResult = DialogResult.OK;
            }
            else if (form.GetType().Name == "DialogForm")
            {
                foreach (Control control in form.Controls)
                {
                    ComboBox box = control as ComboBox;
                    // A box of exactly the ComboBox type in DropDown style is taken as the file
                    // name box.
                    if (box != null && box.GetType() == typeof(ComboBox) && box.DropDownStyle == ComboBoxStyle.DropDown) box.Text = FileName;
                }
                foreach (Control control in form.Controls)
                {
                    if (control is Button && (control.Text == "Save" || control.Text == "Open")) ((Button)control).PerformClick();
                }
            }
        }
    }

    public void Dispose()
    {
        timer.Dispose();
    }
}
