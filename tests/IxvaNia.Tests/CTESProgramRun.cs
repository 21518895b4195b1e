using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DraroVia;
using DraroVia.ELBEVELLocalization;
using DraroVia.ELBEVELWindowsForm;

namespace IxvaNia.Tests
{
    /// <summary>
    /// One run of the launcher or the updater, living in the run's own application domain: Main
    /// runs on a UI thread of its own there, and the test reaches the window, its message boxes
    /// and the singletons through this object.
    /// </summary>
    public sealed class CTESProgramRun : MarshalByRefObject
    {
        private volatile bool _isMainReturned;
        private Form _window;
        private readonly Dictionary<string, List<string>> _watched = new Dictionary<string, List<string>>();

        public void Start(string applicationType, string[] commands, string languageFile)
        {
            var commandTable = (Dictionary<string, string>)typeof(CTESCommandManager)
                .GetField("_commands", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(CTESCommandManager.Instance);
            foreach (var command in commands)
            {
                var pair = command.TrimStart('-').Split(new[] { '=' }, 2);
                commandTable[pair[0].ToLower()] = pair.Length > 1 ? pair[1] : string.Empty;
            }

            // The updater reads Languages beside its exe, which in here is the test host.
            CTESLocalizationManager.Instance.InitializeManager(languageFile);

            var main = Type.GetType(applicationType, true).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            var thread = new Thread(() =>
            {
                main.Invoke(null, null);
                _isMainReturned = true;
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        private Form Window => _window ??= CTESWindowsFormManager.Instance.FindForm<Form>();

        /// <summary>
        /// Main returned, or Application.Exit closed the window (Mono may leave the message loop
        /// running when Exit comes from another thread).
        /// </summary>
        public bool HasExited => _isMainReturned || Window?.IsDisposed == true;

        public bool HasWindow => Window != null;

        private static Form MessageBox()
        {
            try
            {
                return Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.GetType().Name == "MessageBoxForm");
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }

        public bool HasMessageBox => MessageBox() != null;

        private Form _answeredBox;

        public bool IsAnswered => MessageBox() != _answeredBox;

        /// <summary>Answers the message box shown now, if there is one, and returns its caption and text.</summary>
        public string[] Answer(DialogResult answer)
        {
            var box = MessageBox();
            if (box == null)
                return null;
            _answeredBox = box;
            var text = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
            var caption = box.Text;
            // Set here and again on the box's thread, which the posted call also wakes.
            box.DialogResult = answer;
            box.BeginInvoke(new Action(() => box.DialogResult = answer));
            return new[] { caption, text };
        }

        /// <summary>A property of the window ("" for the window itself) or of one of its controls.</summary>
        public object Read(string control, string property)
        {
            return OnWindow(target => target.GetType().GetProperty(property).GetValue(target), control);
        }

        /// <summary>Raises OnClick, OnMouseDown, OnMouseMove or OnKeyDown as the user's input does.</summary>
        public void Raise(string control, string onEvent, int x = 0, int y = 0, Keys key = Keys.None)
        {
            EventArgs args = onEvent == "OnClick" ? EventArgs.Empty
                : onEvent == "OnKeyDown" ? new KeyEventArgs(key)
                : new MouseEventArgs(MouseButtons.Left, onEvent == "OnMouseDown" ? 1 : 0, x, y, 0);
            OnWindow(target => CTESTestBench.Raise(target, onEvent, args), control);
        }

        private object OnWindow(Func<Control, object> action, string control)
        {
            Func<object> onUiThread = () => action(control == "" ? Window : CTESTestBench.Field(Window, control));
            // A call posted while Mono recreates the window's handle can be lost, or refused when
            // the handle goes after the check: post it again.
            for (var attempt = 0; attempt < 4; ++attempt)
            {
                if (!Window.IsHandleCreated)
                    return onUiThread();
                IAsyncResult call;
                try
                {
                    call = Window.BeginInvoke(onUiThread);
                }
                catch (InvalidOperationException)
                {
                    Thread.Sleep(100);
                    continue;
                }
                if (call.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(5)))
                    return Window.EndInvoke(call);
            }

            throw new TimeoutException("the window's thread does not answer");
        }

        private void OnWindow(Action<Control> action, string control)
        {
            OnWindow(target =>
            {
                action(target);
                return null;
            }, control);
        }

        /// <summary>
        /// Creates the window before Main does and records every text of the controls named, as
        /// the work changes them.
        /// </summary>
        public void Watch(string windowType, params string[] controls)
        {
            _window = (Form)typeof(CTESWindowsFormManager).GetMethod("GetForm").MakeGenericMethod(Type.GetType(windowType, true))
                .Invoke(CTESWindowsFormManager.Instance, null);
            foreach (var name in controls)
            {
                var control = CTESTestBench.Field(_window, name);
                var texts = _watched[name] = new List<string>();
                control.TextChanged += (sender, e) => texts.Add(control.Text);
                control.Invalidated += (sender, e) => texts.Add(control.GetType().GetProperty("CurrentValue")?.GetValue(control)?.ToString());
            }
        }

        public string[] Watched(string control)
        {
            return _watched[control].Where(text => text != null).ToArray();
        }

        public System.Net.SecurityProtocolType SecurityProtocol => System.Net.ServicePointManager.SecurityProtocol;

        public string[] RouterAddresses()
        {
            var network = Classes.ELBEVELNetwork.CTESNetworkManager.Instance;
            return new[] { network.GetRemoteCDNAddress(), network.GetRemoteAuthAddress(), network.GetRemoteLoginAddress() };
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
