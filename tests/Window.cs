using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace DradaFen.Tests
{
    // Starts the window as a user does (Program.Main with no arguments) and answers it step by step:
    // every tick the newest open form goes to the first step left, which says whether it took it.
    // Message boxes (their caption and text are kept in Messages) are closed as they come; file dialogs are confirmed
    // (or closed, when DialogAnswer is Cancel) with the FileName and folder that the step set before they were shown.
    class Window
    {
        public readonly List<string> Messages = new List<string>();
        public bool MainShown;
        public DialogResult DialogAnswer = DialogResult.OK;
        private readonly Queue<Func<Form, bool>> steps = new Queue<Func<Form, bool>>();

        public Window Then(Func<Form, bool> step)
        {
            steps.Enqueue(step);
            return this;
        }

        public void Run()
        {
            Exception failure = null;
            int intTicks = 0;
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += delegate
                {
                    if (Application.OpenForms.Count == 0)
                    {
                        return;
                    }
                    Form top = Application.OpenForms[Application.OpenForms.Count - 1];
                    MainShown |= top is ClientEncryption;
                    if (++intTicks > 300 || failure != null)
                    {
                        top.Close();
                        return;
                    }
                    string strType = top.GetType().Name;
                    if (strType == "MessageBoxForm")
                    {
                        Messages.Add(top.Text + ": " + top.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(top));
                        top.Close();
                    }
                    else if (strType == "DialogForm")
                    {
                        if (DialogAnswer == DialogResult.OK)
                        {
                            top.AcceptButton.PerformClick();
                        }
                        else
                        {
                            top.Close();
                        }
                    }
                    else if (steps.Count > 0)
                    {
                        try
                        {
                            if (steps.Peek()(top))
                            {
                                steps.Dequeue();
                            }
                        }
                        catch (Exception ex)
                        {
                            failure = ex;
                        }
                    }
                };
                timer.Start();
                typeof(ClientEncryption).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
            }
            if (failure != null)
            {
                throw failure;
            }
            Assert.True(intTicks <= 300, "the window did not close; messages: " + string.Join(" | ", Messages));
            Assert.True(steps.Count == 0, steps.Count + " steps not reached; messages: " + string.Join(" | ", Messages));
        }

        public static Func<Form, bool> On<T>(Action<T> action) where T : Form
        {
            return form =>
            {
                if (!(form is T))
                {
                    return false;
                }
                action((T)form);
                return true;
            };
        }

        public static Func<Form, bool> FirstPassword(string strPassword)
        {
            return On<frmInitializePassword>(f => Answer(f, "btnOK", "txtNewPassword", strPassword, "txtConfirmPassword", strPassword));
        }

        public static Func<Form, bool> Login(string strPassword)
        {
            return On<frmLogin>(f => Answer(f, "btnOK", "txtPassword", strPassword));
        }

        public static readonly Func<Form, bool> Exit = On<ClientEncryption>(f => Click(f, "btnExit"));

        // Fills the named boxes (name, text, name, text, ...) and clicks the button.
        public static void Answer(Form form, string strButton, params string[] arrBoxes)
        {
            for (int i = 0; i < arrBoxes.Length; i += 2)
            {
                Find(form, arrBoxes[i]).Text = arrBoxes[i + 1];
            }
            Click(form, strButton);
        }

        public static Control Find(Form form, string strName)
        {
            return form.Controls.Find(strName, true).Single();
        }

        // The click runs from the message loop, not from the tick, so that its dialogs do not stop the timer.
        public static void Click(Form form, string strButton)
        {
            Button button = (Button)Find(form, strButton);
            form.BeginInvoke((MethodInvoker)button.PerformClick);
        }

        public static void Menu(Form form, string strItem)
        {
            ToolStripMenuItem item = form.MainMenuStrip.Items.Cast<ToolStripMenuItem>()
                .SelectMany(m => m.DropDownItems.Cast<ToolStripItem>()).OfType<ToolStripMenuItem>().Single(m => m.Text == strItem);
            form.BeginInvoke((MethodInvoker)item.PerformClick);
        }

        // What the user picks in the window's file dialog the next time it opens.
        public static void Pick(ClientEncryption form, string strDialog, string strFile)
        {
            FileDialog dialog = (FileDialog)typeof(ClientEncryption).GetField(strDialog, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
            dialog.FileName = strFile;
            dialog.InitialDirectory = Path.GetDirectoryName(strFile);
        }

        // A started install whose first password is set, with the sample key imported in the window when asked.
        public static void Installed(string strPassword, bool blnImportKey)
        {
            Install.Started();
            Window window = new Window().Then(FirstPassword(strPassword));
            if (blnImportKey)
            {
                window.Then(On<ClientEncryption>(f => { Pick(f, "ofdImport", Install.SampleKey); Menu(f, "金鑰匯入"); }));
            }
            window.Then(Exit).Run();
            Assert.Equal(blnImportKey, window.Messages.Any(m => m.Contains("匯入金鑰成功")));
        }
    }
}
