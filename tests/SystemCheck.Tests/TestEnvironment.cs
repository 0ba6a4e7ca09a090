/*
 * Shared helpers for the fixtures. ShowShell hosts the shell in a visible form, Field reads
 * private instance fields by name, and PumpUntil processes window messages until a condition
 * holds. The remaining helpers prepare what the checks read: a WMI repository XML file named by
 * the WMI_REPOSITORY variable, registry values, and compiled PE files with chosen version
 * resources. Files are written under WorkDir in the temp folder, which is created on demand, and
 * are left there.
 */
using System;
using System.CodeDom.Compiler;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.CSharp;
using Microsoft.Win32;
using NUnit.Framework;

using Elroto.Tools.SystemCheck.Model;

namespace Elroto.Tools.SystemCheck.Tests
{
    /// <summary>
    /// Test helpers: the shell in a shown window, private controls, message pumping, WMI
    /// repositories, registry keys and driver files with version resources.
    /// </summary>
    internal static class TestEnvironment
    {
        public static readonly string RepositoryRoot =
            Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));

        public static readonly string WorkDir = Path.Combine(Path.GetTempPath(), "SystemCheck.Tests");

        public static Form ShowShell()
        {
            var form = new Form { ClientSize = new Size(860, 740) };
            form.Controls.Add(new ShellCtrl { Dock = DockStyle.Fill });
            form.Show();
            // DoEvents runs the queued window messages so the shown form's controls exist before
            // tests read them.
            Application.DoEvents();
            return form;
        }

        public static T Field<T>(object owner, string name)
        {
            // Only non-public instance fields declared on the runtime type are found. A wrong name
            // makes GetField return null and this line throw a NullReferenceException; a wrong T
            // throws an InvalidCastException.
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        public static void PumpUntil(Func<bool> condition)
        {
            // Fails through Assert.Less after about 60 seconds. The 10 ms sleep between passes
            // keeps the loop from spinning.
            DateTime deadline = DateTime.Now.AddSeconds(60);
            while (!condition())
            {
                Assert.Less(DateTime.Now, deadline, "timed out");
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        public static void UseWmiRepository(string instances)
        {
            Directory.CreateDirectory(WorkDir);
            string path = Path.Combine(WorkDir, "wmi-repository.xml");
            // The instances are inserted as raw XML, so callers pass well-formed elements; an
            // empty string gives a repository with no instances. The variable is process-wide and
            // is not reset here, so each test that uses WMI sets its own.
            File.WriteAllText(path, "<Repository>" + instances + "</Repository>");
            Environment.SetEnvironmentVariable("WMI_REPOSITORY", path);
        }

        public static SystemRequirementBase DetectAndCheck(SCModel model, TSystemRequirementId id)
        {
            SystemRequirementBase sysReq = model.GetSystemRequirement(id);
            // Returns the object the model holds, so later checks in the same model see its new
            // status.
            sysReq.DetectAndCheck();
            return sysReq;
        }

        /// <summary>
        /// A PE file whose version resource carries the given texts and version.
        /// </summary>
        public static string CompileDriver(string fileName, string description, string company, string product, string version)
        {
            Directory.CreateDirectory(WorkDir);
            string path = Path.Combine(WorkDir, fileName);
            // The title becomes the file description in the version resource. One version string
            // fills both the file version and the informational version.
            string source = string.Format(
                "[assembly: System.Reflection.AssemblyTitle(@\"{0}\")] [assembly: System.Reflection.AssemblyCompany(@\"{1}\")]" +
                "[assembly: System.Reflection.AssemblyProduct(@\"{2}\")] [assembly: System.Reflection.AssemblyFileVersion(@\"{3}\")]" +
                "[assembly: System.Reflection.AssemblyInformationalVersion(@\"{3}\")]",
                description, company, product, version);
            // GenerateExecutable stays false, so the output is a library whatever extension
            // fileName has.
            CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromSource(new CompilerParameters { OutputAssembly = path }, source);
            Assert.IsFalse(results.Errors.HasErrors);
            return path;
        }

        public static void SetRegistryValue(RegistryKey root, string path, string name, object value)
        {
            // CreateSubKey creates every missing key along the path, or opens the key if it
            // already exists.
            using (RegistryKey key = root.CreateSubKey(path))
            {
                key.SetValue(name, value);
            }
        }
    }
}
