using System;
using System.Windows.Forms;

namespace Elroto.Tools.SystemCheck
{
    internal static class Program
    {
        /// <summary>
        /// Hosts the shell in a window; the shell's Load and the presenter do the rest.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            var form = new Form { Text = "System Check", ClientSize = new System.Drawing.Size(860, 740) };
            form.Controls.Add(new ShellCtrl { Dock = DockStyle.Fill });
            Application.Run(form);
        }
    }
}
